/*
 * Describes the running app and its license. The constructor derives the app identity from the
 * assembly name and platform, CopyFrom later fills customer, license, key and API location data,
 * and ClearLicenseData empties the license fields again. The two Nortezo apps map to
 * QuavilorManagerTool as license owner, so they share its AppId and storage file name.
 * SetApiLocation turns the stored JSON into ApiLocation plus a user-facing text, and GetUrlBackend
 * picks the backend address for this app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using Quavilor.ApiMgmt.Client;
using Quavilor.Shared.Apps.Configuration;
using Quavilor.Shared.Apps.Tools;
using Quavilor.Shared.Model.ApiConfig;

namespace Quavilor.Shared.Apps
{
    public class RuntimeInfo
    {
        /// <summary>
        /// Raw configuration text from the last CopyFrom; GetConfiguration parses it again on every
        /// call.
        /// </summary>
        private string? _configurationRaw;

        internal ApplicationEnum ApplicationEnum { get; private set; }
        public byte AppId => Convert.ToByte(ApplicationEnumLicenseOwner);
        /// <summary>
        /// NortezoWebApi and NortezoWebApiXlAddin are licensed through QuavilorManagerTool; every
        /// other app owns its own license.
        /// </summary>
        internal ApplicationEnum ApplicationEnumLicenseOwner
        {
            get
            {
                switch(ApplicationEnum)
                {
                    case ApplicationEnum.NortezoWebApi:
                    case ApplicationEnum.NortezoWebApiXlAddin:
                        return ApplicationEnum.QuavilorManagerTool;
                }
                return ApplicationEnum;
            }
        }

        public string RegistryPath => "Software\\NortezoGroup\\Quavilor";
        /// <summary>
        /// Named after the owner's numeric enum value, e.g. an owner value of 3 gives "3.sto", so
        /// apps that share an owner share the file.
        /// </summary>
        public string StorageFile => $"{Convert.ToByte(ApplicationEnumLicenseOwner)}.sto";
        public int Version { get; private set; }
        public string CodeName { get; private set; } = null!;
        public string ReadableName { get; private set; } = null!;
        /// <summary>
        /// Example: name "Tool" and version 7 give "Tool (v. 7)".
        /// </summary>
        public string ReadableNameVersion => ReadableName + " (v. " + Version + ")";
        public string LicenseNumber { get; private set; } = null!;
        public string ParentNumber { get; private set; } = null!;
        public string CustomerNumber { get; private set; } = null!;
        public string CustomerName { get; private set; } = null!;
        internal string ParentName { get; private set; } = null!;
        public List<CustomerChildInfo>? CustomerChildren { get; private set; }
        public SecureString? Keys { get; private set; }
        /// <summary>
        /// Reads and writes the marker file through DistroUpdateService, so the value persists on
        /// disk rather than in this object.
        /// </summary>
        public bool IsQuietValidation
        { 
            get
            { 
                return DistroUpdateService.IsQuietValidation;
            }
            set
            {
                DistroUpdateService.IsQuietValidation = value;
            }
        }
        internal DistroUpdateService DistroUpdateService { get;set; }

        /// <summary>
        /// Only names starting with "AccMgmt" are matched by prefix, then split by platform, and
        /// any platform other than the web and MAUI ones throws. The other names need an exact
        /// match, and an unknown name throws NotImplementedException, so the initial value is never
        /// returned unchanged.
        /// </summary>
        public static ApplicationEnum FromAssemblyName(string assemblyName, AppPlatformEnum appPlatform)
        {
            ApplicationEnum rv = ApplicationEnum.NortezoWebApi;
            if (assemblyName.StartsWith("AccMgmt"))
            {
                switch (appPlatform)
                {
                    case AppPlatformEnum.MauiWin:
                        rv = ApplicationEnum.AccMgmt_MauiWin;
                        break;
                    case AppPlatformEnum.MauiDroid:
                        rv = ApplicationEnum.AccMgmt_MauiDroid;
                        break;
                    case AppPlatformEnum.WebWasm:
                    case AppPlatformEnum.WebServer:
                        rv = ApplicationEnum.AccMgmt_Web;
                        break;
                    default:
                        throw new NotImplementedException(appPlatform.ToString());
                }
            }
            else if (assemblyName == "QuavilorAdminApp")
            {
                rv = ApplicationEnum.QuavilorAdminApp;
            }
            else if (assemblyName == "NortezoWebApi")
            {
                rv = ApplicationEnum.NortezoWebApi;
            }
            else if (assemblyName == "NortezoWebApiXlAddin")
            {
                rv = ApplicationEnum.NortezoWebApiXlAddin;
            }
            else if (assemblyName == "QuavilorManagerTool")
            {
                rv = ApplicationEnum.QuavilorManagerTool;
            }
            else if (assemblyName == "QuavilorManagerAddIn")
            {
                rv = ApplicationEnum.QuavilorManagerAddIn;
            }
            else
            {
                throw new NotImplementedException(assemblyName);
            }
            return rv;
        }

        /// <summary>
        /// Reverse of FromAssemblyName, except that the three AccMgmt platform variants all map
        /// back to "AccMgmt", so the platform cannot be recovered from the name.
        /// </summary>
        public static string FromApplicationEnum(ApplicationEnum applicationEnum)
        {
            switch (applicationEnum)
            {
                case ApplicationEnum.AccMgmt_Web:
                case ApplicationEnum.AccMgmt_MauiWin:
                case ApplicationEnum.AccMgmt_MauiDroid:
                    return "AccMgmt";
                case ApplicationEnum.QuavilorAdminApp:
                    return "QuavilorAdminApp";
                case ApplicationEnum.NortezoWebApi:
                    return "NortezoWebApi";
                case ApplicationEnum.NortezoWebApiXlAddin:
                    return "NortezoWebApiXlAddin";
                case ApplicationEnum.QuavilorManagerTool:
                    return "QuavilorManagerTool";
                case ApplicationEnum.QuavilorManagerAddIn:
                    return "QuavilorManagerAddIn";
                default:
                    throw new Exception(applicationEnum.ToString());
            }
        }

        /// <summary>
        /// Zero means no customer and yields an empty string; otherwise the id is zero-padded to
        /// nine digits after an X, e.g. 42 gives "X000000042".
        /// </summary>
        internal static string CreateCustomerNumber(int id)
        {
            if (id == 0)
            {
                return string.Empty;
            }
            return "X" + id.ToString().PadLeft(9, '0');
        }
        public AppPlatformEnum AppPlatform { get; private set; }

        public bool IsBrowser => AppPlatform == AppPlatformEnum.WebWasm || AppPlatform == AppPlatformEnum.WebServer;
        /// <summary>
        /// Hybrid covers the two web platforms of IsBrowser plus both MAUI platforms.
        /// </summary>
        public bool IsHybridApp => AppPlatform == AppPlatformEnum.WebWasm || AppPlatform == AppPlatformEnum.WebServer || AppPlatform == AppPlatformEnum.MauiWin || AppPlatform == AppPlatformEnum.MauiDroid; 
        /// <summary>
        /// Throws for an assembly name or platform that FromAssemblyName or FromApplicationEnum
        /// does not handle; the license fields stay null until CopyFrom.
        /// </summary>
        internal RuntimeInfo(Assembly assembly, int version, DistroUpdateService distroUpdateService, AppPlatformEnum appPlatform)
        {
            string assemblyName = assembly.GetName().Name!;

            AppPlatform = appPlatform;
            ApplicationEnum = FromAssemblyName(assemblyName, appPlatform);
            Version = version;
            ReadableName = EnumHelper.GetApplicationName(ApplicationEnum);
            CodeName = FromApplicationEnum(ApplicationEnum);
            DistroUpdateService = distroUpdateService;
        }

        internal void CopyFrom(LicenseSystem.Model.AuthInfo authInfo, string configurationRaw, string? apiLocationStr)
        {
            _configurationRaw = configurationRaw;
            CustomerName = authInfo.CustomerName;
            CustomerNumber = authInfo.CustomerNumber;
            // A null children list stays null; otherwise each API child is wrapped in
            // CustomerChildInfo, which formats its ids.
            if (authInfo.CustomerChildren == null) CustomerChildren = null;
            else
            {
                CustomerChildren = new List<CustomerChildInfo>();
                foreach (var item in authInfo.CustomerChildren)
                {
                    CustomerChildren.Add(new CustomerChildInfo(item));
                }
            }
            ParentName = authInfo.ParentName;
            ParentNumber = authInfo.ParentNumber;
            LicenseNumber = authInfo.LicenseNumber;
            // Keys change only when key info is present; otherwise any earlier value is kept.
            if(authInfo.AppKeysInfo != null)
            {
                Keys = authInfo.AppKeysInfo.ToSecureString();
            }
            // A null location string leads to the not-configured text and a null ApiLocation.
            SetApiLocation(apiLocationStr!);
        }

        public DtoConfiguration GetConfiguration()
        {
            // Null or empty raw text gives a default DtoConfiguration instead of being parsed.
            if (string.IsNullOrEmpty(_configurationRaw))
            {
                return new DtoConfiguration();
            }
            return ObjectSerializers.ReadFromString<DtoConfiguration>(_configurationRaw)!;
        }

        public string GetDataToPaste()
        {
            // Both numbers must be present; otherwise an empty string is returned without calling
            // the parser.
            if (string.IsNullOrEmpty(CustomerNumber) || string.IsNullOrEmpty(LicenseNumber))
            {
                return string.Empty;
            }
            LicenseDataParser parser = new LicenseDataParser();
            return parser.GetDataToPaste(CustomerNumber, LicenseNumber);
        }

        /// <summary>
        /// Keys, CustomerChildren and the raw configuration are left as they are, and
        /// ApiLocationText also keeps its last value.
        /// </summary>
        public void ClearLicenseData()
        {
            LicenseNumber = string.Empty;
            CustomerName = string.Empty;
            CustomerNumber = string.Empty;
            ParentName = string.Empty;
            ParentNumber = string.Empty;
            ApiLocation = null;
        }

        public ApiLocationConfig? ApiLocation { get; private set; }
        public string ApiLocationText { get; private set; } = null!;

        private void SetApiLocation(string apiLocationStr)
        {
            ApiLocationText = string.Empty;
            // Null means nothing is configured; an empty string gives a default ApiLocationConfig,
            // and anything else is parsed as JSON.
            if (apiLocationStr == null) 
            {
                ApiLocation = null;
                ApiLocationText = $"Twoje usługi nie zostały jeszcze skonfigurowane. Skontaktuj się z Dostawcą Oprogramowania.";
                return;
            }
            if (apiLocationStr == string.Empty)
            {
                ApiLocation = new ApiLocationConfig();
            }
            else
            {
                ApiLocation = Tools.JsonSerializer.Deserialize<ApiLocationConfig>(apiLocationStr);
            }
            // The location kind picks a base label; an unknown kind throws
            // NotImplementedException.
            var locItem = ApiLocation.GetApiLocation();
            switch (locItem)
            {
                case ApiLocationEnum.ThisComputer:
                    ApiLocationText = "To urządzenie";
                    break;
                case ApiLocationEnum.LocalNetwork:
                    ApiLocationText = "Twoja sieć firmowa";
                    break;
                case ApiLocationEnum.NortezoCloud:
                    ApiLocationText = "Usługi w chmurze";
                    break;
                default:
                    throw new System.NotImplementedException("unknown api location: " + locItem);

            }
            // With a backend URL u, the text becomes the label followed by " (u)"; without one,
            // the label is replaced by a message saying that no API address is set.
            var url = GetUrlBackend(ApplicationEnum, ApiLocation);
            if (string.IsNullOrEmpty(url))
            {
                ApiLocationText = $"Twoje usługi nie zostały jeszcze skonfigurowane - nie określono adresu API (backend). Skontaktuj się z Dostawcą Oprogramowania.";
                return;
            }
            ApiLocationText += $" ({url})";
        }

        private string GetUrlBackend(ApplicationEnum applicationEnum, ApiLocationConfig apiLocation)
        {
            // Returns empty when the app has no hybrid counterpart, when no URLs are configured,
            // or when no entry's AppId equals the counterpart's numeric value; otherwise returns
            // the first match's BackUrl.
            var hybridAppEnum = EnumHelper.MatchHybridApp(applicationEnum);
            if (hybridAppEnum == null) return string.Empty;
            var urls = apiLocation.Urls;
            if (urls == null) return string.Empty;
            short appId = Convert.ToInt16(hybridAppEnum);
            var apiLocationUrl = urls.FirstOrDefault(i => i.AppId == appId);
            if (apiLocationUrl == null) return string.Empty;
            return apiLocationUrl.BackUrl;
        }


    }
}
