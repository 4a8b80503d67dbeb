/*
 * InvalidLicenseData is pinned to -1, so Ok stays 0 and later members count up from 1.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum ActivationResultEnum
    {
        InvalidLicenseData = -1,
        Ok = 0,
        Error,
        DeniedByApi,
        Suspension,
        BlockedByApi,
        CannotSetLicense,
        CannotReadLicense,
        TokenInvalid,
        TokenExpired
    }
}
