namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// Stored along with application options
    /// </summary>
    public class DtoConfigNortezoAccMgmt
    {
        /// <summary>
        /// Whether captcha is forced during login
        /// </summary>
        public bool ForcedCaptcha { get; set; } = true;
    }
}
