/*
 * Writes timestamped lines to a per-application log file in RootPath. Reset names the file and
 * starts it afresh, while Perserve appends to it. Both go through one writer that serialises
 * writes with a lock and swallows every failure.
 */
using System;
using System.IO;

namespace Quavilor.Shared.Apps.Tools
{
    public static class Log
    {
        private static readonly object _sync = new object();
        /// <summary>
        /// This name is used until Reset is called, so lines written before then go to
        /// Quavilor.log.
        /// </summary>
        private static string _fileName = "Quavilor.log";

        private static string FilePath => Path.Combine(PathProvider.RootPath, _fileName);

        public static void Reset(RuntimeInfo runtimeInfo)
        {
            _fileName = runtimeInfo.CodeName + ".log";
            // With append false the file is truncated, so each Reset begins a new log headed by
            // the readable name and version.
            write(runtimeInfo.ReadableNameVersion, false);
        }

        public static void Perserve(Exception ex)
        {
            // A null exception still writes a timestamped empty line.
            write(ex?.ToString() ?? string.Empty, true);
        }

        public static void Perserve(string message)
        {
            write(message, true);
        }

        private static void write(string text, bool append)
        {
            // The timestamp uses local time, to the second, followed by one space.
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {text}{Environment.NewLine}";
            try
            {
                lock (_sync)
                {
                    if (append)
                        File.AppendAllText(FilePath, line);
                    else
                        File.WriteAllText(FilePath, line);
                }
            }
            catch (Exception)
            {
                // the log never breaks the caller (e.g. a hybrid app has no root folder)
            }
        }
    }
}
