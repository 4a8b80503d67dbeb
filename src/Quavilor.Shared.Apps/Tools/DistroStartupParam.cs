/*
 * Holds a single startup parameter, UpdateAndQuitWithProcess.
 */
namespace Quavilor.Shared.Apps.Tools
{
    public enum DistroStartupParam
    {
        UpdateAndQuitWithProcess
    }
}
