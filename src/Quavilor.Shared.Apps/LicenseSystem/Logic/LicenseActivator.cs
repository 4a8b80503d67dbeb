/*
 * Activates a license for this application and saves the resulting license data. Activation
 * happens either online through LicenseVM or offline from a cached activation token, which must
 * contain an entry for the application. The returned license, customer and app data are merged
 * into the license collection and saved. The saved data is then read back through
 * IsLicenseActivatedAsync. The _licenses field links the two public methods: ActivateAsync merges
 * into whatever an earlier IsLicenseActivatedAsync call loaded. Outcomes become
 * LicenseActivatorResult values with user messages.
 */
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.Helpers;
using Quavilor.ApiMgmt.Client.ViewModels;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class LicenseActivator : BaseLicenseLogic
    {
        /// <summary>
        /// Licenses loaded by the last IsLicenseActivatedAsync call, or built by ActivateAsync. If
        /// ActivateAsync runs first, this is null and a fresh collection is created.
        /// </summary>
        private Licenses _licenses;

        #region Constructors

        public LicenseActivator(bool isLocal = false)
        {
            if (isLocal)
            {
                // This sets a static client setting, so it applies to the whole process; nothing
                // in this class sets it back.
                QuavilorMgrHttpClient.QuavilorServiceSource = QuavilorMgrHttpClient.QuavilorServiceSourceEnum.Local;
            }
        }

        /// <summary>
        /// With an external request, the app id and version used in activation come from the
        /// request, and the local service source option is not available.
        /// </summary>
        internal LicenseActivator(ExternalValidationRequest externalValidationRequest) : base(externalValidationRequest)
        {
            // brak lokalnego
        }

        #endregion

        #region Public async Methodns

        /// <summary>
        /// Loads the stored licenses into _licenses. Without an external request, any stored
        /// licenses count as activated. With one, an activation entry for the requested application
        /// must exist.
        /// </summary>
        public async Task<bool> IsLicenseActivatedAsync()
        {
            _licenses = await this.GetLicensesAsync();

            if (_licenses == null)
            {
                return false;
            }

            if (this._externalValidationRequest != null)
            {
                ActivationInfo activationInfo;

                AuthInfo authInfo;

                this.queryLicenseInfo(_licenses, out activationInfo, out authInfo);

                return activationInfo != null;
            }
            else
            {
                return true;
            }
        }

        #endregion
        #region Helper methodns

        private LicenseActivatorResult False(ActivationResultEnum activationResultEnum)
        {
            return new LicenseActivatorResult(false, activationResultEnum);
        }

        private LicenseActivatorResult False(Exception ex)
        {
            return new LicenseActivatorResult(ex);
        }

        /// <summary>
        /// Turns a service error text into a result. If the text maps to a known bad-request code,
        /// the result is DeniedByApi. Otherwise the result is built from LastException, or from a
        /// new exception wrapping the text when there is none.
        /// </summary>
        private LicenseActivatorResult False(string badRequestResponce)
        {
            MgrBadRequestEnum badRequestEnum;

            if (!this.GetBadRequestResponce(badRequestResponce, out badRequestEnum))
            {
                if (this.LastException == null)
                {
                    return this.False(new Exception(badRequestResponce));
                }
                else
                {
                    return this.False(this.LastException);
                }
            }

            return new LicenseActivatorResult(badRequestEnum);
        }

        private LicenseActivatorResult True()
        {
            return new LicenseActivatorResult(true, ActivationResultEnum.Ok);
        }

        #endregion

        #region Public async Methodns

        /// <summary>
        /// Validates the numbers, obtains an activation result online or from the token, rejects
        /// suspended access, merges and saves the license data, and then confirms by reading it
        /// back. Blocked licenses are still saved before BlockedByApi is returned.
        /// </summary>
        public async Task<LicenseActivatorResult> ActivateAsync(string parentNumber, string customerNumber, string licenseNumber)
        {
            LicenseInfo licenseInfo;

            ActivationInfo actInfo;

            TokenValidatorResult tokenValidatorResult;

            try
            {
                #region Validate

                // Only the customer and license numbers are checked; parentNumber is passed on
                // unchecked and is later replaced by the number built from the result's ParentId.
                if (!LicenseDataParser.IsValidCustomerNumber(customerNumber))
                {
                    return new LicenseActivatorResult("Niepoprawny numer klienta");
                }

                if (!LicenseDataParser.IsValidLicenseNumber(licenseNumber))
                {
                    return new LicenseActivatorResult("Niepoprawny numer licencji");
                }

                #endregion

                var credentials = new ClientCredentials(parentNumber, customerNumber, licenseNumber);

                var appId = QuavilorBaseLogicProvider.RuntimeInfo.AppId;
                var version = QuavilorBaseLogicProvider.RuntimeInfo.Version;

                if (this._externalValidationRequest != null)
                {
                    // For an external request the app id is the request's application enum as a
                    // byte, and version 0 is sent instead of the running version.
                    appId = Convert.ToByte(this._externalValidationRequest.ApplicationEnum);
                    version = 0;
                }

                var hardwareKey = await this.GetHardwareKeyAsync();

                var localTime = DateTime.Now;

                int licenseId = 0;

                ActivateResult result;

                // Without a cached token, activation goes through the service; with one, it is
                // read from the token and no activation request is sent.
                if (!TokenCache.HasActToken())
                {
                    var viewModel = new LicenseVM(credentials);

                    var request = new ActivateRequest
                    {
                        ActivateTimeLocal = localTime,
                        AppId = appId,
                        Version = version,
                        HardwareKey = hardwareKey,
                    };

                    if (!await viewModel.ActivateAsync(request))
                    {
                        this.Error = viewModel.LastError;

                        return this.False(this.Error);
                    }

                    result = viewModel.ActivateResult;

                    // The license id is read from the request object after the service call, not
                    // from the result.
                    licenseId = request.LicenseId;
                }
                else
                {
                    tokenValidatorResult = await TokenCache.GetActivationToken(credentials);

                    if (!tokenValidatorResult.Success)
                    {
                        // The token result code is shown in the message as a number; only Expired
                        // gets its own outcome, and every other failure becomes TokenInvalid.
                        Error = string.Format("Plik licencyjny nie jest poprawny ({0})", Convert.ToByte(tokenValidatorResult.ResultEnum));

                        if (tokenValidatorResult.ResultEnum == TokenResultEnum.Expired)
                        {
                            return this.False(ActivationResultEnum.TokenExpired);
                        }
                        else
                        {
                            return this.False(ActivationResultEnum.TokenInvalid);
                        }
                    }

                    // The token may carry results for several applications; the one whose AppEnum
                    // equals appId is used.
                    result = tokenValidatorResult.ActivateResults.FirstOrDefault(i => i.AppEnum == appId);

                    if (result == null)
                    {
                        Error = string.Format("W pliku licencyjnym nie odnaleziono informacji o aplikacji {0}", appId);
                        return this.False(ActivationResultEnum.TokenInvalid);
                    }

                    licenseId = tokenValidatorResult.LicenseId;
                }

                // A suspended license fails before anything is saved, unlike a blocked one.
                if (this.IsSuspended(result.Suspension))
                {
                    Error = "Dostęp jest zawieszony";

                    return this.False(ActivationResultEnum.Suspension);
                }

                // The existing entry is found by license id. SingleOrDefault throws if two entries
                // share the id, and the catch below turns that into an Error result.
                licenseInfo = this._licenses != null ? this._licenses.LicenseInfos.SingleOrDefault(i => i.Auth.LicenseId == licenseId) : null;

                if (licenseInfo == null)
                {
                    licenseInfo = new LicenseInfo();

                    // When no entry matches, the collection is replaced by a new one holding only
                    // this license, so entries loaded earlier are not part of what gets saved.
                    _licenses = new Licenses();

                    _licenses.LicenseInfos.Add(licenseInfo);
                }

				credentials.ParentNumber = CreateCustomerNumber(result.ParentId);

                licenseInfo.Auth.CopyFrom
                (
                    credentials,
                    licenseId,
                    result.CustomerName,
                    result.ParentName,
                    result.Children,
                    result.Keys
                );

                // One activation entry per app id; an existing entry is updated in place,
                // otherwise a new one is added.
                actInfo = licenseInfo.ActivatedApps.SingleOrDefault(i => i.AppId == appId);

                if (actInfo == null)
                {
                    actInfo = new ActivationInfo();

                    licenseInfo.ActivatedApps.Add(actInfo);
                }

                actInfo.CopyFrom
                (
                    result,
                    appId,
                    hardwareKey,
                    localTime
                );

                if (!await this.SetLicensesAsync(_licenses))
                {
                    return this.False(ActivationResultEnum.CannotSetLicense);
                }

                // The block check runs after saving, so a blocked license's data is stored while
                // the call reports BlockedByApi.
                if (this.IsBlocked(result.Suspension))
                {
                    Error = "Licencja została zablokowana";

                    return this.False(ActivationResultEnum.BlockedByApi);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and given a fixed message that tells the administrator
                // to unblock the service's IP addresses, whatever its real cause was.
                Error = "Blokada dostępu do usługi Nortezo. Aby kontynuować, Administrator systemu musi odblokować adresy IP usług Nortezo.";
                Tools.Log.Perserve(ex);

                return this.False(ex);
            }

            // Reads the saved data back, which also refreshes _licenses; if it cannot be read, or
            // lacks the app entry for an external request, the result is CannotReadLicense.
            if (!await this.IsLicenseActivatedAsync())
            {
                return this.False(ActivationResultEnum.CannotReadLicense);
            }

            return this.True();
        }

        #endregion
    }
}
