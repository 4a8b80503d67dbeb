/*
 * Carries the step count that FileResponseReader reports during a download.
 */
namespace Quavilor.ApiMgmt.Client.Helpers
{
    public class ProgressArgument
    {
        public byte Percent { get; set; }
    }
}
