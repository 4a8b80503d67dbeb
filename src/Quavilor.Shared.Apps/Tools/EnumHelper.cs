/*
 * Turns application enum values into display names and groups the AccMgmt platform variants under
 * one application.
 */
using System.Text.RegularExpressions;

namespace Quavilor.Shared.Apps.Tools
{
    public static class EnumHelper
    {
        public static string GetApplicationName(ApplicationEnum applicationEnum)
        {
            var name = applicationEnum.ToString().Replace("_", " ");
            // Inserts a space wherever a lower-case letter meets an upper-case one, so
            // AccMgmt_MauiWin becomes AccMgmt MauiWin and then Acc Mgmt Maui Win.
            return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
        }

        /// <summary>
        /// The application whose backend URL is kept in ApiLocationConfig.Urls, null when it has none
        /// </summary>
        public static ApplicationEnum? MatchHybridApp(ApplicationEnum applicationEnum)
        {
            // The web, Windows and Android AccMgmt variants all answer AccMgmt_Web; any other
            // value falls through to null.
            switch (applicationEnum)
            {
                case ApplicationEnum.AccMgmt_Web:
                case ApplicationEnum.AccMgmt_MauiWin:
                case ApplicationEnum.AccMgmt_MauiDroid:
                    return ApplicationEnum.AccMgmt_Web;
            }
            return null;
        }
    }
}
