/*
 * Ok is 0, so a default value of this type reads as success.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum ValidationResultEnum
    {
        Ok = 0,
        Error,
        LicenseNotActivated,
        ApplicationNotInstalled,
        SystemDateChanged,
        InvalidHardwareKey,
        LicenseTimeElapsed,
        CannotSetLicense,
        BlockedByApi
    }
}
