/*
 * Reads and writes the license automation data as one line of four fields joined by '|' in
 * QuavilorManagerTool.ini under PathProvider.RootPath.
 */
using System;
using System.IO;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public static class LicenseAutomationHelper
    {
        #region Static members

        private static readonly string IniPath = Path.Combine(PathProvider.RootPath, "QuavilorManagerTool.ini");

        #endregion

        #region Public methodns

        /// <summary>
        /// Returns null when the file is missing. Fewer than four fields throws
        /// IndexOutOfRangeException, and a '|' inside a field shifts later fields. Only the last
        /// field has line breaks removed.
        /// </summary>
        public static LicenseAutomationData ReadAutomationData()
        {
            LicenseAutomationData data = null;

            if (File.Exists(IniPath))
            {
                string[] lines = File.ReadAllText(IniPath).Split('|');

                data = new LicenseAutomationData();

                data.CustomerNumber = lines[0];

                data.LicenseNumber = lines[1];

                data.RestartPath = lines[2];

                data.Param = lines[3].Replace(Environment.NewLine, string.Empty);
            }

            return data;
        }

        /// <summary>
        /// Creates the folder and overwrites the file. Null fields are written as empty text, so
        /// they read back as empty strings, not null; for example, a null Param gives "1|2|3|".
        /// </summary>
        public static void SetAutomationData(LicenseAutomationData data)
        {
            var directory = Path.GetDirectoryName(IniPath);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            string linesToWrite = data.CustomerNumber +
                                  "|" + data.LicenseNumber +
                                  "|" + data.RestartPath +
                                  "|" + data.Param;

            File.WriteAllText(IniPath, linesToWrite);
        }

        #endregion
    }

    /// <summary>
    /// Plain holder for the four automation fields, kept in the order they are stored.
    /// </summary>
    public class LicenseAutomationData
    {
        public string CustomerNumber { get; set; }

        public string LicenseNumber { get; set; }

        public string RestartPath { get; set; }

        public string Param { get; set; }
    }
}
