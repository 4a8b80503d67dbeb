/*
 * Local activation record for one application. It holds the server's ActivateResult fields plus
 * the app id, a computed expiry time and last-run data, and is filled either from an activation
 * result or from a configuration-update result.
 */
using Quavilor.ApiMgmt.Client;
using Quavilor.Shared.Apps.Tools;
using System;

namespace Quavilor.Shared.Apps.LicenseSystem.Model
{
    public class ActivationInfo : ActivateResult
    {
        public Byte AppId { get; set; }
        public DateTime ElapseTime { get; set; }
        public LastRunInfo LastRunInfo { get; set; }

        /// <summary>
        /// ElapseTime is the server activation time plus LicenseDays, so 30 license days expire 30
        /// days after activation. LastRunInfo is replaced with a new object whose LastRunVersion
        /// stays 0.
        /// </summary>
        public void CopyFrom(ActivateResult result, Byte appId, String hardwareKey, DateTime localTime)
        {
            AppEnum = result.AppEnum;
            AppId = appId;
            HardwareKey = hardwareKey;
            ElapseTime = result.ActivateTimeServer.AddDays(result.LicenseDays);
            this.LastRunInfo = new LastRunInfo();
            this.LastRunInfo.LastRunTime = localTime;

            ActivateTimeServer = result.ActivateTimeServer;
            ConfigStatus = result.ConfigStatus;
            Configuration = result.Configuration;
            CurrentVersion = result.CurrentVersion;
            LicenseChildId = result.LicenseChildId;
            LicenseDays = result.LicenseDays;
            Status = result.Status;
            Suspension = result.Suspension;
            ApiLocationStr = result.ApiLocationStr;
        }

        /// <summary>
        /// Keeps the stored ActivateTimeServer and recomputes ElapseTime from it using the new
        /// LicenseDays. AppId, LastRunInfo, CurrentVersion and LicenseChildId are left unchanged.
        /// </summary>
        public void CopyFrom(UpdateConfigResult result)
        {
            AppEnum = result.AppEnum;

            ConfigStatus = result.ConfigStatus;
            Configuration = result.Configuration;
            LicenseDays = result.LicenseDays;
            Status = result.Status;
            Suspension = result.Suspension;

            // HardwareKey is replaced only when the result carries a non-empty value other than
            // "?".
            if ((String.IsNullOrEmpty(result.HardwareKey) == false) &&
                (result.HardwareKey != "?")) //wartość ? może być w sytuacji gdy się pobiera aktualizację licencji, ale nie aktualizację aplikacji
                HardwareKey = result.HardwareKey;

            ElapseTime = this.ActivateTimeServer.AddDays(result.LicenseDays);

            ApiLocationStr = result.ApiLocationStr;
        }
    }
}
