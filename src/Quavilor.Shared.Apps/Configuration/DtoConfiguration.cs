namespace Quavilor.Shared.Apps.Configuration
{
    /// <summary>
    /// Helper class to retrieve, store and update configuration
    /// </summary>
    public class DtoConfiguration
    {
        /// <summary>
        /// None of these sections is initialized here, so each may be null and needs checking
        /// before use.
        /// </summary>
        public DtoConfigNortezoAccMgmt ConfigAccMgmt { get; set; }
        public DtoConfigAdmin ConfigAdmin { get; set; }
        public DtoConfigTool ConfigTool { get; set; }
        public DtoConfigQuavilorXlAddin ConfigQuavilorXlAddin { get; set; }
        public DtoConfigMgrAddinn ConfigMgrAddin { get; set; }
    }
}
