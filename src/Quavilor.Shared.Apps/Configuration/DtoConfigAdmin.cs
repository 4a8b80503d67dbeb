namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// Stored along with application options
    /// </summary>
    public class DtoConfigAdmin
    {
        /// <summary>
        /// Are distros allowed to write
        /// </summary>
        public bool Distros { get; set; }
        /// <summary>
        /// Are tokens allowed to write
        /// </summary>
        public bool Tokens { get; set; }
    }
}
