using System.Threading.Tasks;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Model
{
    public class Decrypt
    {
        /// <summary>
        /// Decrypts the middle part of an activation token with the library's cipher
        /// </summary>
        public Task<string> DecryptData(string data)
        {
            // Runs synchronously, so a bad or altered value throws CryptographicException from
            // this call rather than faulting the task.
            return Task.FromResult(SimpleCryptExtension.Decrypt(data));
        }
    }
}
