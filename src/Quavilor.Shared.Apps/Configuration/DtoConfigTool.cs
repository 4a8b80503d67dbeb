namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// DoNotSet is the zero value, so an unassigned option holds it.
    /// </summary>
    public enum VbomOptionEnum
    {
        DoNotSet,
        NotTrusted,
        Trusted
    }
    /// <summary>
    /// DoNotSet is the zero value, so an unassigned option holds it.
    /// </summary>
    public enum MacroWarningOptionEnum
    {
        DoNotSet,
        TurnOff_NoWarnings,
        TurnOff_WithWarnings,
        TurnOff_BesidesSigned,
        TurnOn_NotRecommended
    }
    /// <summary>
    /// Stored along with application options
    /// </summary>
    public class DtoConfigTool
    {
        public MacroWarningOptionEnum MacroWarningOption { get; set; }
        public VbomOptionEnum VbomOption { get; set; }
        public bool ForceAdminMode { get; set; }
        /// <summary>
        /// Starts non-null on a new instance, unlike the enum options, which start at DoNotSet.
        /// </summary>
        public ExcelTrustedLocations TrustedLocations { get; set; } = new ExcelTrustedLocations();
    }
    /// <summary>
    /// CreateDirectories starts true while SetTrustedLocations starts false. The path starts empty,
    /// not null.
    /// </summary>
    public class ExcelTrustedLocations
    {
        /// <summary>
        /// Whether to set Trusted Locations in excel
        /// </summary>
        public bool SetTrustedLocations { get; set; }
        /// <summary>
        /// Whether to create directories in available Trusted Locations in excel
        /// </summary>
        public bool CreateDirectories { get; set; } = true;
        /// <summary>
        /// Trusted location path
        /// </summary>
        public string TrustedLocationStr { get; set; } = string.Empty;
    }
}
