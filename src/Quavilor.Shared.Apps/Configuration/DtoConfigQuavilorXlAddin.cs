using System.Runtime.CompilerServices;

namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// Stored along with application options
    /// </summary>
    public class DtoConfigQuavilorXlAddin
    {
        /// <summary>
        /// Whether to automatically start distro update
        /// when user opens/clicks ribbon page
        /// </summary>
        public bool UpdateFromRibbon { get; set; }
        /// <summary>
        /// Whether to allow long diag info (ex call stack)
        /// </summary>
        public bool AllowFullDebugInfo { get; set; }
        /// <summary>
        /// Same ParentOrOwner default as DtoConfigMgrAddinn. The two flags above start false.
        /// </summary>
        public LicenseUseConstraint LicenseUse { get; set; } = LicenseUseConstraint.ParentOrOwner;
    }
}
