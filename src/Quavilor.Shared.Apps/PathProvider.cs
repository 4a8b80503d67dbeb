/*
 * Builds every file and folder path the apps use under one Quavilor folder in local application
 * data. Per-application files are named by the enum's number, so QuavilorManagerTool (10) gets
 * 10.act, 10.preinstall.zip, Updates/10 and Updates/10.zip.
 */
using System;
using System.IO;

namespace Quavilor.Shared.Apps
{
    public static class PathProvider
    {
        /// <summary>
        /// DoNotVerify returns the path even when the folder does not exist yet, and nothing here
        /// creates it.
        /// </summary>
        public static string RootPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Quavilor");
        public static string UpdatesPath => Path.Combine(RootPath, "Updates");
        public static string IndicatiorQuietValidation => Path.Combine(RootPath, "quiet.validation");

        public static string GetActTokenPath(ApplicationEnum appEnum)
        {
            // Convert.ToByte throws OverflowException for an enum number above 255.
            return Path.Combine(RootPath, $"{Convert.ToByte(appEnum)}.act");
        }

        public static string GetDistroPreinstallZipPath(ApplicationEnum appEnum)
        {
            return Path.Combine(RootPath, $"{Convert.ToByte(appEnum)}.preinstall.zip");
        }

        public static string GetDistroInstallPath(ApplicationEnum appEnum)
        {
            return Path.Combine(UpdatesPath, Convert.ToByte(appEnum).ToString());
        }

        public static string GetDistroDownloadZipPath(ApplicationEnum appEnum)
        {
            return Path.Combine(UpdatesPath, $"{Convert.ToByte(appEnum)}.zip");
        }
    }
}
