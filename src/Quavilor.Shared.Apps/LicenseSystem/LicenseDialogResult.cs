/*
 * Possible outcomes of a license dialog, including forced restart or termination.
 */
namespace Quavilor.Shared.Apps.LicenseSystem
{
    public enum LicenseDialogResult
    {
        Ok,
        Error,
        MustRestart,
        MustTerminate
    }
}
