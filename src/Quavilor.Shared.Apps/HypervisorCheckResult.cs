/*
 * Declares an empty class with no members, state or behaviour.
 */
namespace Quavilor.Shared.Apps
{
    public class HypervisorCheckResult
    {
    }
}
