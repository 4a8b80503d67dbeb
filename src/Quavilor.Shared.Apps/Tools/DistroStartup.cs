namespace Quavilor.Shared.Apps.Tools
{
    public class DistroStartup
    {
    }
}
