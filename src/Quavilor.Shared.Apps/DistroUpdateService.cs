/*
 * Base for platform code that installs a new distribution, restarts or quits the app and launches
 * a tool with parameters; derived classes supply those actions. It also keeps the quiet-validation
 * switch, stored as the presence of a marker file so that it persists across runs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem.Logic;

namespace Quavilor.Shared.Apps
{
    public abstract class DistroUpdateService : BaseResult
    {
        public DistroUpdateService(DistroDownloadMode distroDownloadMode)
        {
            DistroDownloadMode = distroDownloadMode;
        }

        public DistroDownloadMode DistroDownloadMode { get; private set; }
        public bool IsQuietValidation
        {
            get => File.Exists(PathProvider.IndicatiorQuietValidation);
            // Turning it on writes the current time into the marker only when the file is absent,
            // so an existing marker keeps its content; turning it off deletes the file if it
            // exists.
            set
            {
                string filepath = PathProvider.IndicatiorQuietValidation;
                
                if (value == false)
                {
                    if (File.Exists(filepath))
                    {
                        File.Delete(filepath);
                    }
                }
                else
                {
                    if (!File.Exists(filepath))
                    {
                        File.WriteAllText(filepath, DateTime.Now.ToString());
                    }
                }
            }
        }

        public abstract Task<bool> OnReadyToUpdateDistibution(string fullPathToDistribution);
        public abstract void Restart();
        public abstract void Quit();
        public abstract bool FireToolWithParameters();

    }

}
