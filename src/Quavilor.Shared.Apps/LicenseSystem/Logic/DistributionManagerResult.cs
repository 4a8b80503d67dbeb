/*
 * Carries the results of distribution work: a progress argument that tags each reported percentage
 * with the stage it came from, and a result that pairs a success flag and an outcome code with the
 * extract path and a user message set through SetMessage.
 */
using System;
using System.Drawing;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    /// <summary>
    /// Adds the stage (download, extract, or extract from preinstall) to the base progress
    /// percentage.
    /// </summary>
    public class DistroProgressArgument : Quavilor.ApiMgmt.Client.Helpers.ProgressArgument
    {
        public ProgressType ProgressType { get; set; }

        public DistroProgressArgument(ProgressType progressType, byte percent)
        {
            this.ProgressType = progressType;
            base.Percent = percent;
        }
        
    }

    /// <summary>
    /// Outcome of a DistributionManager call. Result tells success; DownloadResult tells which
    /// outcome, and NoNewVersion also counts as success.
    /// </summary>
    public class DistributionManagerResult : BaseResult
    {
        public bool Result { get; private set; }

        public DistroDownloadResultEnum DownloadResult { get; private set; }

        /// <summary>
        /// Install folder of the unpacked distribution; empty or null for every outcome except a
        /// completed download or extraction.
        /// </summary>
        public string ExtactPath { get; private set; }

        #region Internal Constructors

        internal DistributionManagerResult(bool result, DistroDownloadResultEnum resultEnum, string extractPath = null)
        {
            this.Result = result;

            this.DownloadResult = resultEnum;

            this.ExtactPath = extractPath;

            // Each handled outcome gets a fixed Polish message and a colour pair for display.
            switch (this.DownloadResult)
            {
                case DistroDownloadResultEnum.BlockedByApi:

                    this.SetMessage("Licencja została zablokowana", Color.Black, Color.White);
                    break;

                case DistroDownloadResultEnum.LicenseNotActivated:

                    this.SetMessage("Licencja nie została aktywowana", Color.Red, Color.White);
                    break;

                case DistroDownloadResultEnum.ApplicationNotInstalled:

                    this.SetMessage("Aplikacja nie została zainstalowana", Color.Red, Color.White);
                    break;

                case DistroDownloadResultEnum.NotValid:

                    this.SetMessage("Walidacja nie powiodłą się", Color.Black, Color.White);
                    break;

                case DistroDownloadResultEnum.Suspended:

                    this.SetMessage("Dostęp został zawieszony", Color.Red, Color.White);
                    break;

                case DistroDownloadResultEnum.CannotSetLicense:

                    this.SetMessage("Nie można zapamiętać danych licencyjnych", Color.Red, Color.White);
                    break;

                case DistroDownloadResultEnum.NoNewVersion:

                    this.SetMessage("Oprogramowanie jest aktualne", Color.White, Color.Black);
                    break;

                case DistroDownloadResultEnum.DistroDownloaded:

                    this.SetMessage("Oprogramowanie jest pobierane", Color.Green, Color.White);
                    break;

                // Outcomes without a case, including Error, throw here, so an Error result can
                // only come from the exception constructor below.
                default:

                    throw new NotImplementedException(this.DownloadResult.ToString());
            }
        }

        /// <summary>
        /// Exception path: always a failure with outcome Error and no path, and the message is
        /// built from the exception.
        /// </summary>
        internal DistributionManagerResult(Exception ex)
        {
            this.Result = false;

            this.DownloadResult = DistroDownloadResultEnum.Error;

            this.ExtactPath = null;

            this.SetMessage(ex);
        }

        #endregion
    }
}
