/*
 * Error is 0, so an unassigned value of this type reads as Error.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum DistroDownloadResultEnum
    {
        Error = 0,
        LicenseNotActivated,
        ApplicationNotInstalled,
        NoNewVersion,
        DistroDownloaded,
        NotValid,
        Suspended,
        BlockedByApi,
        CannotSetLicense
    }
}
