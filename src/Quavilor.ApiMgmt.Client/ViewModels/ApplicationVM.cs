/*
 * Wraps three application calls: checking a distribution, downloading it to a file, and reporting
 * the version. Each call authorizes a new client, disposes it afterwards, and records the outcome
 * in LastResult and LastError.
 */
using System;
using System.Threading.Tasks;
using Quavilor.ApiMgmt.Client.Helpers;

namespace Quavilor.ApiMgmt.Client.ViewModels
{
	public class ApplicationVM : BaseVM
	{
        public ApplicationVM(ClientCredentials credentials)
			:base (credentials)
		{

		}

        public CheckDistroResult CheckDistroResult { get; private set; }

		public async Task<bool> CheckDistroAsync(CheckDistroRequest request)
		{
            // Cleared first so that after a failed call the property is null and does not keep an
            // earlier result.
            CheckDistroResult = null;

            try
			{
				using (var quavilorClient = await this.getClient())
                {
                    var applicationClient = quavilorClient.ApplicationClient();
                    CheckDistroResult = await applicationClient.CheckAsync(request);
                }
            }
            catch (Exception ex)
            {
                return base.False(ex);
            }

            return True();
		}
        /// <summary>
        /// Streams the file to fullPath; the outcome is kept only in the returned flag and
        /// LastResult, and no result object is stored.
        /// </summary>
        public async Task<bool> DownloadAsync(DownloadDistroRequest request, string fullPath, Action<ProgressArgument> onProgressChanged)
        {
            try
            {
                using (var quavilorClient = await this.getClient())
                {
                    var applicationClient = quavilorClient.ApplicationClient();
                    // Disposing the FileResponse closes both the stream and the HTTP response, so
                    // the file has to be fully read inside this block.
                    using (var response = await applicationClient.DownloadAsync(request))
                    {
                        new FileResponseReader().Read(response, fullPath, onProgressChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                // False and True update the shared state here; their return values are not used,
                // and the explicit returns give the same result.
                False(ex);
                return false;
            }

            True();
            return true;
        }

        public DownloadDistroResult DownloadDistroResult { get; private set; }

        /// <summary>
        /// Sends the same request type as a download, but as a PUT to the version endpoint, and
        /// keeps the returned result.
        /// </summary>
        public async Task<bool> SetDownloadResultAsync(DownloadDistroRequest request)
        {
            DownloadDistroResult = null;

            try
            {
                using (var quavilorClient = await this.getClient())
                {
                    var applicationClient = quavilorClient.ApplicationClient();
                    DownloadDistroResult = await applicationClient.PutAsync(request);
                }
            }
            catch (Exception ex)
            {
                return base.False(ex);
            }

            return True();
        }
    }
}
