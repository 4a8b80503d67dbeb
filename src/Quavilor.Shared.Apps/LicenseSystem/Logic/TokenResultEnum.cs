/*
 * Exception is 0, the value an unset field holds.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum TokenResultEnum
    {
        Exception = 0,
        FileNotFound,
        CredentialsMismatch,
        Expired,
        Success
    }
}
