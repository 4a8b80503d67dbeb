/*
 * Checks the stored license and then unpacks the application's distribution package, either
 * downloaded from the licensing service or taken from a local preinstall archive, and reports
 * version state to that service. Each public method loads the licenses, resolves the activation
 * and auth entries through queryLicenseInfo, and builds client credentials and an ApplicationVM
 * for the service calls. When an activation token is cached, the service calls shown here are
 * skipped: the version check and report return NoNewVersion, and only a preinstall archive, if
 * present, is unpacked. Every outcome is wrapped in a DistributionManagerResult. The download and
 * set-version methods turn exceptions into an Error result, while the version-check method lets
 * them reach its caller.
 */
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.Helpers;
using Quavilor.ApiMgmt.Client.ViewModels;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.Tools;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    /// <summary>
    /// Runs distribution download, extraction and version reporting on top of the license lookups
    /// inherited from BaseLicenseLogic.
    /// </summary>
    public class DistributionManager : BaseLicenseLogic
    {
        /// <summary>
        /// Unpacker for the distribution archives; both constructors take it from
        /// ZipSecure.Instance.
        /// </summary>
        private IZipSecure _zip;

        /// <summary>
        /// Optional preloaded licenses. When null, each method loads them again through
        /// GetLicensesAsync into a local and never stores them back here.
        /// </summary>
        private Licenses _licenses;

        #region Constructors

        internal DistributionManager(Licenses licenses = null)
        {
            this._zip = ZipSecure.Instance;

            this._licenses = licenses;
        }

        /// <summary>
        /// With an external request, the application version and application enum come from that
        /// request instead of QuavilorBaseLogicProvider.RuntimeInfo.
        /// </summary>
        internal DistributionManager(ExternalValidationRequest externalValidationRequest, Licenses licenses = null) : base(externalValidationRequest)
        {
            this._zip = ZipSecure.Instance;

            this._licenses = licenses;
        }

        #endregion
        #region Helper methodns

        /// <summary>
        /// Builds a failed result for a known outcome, with no extract path.
        /// </summary>
        private DistributionManagerResult False(DistroDownloadResultEnum resultEnum)
        {
            return new DistributionManagerResult(false, resultEnum);
        }

        /// <summary>
        /// Builds a failed result from an exception; its DownloadResult is Error.
        /// </summary>
        private DistributionManagerResult False(Exception ex)
        {
            return new DistributionManagerResult(ex);
        }

        private DistributionManagerResult True(DistroDownloadResultEnum resultEnum, string extractPath)
        {
            return new DistributionManagerResult(true, resultEnum, extractPath);
        }

        #endregion

        #region Public async methods

        /// <summary>
        /// Downloads without asking the service whether a newer version exists; a preinstall
        /// archive or a cached activation token still changes the path taken.
        /// </summary>
        public async Task<DistributionManagerResult> DownloadDistribution(Action<DistroProgressArgument> onProgressChanged)
        {
            return await this.DownloadDistribution(false, onProgressChanged);
        }

        /// <summary>
        /// Asks the service first and returns NoNewVersion when its current version is not above
        /// the running one.
        /// </summary>
        public async Task<DistributionManagerResult> DownloadDistributionIfAvailible(Action<DistroProgressArgument> onProgressChanged)
        {
            return await this.DownloadDistribution(true, onProgressChanged);
        }

        private async Task<DistributionManagerResult> DownloadDistribution(bool checkNewerVersion, Action<DistroProgressArgument> onProgressChanged)
        {
            // Set before each stage so the catch block can name the stage that failed.
            string stepInfo = string.Empty;

            string extractPath;

            try
            {
                #region Licenses

                stepInfo = "odczyt licencji";

                var licenses = _licenses;

                if (licenses == null)
                {
                    licenses = await this.GetLicensesAsync();
                }

                if (licenses == null)
                {
                    return this.False(DistroDownloadResultEnum.LicenseNotActivated);
                }

                ActivationInfo activationInfo;

                AuthInfo authInfo;

                // Picks the activation and auth entries for this application; if either is missing
                // the application counts as not installed.
                this.queryLicenseInfo(licenses, out activationInfo, out authInfo);

                if (activationInfo == null || authInfo == null)
                {
                    return this.False(DistroDownloadResultEnum.ApplicationNotInstalled);
                }

                #endregion

                #region Logic

                stepInfo = "sprawdzanie folderów";

                // The updates folder must exist before any archive path under it is used.
                if (!Directory.Exists(PathProvider.UpdatesPath))
                {
                    Directory.CreateDirectory(PathProvider.UpdatesPath);
                }

                if (TokenCache.HasActToken())
                {
                    stepInfo = "wykryto token aktywacyjny, połączenia nie będą wykonywane";
                    // With a cached token the run stays offline, so the version check is forced
                    // off even when the caller asked for it.
                    checkNewerVersion = false;
                }

                stepInfo = "pobieranie danych z komputera";

                var credentials = new ClientCredentials(authInfo.ParentNumber, authInfo.CustomerNumber, authInfo.LicenseNumber);
                // The version reported to the service comes from the external request when there
                // is one, otherwise from the running application.
                var appVersion = this._externalValidationRequest != null
                    ? this._externalValidationRequest.Version
                    : QuavilorBaseLogicProvider.RuntimeInfo.Version;

                var viewModel = new ApplicationVM(credentials);

                var hardwareKey = await this.GetHardwareKeyAsync();

                if (checkNewerVersion)
                {
                    stepInfo = "sprawdzanie dostępności nowej wersji";

                    CheckDistroRequest checkRequest = new CheckDistroRequest
                    {
                        HardwareKey = hardwareKey,
                        LicenseId = authInfo.LicenseId,
                        LicenseChildId = activationInfo.LicenseChildId,
                        Version = appVersion
                    };

                    if (!await viewModel.CheckDistroAsync(checkRequest))
                    {
                        // The service error is copied to Error and thrown. The catch below then
                        // overwrites Error with the stage text, so the service message reaches the
                        // caller only through the exception kept in the result.
                        Error = viewModel.LastError;
                        throw new Exception(Error);
                    }

                    CheckDistroResult checkResult = viewModel.CheckDistroResult;

                    if (IsSuspended(checkResult.Suspension))
                    {
                        return this.False(DistroDownloadResultEnum.Suspended);
                    }

                    // Example: if the service reports 12 and appVersion is 12, the method returns
                    // NoNewVersion with an empty path; if it reports 13, the download continues.
                    if (checkResult.CurrentVersion <= appVersion)
                    {
                        return this.True(DistroDownloadResultEnum.NoNewVersion, string.Empty);
                    }
                }

                // Selects which application's archive paths are used, taken from the external
                // request or from the runtime info.
                var appEnum = this._externalValidationRequest != null
                                                              ? this._externalValidationRequest.ApplicationEnum
                                                              : QuavilorBaseLogicProvider.RuntimeInfo.ApplicationEnum;

                var preinstallPath = PathProvider.GetDistroPreinstallZipPath(appEnum);

                extractPath = PathProvider.GetDistroInstallPath(appEnum);

                // A preinstall archive, when present, is used instead of downloading.
                if (!File.Exists(preinstallPath))
                {
                    // With a cached token and no preinstall archive there is nothing to unpack, so
                    // this counts as up to date rather than as an error.
                    if (TokenCache.HasActToken())
                    {
                        return this.True(DistroDownloadResultEnum.NoNewVersion, string.Empty);
                    }

                    stepInfo = "pobieranie dystrybucji";

                    string fullPath = PathProvider.GetDistroDownloadZipPath(appEnum);

                    DownloadDistroRequest downloadRequest = new DownloadDistroRequest
                    {
                        HardwareKey = hardwareKey,
                        LicenseId = authInfo.LicenseId,
                        LicenseChildId = activationInfo.LicenseChildId,
                        Version = appVersion,
                        IgnoreInitialVersion = false
                    };

                    // Download progress is forwarded as Download percentages; the caller's
                    // callback may be null and is checked on every report.
                    if (!await viewModel.DownloadAsync(downloadRequest, fullPath, p =>
                            {
                                if (onProgressChanged != null)
                                {
                                    onProgressChanged(new DistroProgressArgument(ProgressType.Download, p.Percent));
                                }
                            })
                        )
                    {
                        Error = viewModel.LastError;
                        throw new Exception(Error);
                    }

                    stepInfo = "wyodrębnianie pobranej dystrybucji";

                    await this._zip.Unpack(fullPath, extractPath, p =>
                        {
                            if (onProgressChanged != null)
                            {
                                onProgressChanged(new DistroProgressArgument(ProgressType.Extract, p.Percent));
                            }
                        }
                    );

                    // Only the downloaded archive is deleted after unpacking; the preinstall
                    // archive in the other branch is left in place.
                    File.Delete(fullPath);
                }
                else
                {
                    stepInfo = "wyodrębnianie dystrybucji z preinstall";

                    await this._zip.Unpack(preinstallPath, extractPath, p =>
                        {
                            if (onProgressChanged != null)
                            {
                                onProgressChanged(new DistroProgressArgument(ProgressType.ExtractFromPreinstall, p.Percent));
                            }
                        }
                    );
                }

                // If extraction left no install folder, the throw is caught below and the run ends
                // in an Error result.
                if (!Directory.Exists(extractPath))
                {
                    throw new Exception("no data");
                }

                #endregion
            }
            catch (Exception ex)
            {
                this.Error = "Nie można przetworzyć dystrybucji: " + stepInfo;

                return this.False(ex);
            }

            // Success returns the install folder so the caller knows where the unpacked
            // distribution is.
            return this.True(DistroDownloadResultEnum.DistroDownloaded, extractPath);
        }


        /// <summary>
        /// Reports to the service that this version is now installed and checks that the service
        /// took it. Success is returned as NoNewVersion with an empty path.
        /// </summary>
        public async Task<DistributionManagerResult> SetUpdatedVersion(int version)
        {
            try
            {
                #region Licenses

                var licenses = _licenses;

                if (licenses == null)
                {
                    licenses = await this.GetLicensesAsync();
                }

                if (licenses == null)
                {
                    return this.False(DistroDownloadResultEnum.LicenseNotActivated);
                }

                // This token check comes before the license entries are resolved, so with a cached
                // token the method succeeds even if no matching activation entry exists.
                if (TokenCache.HasActToken())
                {
                    return this.True(DistroDownloadResultEnum.NoNewVersion, string.Empty);
                }

                ActivationInfo activationInfo;

                AuthInfo authInfo;

                this.queryLicenseInfo(licenses, out activationInfo, out authInfo);

                if (activationInfo == null || authInfo == null)
                {
                    return this.False(DistroDownloadResultEnum.ApplicationNotInstalled);
                }

                #endregion

                #region Logic

                var credentials = new ClientCredentials(authInfo.ParentNumber, authInfo.CustomerNumber, authInfo.LicenseNumber);

                var viewModel = new ApplicationVM(credentials);

                var hardwareKey = await this.GetHardwareKeyAsync();

                DownloadDistroRequest setRequest = new DownloadDistroRequest
                {
                    HardwareKey = hardwareKey,
                    LicenseId = authInfo.LicenseId,
                    LicenseChildId = activationInfo.LicenseChildId,
                    Version = version
                };

                if (!await viewModel.SetDownloadResultAsync(setRequest))
                {
                    Error = viewModel.LastError;
                    throw new Exception(Error);
                }

                DownloadDistroResult setResult = viewModel.DownloadDistroResult;

                if (IsSuspended(setResult.Suspension))
                {
                    return this.False(DistroDownloadResultEnum.Suspended);
                }

                // The service must echo back exactly the version sent; any other value is treated
                // as a failure and becomes an Error result.
                if (setResult.CurrentVersion != version)
                {
                    throw new Exception("Could not set updated version");
                }

                #endregion
            }
            catch (Exception ex)
            {
                this.Error = "Nie można zaktualizować wersji";

                return this.False(ex);
            }

            return this.True(DistroDownloadResultEnum.NoNewVersion, string.Empty);
        }

        /// <summary>
        /// Last check result that was not suspended. It is reset at the start of every
        /// CheckDistroVersionAsync call, so it stays null after any early return.
        /// </summary>
        public CheckDistroResult CheckDistroResult { get; private set; }

        /// <summary>
        /// Only asks whether a newer version exists. It has no try/catch, so a failed service call
        /// reaches the caller as an exception, not as an Error result.
        /// </summary>
        public async Task<DistributionManagerResult> CheckDistroVersionAsync()
        {
            CheckDistroResult = null;

            #region Licenses

            var licenses = _licenses;

            if (licenses == null)
            {
                licenses = await this.GetLicensesAsync();
            }

            if (licenses == null)
            {
                return this.False(DistroDownloadResultEnum.LicenseNotActivated);
            }

            ActivationInfo activationInfo;

            AuthInfo authInfo;

            this.queryLicenseInfo(licenses, out activationInfo, out authInfo);

            if (activationInfo == null || authInfo == null)
            {
                return this.False(DistroDownloadResultEnum.ApplicationNotInstalled);
            }

            #endregion

            #region Logic

            var credentials = new ClientCredentials(authInfo.ParentNumber, authInfo.CustomerNumber, authInfo.LicenseNumber);
            var appVersion = this._externalValidationRequest != null
                ? this._externalValidationRequest.Version
                : QuavilorBaseLogicProvider.RuntimeInfo.Version;

            // Here the token check comes after the license checks, so a missing license or entry
            // is still reported even when a token is cached.
            if (TokenCache.HasActToken())
            {
                return this.True(DistroDownloadResultEnum.NoNewVersion, string.Empty);
            }

            var viewModel = new ApplicationVM(credentials);

            var hardwareKey = await this.GetHardwareKeyAsync();

            CheckDistroRequest checkRequest = new CheckDistroRequest
            {
                HardwareKey = hardwareKey,
                LicenseId = authInfo.LicenseId,
                LicenseChildId = activationInfo.LicenseChildId,
                Version = appVersion
            };

            if (!await viewModel.CheckDistroAsync(checkRequest))
            {
                Error = viewModel.LastError;
                throw new Exception(Error);
            }

            CheckDistroResult checkResult = viewModel.CheckDistroResult;

            if (IsSuspended(checkResult.Suspension))
            {
                return this.False(DistroDownloadResultEnum.Suspended);
            }
            this.CheckDistroResult = checkResult;


            if (checkResult.CurrentVersion <= appVersion)
            {
                return this.True(DistroDownloadResultEnum.NoNewVersion, string.Empty);
            }
            else
            {
                // DistroDownloaded here only signals that the service reports a newer version;
                // nothing is downloaded by this method.
                return this.True(DistroDownloadResultEnum.DistroDownloaded, string.Empty);
            }

            #endregion
        }

        #endregion
    }
}
