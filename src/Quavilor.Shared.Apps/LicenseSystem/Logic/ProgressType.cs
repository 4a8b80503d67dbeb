/*
 * Download phases; PerformLogic maps each to its own prompt prefix.
 */
namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public enum ProgressType
    {
        Download,
        Extract,
        ExtractFromPreinstall
    }
}
