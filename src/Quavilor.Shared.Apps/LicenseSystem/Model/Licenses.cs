/*
 * Root object that BaseLicenseLogic serializes into the store; its list of licenses starts empty,
 * not null.
 */
using System.Collections.Generic;
using Quavilor.Shared.Apps.Storage;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Model
{
    public class Licenses
    {
        public List<LicenseInfo> LicenseInfos { get; set; }

        public Licenses()
        {
            LicenseInfos = new List<LicenseInfo>();
        }
    }
}
