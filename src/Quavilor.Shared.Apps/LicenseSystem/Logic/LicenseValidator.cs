/*
 * Checks the locally stored license for the running application and records this run.
 * ValidateAsync loads the licenses, finds the activation and auth records, and rejects in this
 * order: missing data, an API block, a clock earlier than the last recorded run, a hardware key
 * mismatch and an elapsed license. When all pass it stores the run time and version, records a
 * newer installed version through DistributionManager and saves the licenses. Runtime info is
 * filled from the auth record early on and again with configuration and API location after saving.
 */
using System;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class LicenseValidator : BaseLicenseLogic
    {
        public LicenseValidator() { }
        public LicenseValidator(ExternalValidationRequest externalValidationRequest) : base(externalValidationRequest) { }

        /// <summary>
        /// daysLeft defaults to int.MinValue when no count was computed.
        /// </summary>
        private LicenseValidatorResult False(ValidationResultEnum resultEnum, int daysLeft = int.MinValue)
        {
            return new LicenseValidatorResult(false, resultEnum, daysLeft);
        }
        private LicenseValidatorResult True(int daysLeft, bool distroWasUpdated)
        {
            return new LicenseValidatorResult(true, ValidationResultEnum.Ok, daysLeft, distroWasUpdated);
        }

        public async Task<LicenseValidatorResult> ValidateAsync()
        {
            Error = string.Empty;

            bool distroWasUpdated = false;
            var daysLeft = int.MinValue;

            var licenses = await GetLicensesAsync();
            if (licenses == null)
            {
                return False(ValidationResultEnum.LicenseNotActivated);
            }

            try
            {
                var dtNow = DateTime.Now;

                queryLicenseInfo(licenses, out var activationInfo, out var authInfo);

                if (activationInfo == null || authInfo == null)
                {
                    return False(ValidationResultEnum.ApplicationNotInstalled);
                }

                // Runtime info gets auth data before any check, so it is set even when validation
                // fails later; configuration and API location are added only at the end.
                QuavilorBaseLogicProvider.RuntimeInfo.CopyFrom(authInfo, string.Empty, string.Empty);

                if (IsBlocked(activationInfo.Suspension))
                {
                    return False(ValidationResultEnum.BlockedByApi);
                }
                // A last run time later than now means the system clock was set back.
                if (activationInfo.LastRunInfo.LastRunTime > dtNow)
                {
                    return False(ValidationResultEnum.SystemDateChanged);
                }

                var storedHardwareKey = activationInfo.HardwareKey;
                var currentHardwareKey = await GetHardwareKeyAsync();

                if (storedHardwareKey != currentHardwareKey)
                {
                    return False(ValidationResultEnum.InvalidHardwareKey);
                }

                var installedVersion = QuavilorBaseLogicProvider.RuntimeInfo.Version;
                // Read before LastRunVersion is overwritten below, so the comparison sees the
                // version of the previous run.
                var registeredVersion = activationInfo.LastRunInfo.LastRunVersion;

                // Convert.ToInt32 rounds to the nearest day, so 10.6 days left gives 11 and 0.3
                // gives 0; the value is negative once elapsed.
                daysLeft = Convert.ToInt32((activationInfo.ElapseTime - dtNow).TotalDays);

                // The check uses the exact time rather than the rounded count, and the failure
                // still carries the count.
                if (activationInfo.ElapseTime <= dtNow)
                {
                    //licencja wygasla
                    return False(ValidationResultEnum.LicenseTimeElapsed, daysLeft);
                }

                activationInfo.LastRunInfo.LastRunTime = dtNow;
                activationInfo.LastRunInfo.LastRunVersion = installedVersion;
                activationInfo.CurrentVersion = installedVersion;

                distroWasUpdated = registeredVersion < installedVersion;

                if (distroWasUpdated)
                {
                    // Runs only when the installed version is newer than the last recorded one,
                    // for example 5 after 4.
                    await SetVersionInfo(licenses);
                }

                if (!await SetLicensesAsync(licenses))
                {
                    return False(ValidationResultEnum.CannotSetLicense, daysLeft);
                }

                QuavilorBaseLogicProvider.RuntimeInfo.CopyFrom(authInfo, activationInfo.Configuration, activationInfo.ApiLocationStr);
            }
            catch (Exception ex)
            {
                Error = "Nie można zwalidować licencji";

                Log.Perserve(ex);

                return False(ValidationResultEnum.Error);
            }

            return True(daysLeft, distroWasUpdated);
        }

        /// <summary>
        /// Accepts null and then loads the licenses itself; the version comes from the external
        /// request when one was given, otherwise from runtime info.
        /// </summary>
        public async Task SetVersionInfo(Model.Licenses licenses)
        {
            if (licenses == null)
            {
                licenses = await GetLicensesAsync();
            }

            var distributionManager = new DistributionManager(_externalValidationRequest, licenses);
            var version = _externalValidationRequest != null ? _externalValidationRequest.Version : QuavilorBaseLogicProvider.RuntimeInfo.Version;

            await distributionManager.SetUpdatedVersion(version);
        }
    }
}
