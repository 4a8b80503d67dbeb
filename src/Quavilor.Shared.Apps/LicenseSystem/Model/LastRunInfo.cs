/*
 * Time and version of an activation's last run, as ActivationInfo records them.
 */
using System;

namespace Quavilor.Shared.Apps.LicenseSystem.Model
{
    public class LastRunInfo
    {
        public DateTime LastRunTime { get; set; }
        public Int32 LastRunVersion { get; set; }
    }
}
