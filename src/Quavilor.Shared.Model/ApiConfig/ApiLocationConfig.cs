/*
 * Holds where the backend lives and an optional list of per-application back URLs, read from JSON
 * such as {"Location":2,"Urls":[...]}.
 */
using System.Collections.Generic;

namespace Quavilor.Shared.Model.ApiConfig
{
    public class ApiLocationConfig
    {
        public ApiLocationEnum Location { get; set; }
        public List<ApiLocationUrl>? Urls { get; set; }

        public ApiLocationEnum GetApiLocation()
        {
            return Location;
        }
    }

    public class ApiLocationUrl
    {
        /// <summary>
        /// This is compared with the application enum number as a short, for example 14 for
        /// AccMgmt_Web.
        /// </summary>
        public short AppId { get; set; }
        public string BackUrl { get; set; } = string.Empty;
    }
}
