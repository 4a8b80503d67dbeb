/*
 * Refreshes the stored license for the running application, either from the management API or from
 * an activation token file when one is present, then saves changes and revalidates.
 * UpdateLicenseAsync reads the licenses through inherited helpers and picks the activation and
 * auth records. It obtains an update result, copies changed customer data and keys into those
 * records, writes them back with SetLicensesAsync and finishes with ValidateAsync from
 * LicenseValidator. The loaded licenses are kept in a field for GetDistributionManager, which
 * therefore only carries them after an update has read them. Outcomes are wrapped in
 * LicenseUpdaterResult through the small True and False helpers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.ViewModels;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class LicenseUpdater : LicenseValidator
    {
        public LicenseUpdater() { }
        public LicenseUpdater(ExternalValidationRequest externalValidationRequest) : base(externalValidationRequest) { }

        /// <summary>
        /// Set by UpdateLicenseAsync once licenses are read; null until then, and
        /// GetDistributionManager passes it on as it is.
        /// </summary>
        private Licenses _licenses;

        private LicenseUpdaterResult False(LicenseUpdateResultEnum resultEnum, LicenseValidatorResult validationInfo = null, bool distroUpdateAvailible = false)
        {
            return new LicenseUpdaterResult(false, resultEnum, validationInfo, distroUpdateAvailible);
        }
        private LicenseUpdaterResult False(Exception ex)
        {
            return new LicenseUpdaterResult(ex);
        }
        /// <summary>
        /// Turns an error response text into a result. When GetBadRequestResponce recognizes it,
        /// the result is a denied-by-API one with its code; otherwise it is an exception result
        /// from LastException or, if that is null, a new exception wrapping the text.
        /// </summary>
        private LicenseUpdaterResult False(string badRequestResponce)
        {
            if (!GetBadRequestResponce(badRequestResponce, out var badRequestEnum))
            {
                return False(LastException ?? new Exception(badRequestResponce));
            }
            return new LicenseUpdaterResult(badRequestEnum);
        }
        private LicenseUpdaterResult True(LicenseUpdateResultEnum resultEnum, LicenseValidatorResult validationInfo, bool distroUpdateAvailible)
        {
            return new LicenseUpdaterResult(true, resultEnum, validationInfo, distroUpdateAvailible);
        }

        public async Task<LicenseUpdaterResult> UpdateLicenseAsync()
        {
            // Both start at their defaults so that early failure returns carry no validation
            // details and no update flag.
            bool distroUpdateAvailible = false;
            LicenseValidatorResult validatorResult = null;

            try
            {
                var licenses = await GetLicensesAsync();
                if (licenses == null)
                {
                    return False(LicenseUpdateResultEnum.LicenseNotActivated, null);
                }

                _licenses = licenses;

                // Both outputs are needed below; a license set without this application's records
                // counts as not installed.
                queryLicenseInfo(licenses, out var activationInfo, out var authInfo);

                if (activationInfo == null || authInfo == null)
                {
                    return False(LicenseUpdateResultEnum.ApplicationNotInstalled, null);
                }

                var clientCredentials = new ClientCredentials(authInfo.ParentNumber, authInfo.CustomerNumber, authInfo.LicenseNumber);

                var appVersion = activationInfo.CurrentVersion;

                UpdateConfigResult updateConfigResult;

                // Without a cached or on-disk activation token the configuration is requested
                // online with the hardware key, license ids and current version; with a token,
                // this application's entry is taken from the token instead.
                if (!TokenCache.HasActToken())
                {
                    var viewModel = new LicenseVM(clientCredentials);
                    var request = new UpdateConfigRequest()
                    {
                        HardwareKey = await GetHardwareKeyAsync(),
                        LicenseId = authInfo.LicenseId,
                        LicenseChildId = activationInfo.LicenseChildId,
                        Version = appVersion
                    };

                    // A failed request is turned into an exception, so the catch below sets the
                    // error, logs it and builds the result from its message.
                    if (!await viewModel.UpdateConfigAsync(request))
                    {
                        Error = viewModel.LastError;
                        throw new Exception(Error);
                    }

                    updateConfigResult = viewModel.UpdateConfigResult;
                }
                else
                {
                    var tokenValidatorResult = await TokenCache.GetActivationToken(clientCredentials);
                    if (!tokenValidatorResult.Success)
                    {
                        Error = $"Plik licencyjny nie jest poprawny ({Convert.ToByte(tokenValidatorResult.ResultEnum)})";

                        // Expiry gets its own outcome so the user can be told to ask for a new
                        // file; every other token failure maps to TokenInvalid.
                        if (tokenValidatorResult.ResultEnum == TokenResultEnum.Expired)
                        {
                            return False(LicenseUpdateResultEnum.TokenExpired, null);
                        }

                        return False(LicenseUpdateResultEnum.TokenInvalid, null);
                    }

                    var lci = activationInfo.LicenseChildId;
                    // The token may hold entries for several applications; only the one whose
                    // LicenseChildId matches this installation is used.
                    updateConfigResult = tokenValidatorResult.ActivateResults.FirstOrDefault(i => i.LicenseChildId == lci);

                    if (updateConfigResult == null)
                    {
                        Error = $"W pliku licencyjnym nie odnaleziono informacji o aplikacji LCI = {lci}";
                        return False(LicenseUpdateResultEnum.TokenInvalid);
                    }
                }

                // No newer distribution is reported while a token is present; otherwise, for
                // example, a server CurrentVersion of 5 against an installed version of 4 gives
                // true.
                distroUpdateAvailible = TokenCache.HasActToken() ? false : updateConfigResult.CurrentVersion > appVersion;

                // Lets a caller that supplied an external request see the initial version reported
                // in the update result.
                if (_externalValidationRequest != null)
                {
                    _externalValidationRequest.Version = updateConfigResult.InitialVersion;
                }

                if (IsSuspended(updateConfigResult.Suspension))
                {
                    return False(LicenseUpdateResultEnum.Suspended);
                }

                var customerId = this.GetCustomerId(authInfo.ParentNumber);
                var oldCustomerName = authInfo.CustomerName;

                // A change is a server parent id that differs from the id derived from the stored
                // parent number, or a different customer name.
                var hasChanged = updateConfigResult.ParentId != customerId || updateConfigResult.CustomerName != oldCustomerName;
                if (hasChanged)
                {
                    authInfo.ParentNumber = CreateCustomerNumber(updateConfigResult.ParentId);
                    authInfo.ParentName = updateConfigResult.ParentName;
                    authInfo.CustomerName = updateConfigResult.CustomerName;
                }

                // For this application the children list is always replaced and the license is
                // treated as changed, so it is saved and revalidated even when nothing else
                // differs.
                if (activationInfo.AppId == Convert.ToByte(ApplicationEnum.DstWeb))
                {
                    authInfo.CustomerChildren = updateConfigResult.Children;
                    hasChanged = true;
                }

                // When the result is not marked as updated, only customer data changes need
                // saving; with none, the stored license is left untouched and NoUpdates is
                // returned.
                if (!updateConfigResult.Updated)
                {
                    if (hasChanged)
                    {
                        if (!await SetLicensesAsync(licenses))
                        {
                            return False(LicenseUpdateResultEnum.CannotSetLicense);
                        }

                        validatorResult = await ValidateAsync();

                        if (!validatorResult.Result)
                        {
                            return False(LicenseUpdateResultEnum.NotValid, validatorResult);
                        }

                        return True(LicenseUpdateResultEnum.LicenseUpdated, validatorResult, distroUpdateAvailible);
                    }

                    return True(LicenseUpdateResultEnum.NoUpdates, null, distroUpdateAvailible);
                }

                // An update replaces keys and activation data before saving; the block check
                // follows the save, so the blocked state is stored as well.
                authInfo.SetKeysInfo(updateConfigResult.Keys);
                activationInfo.CopyFrom(updateConfigResult);

                if (!await SetLicensesAsync(licenses))
                {
                    return False(LicenseUpdateResultEnum.CannotSetLicense);
                }
                if (IsBlocked(updateConfigResult.Suspension))
                {
                    return False(LicenseUpdateResultEnum.BlockedByApi);
                }

                validatorResult = await ValidateAsync();

                if (!validatorResult.Result)
                {
                    return False(LicenseUpdateResultEnum.NotValid, validatorResult);
                }
            }
            catch (Exception ex)
            {
                // The error text is set and the exception logged; the result itself is built from
                // the exception message through the string overload of False.
                Error = "Nie można zaktualizować licencji";

                Quavilor.Shared.Apps.Tools.Log.Perserve(ex);

                return False(ex.Message);
            }

            // Reached only after an update was saved and validation passed.
            return this.True(LicenseUpdateResultEnum.LicenseUpdated, validatorResult, distroUpdateAvailible);
        }

        public DistributionManager GetDistributionManager()
        {
            return new DistributionManager(_externalValidationRequest, _licenses);
        }

        /// <summary>
        /// Clears stored license data; on failure it logs the last exception and returns false.
        /// </summary>
        public async Task<bool> ResetLicenseDataAsync()
        {
            if (!await ResetLicensesAsync())
            {
                Quavilor.Shared.Apps.Tools.Log.Perserve(LastException);
                return false;
            }
            return true;
        }
    }
}
