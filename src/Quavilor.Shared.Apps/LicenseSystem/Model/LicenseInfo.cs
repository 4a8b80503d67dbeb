/*
 * One license: its auth data and the apps activated under it; the constructor creates both, so
 * neither starts null.
 */
using System.Collections.Generic;

namespace Quavilor.Shared.Apps.LicenseSystem.Model
{
    public class LicenseInfo
    {
        public AuthInfo Auth { get; set; }
        public List<ActivationInfo> ActivatedApps { get; set; }

        public LicenseInfo()
        {
            Auth = new AuthInfo();
            ActivatedApps = new List<ActivationInfo>();
        }
    }
}
