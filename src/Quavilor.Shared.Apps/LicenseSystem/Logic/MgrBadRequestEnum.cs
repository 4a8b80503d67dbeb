/*
 * Names refusal numbers, and 1 is the only one declared here.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum MgrBadRequestEnum
    {
        LicenseBlocked = 1
    }
}
