/*
 * Error is 0, so a default-initialized value of this type reads as Error rather than any success
 * code.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum LicenseUpdateResultEnum
    {
        Error = 0,
        LicenseNotActivated,
        ApplicationNotInstalled,
        NoUpdates,
        LicenseUpdated,
        NotValid,
        Suspended,
        BlockedByApi,
        CannotSetLicense,
        DeniedByApi,
        TokenInvalid,
        TokenExpired
    }
}
