/*
 * Access flags stored with application options; every bool starts false, while LicenseUse starts
 * at ParentOrOwner.
 */
using System.Runtime.CompilerServices;

namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// Stored along with application options
    /// </summary>
    public class DtoConfigMgrAddinn
    {
        /// <summary>
        /// Same default as DtoConfigQuavilorXlAddin.LicenseUse.
        /// </summary>
        public LicenseUseConstraint LicenseUse { get; set; } = LicenseUseConstraint.ParentOrOwner;
        public bool Connections { get; set; }
        public bool Files { get; set; }
        public bool Emails { get; set; }
        public bool Ftps { get; set; }
        public bool SharedSettings { get; set; }
        public bool VbaGenerator { get; set; }
        public bool VbaCracker { get; set; }
        public bool VbaPublish { get; set; }
        public bool HiddenMacros { get; set; }
        public bool VbVisibility { get; set; }
    }
}
