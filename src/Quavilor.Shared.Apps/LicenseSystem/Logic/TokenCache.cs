/*
 * Holds, for the whole process, the path of the activation token file and the last token result
 * read from it, so the file is located once and decoded at most once until Clear is called.
 */
using System.IO;
using System.Threading.Tasks;
using Quavilor.ApiMgmt.Client.ViewModels;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    internal static class TokenCache
    {
        private static string _pathToLicFile;
        private static TokenValidatorResult _cachedResult;

        public static bool HasActToken()
        {
            // A cached result counts as a token even if the file has since been removed.
            if (_cachedResult != null)
            {
                return true;
            }
            if (string.IsNullOrEmpty(_pathToLicFile))
            {
                var appEnum = QuavilorBaseLogicProvider.RuntimeInfo.ApplicationEnum;
                // This application variant reads the token file of DstWinVi.
                if (appEnum == ApplicationEnum.DstWinIn)
                {
                    appEnum = ApplicationEnum.DstWinVi;
                }
                _pathToLicFile = PathProvider.GetActTokenPath(appEnum);
            }
            return File.Exists(_pathToLicFile);
        }
        public static void Clear()
        {
            _cachedResult = null;
        }
        public static async Task<TokenValidatorResult> GetActivationToken(ClientCredentials clientCredentials)
        {
            if (_cachedResult == null)
            {
                // Called for its side effect of setting the path when it is still unset.
                HasActToken();
                var tokenValidator = new TokenValidator(_pathToLicFile);
                // Failed results are cached too, so later calls return the same failure until
                // Clear.
                _cachedResult = await tokenValidator.GetActivationToken(clientCredentials);
            }
            return _cachedResult;
        }
    }
}
