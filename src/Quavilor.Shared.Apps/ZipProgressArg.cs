/*
 * Carries a single progress value, stored as a byte.
 */
namespace Quavilor.Shared.Apps
{
    public class ZipProgressArg
    {
        public byte Percent { get; set; }
    }
}
