/*
 * Numbers two suspension states; the validator test stores 2 to get BlockedByApi.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum SuspensionStatusEnum
    {
        Suspended = 1,
        Blocked = 2
    }
}
