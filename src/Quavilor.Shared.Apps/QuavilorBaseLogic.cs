/*
 * Bundles the options manager, license-state dialog and distribution startup objects handed to the
 * app. InitAsync creates it only after a successful InitLicense, and its RuntimeInfo is read live
 * from the static provider rather than stored.
 */
using System;
using Quavilor.Shared.Apps.ApplicationsOptions;
using Quavilor.Shared.Apps.LicenseSystem;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps
{
    public class QuavilorBaseLogic
    {
        public OptionsManager OptionsManager { get; private set; }
        public RuntimeInfo RuntimeInfo => QuavilorBaseLogicProvider.RuntimeInfo;
        public LicenseStateDialog LicenseStateDialog { get; private set; }
        public DistroStartup DistroStartup { get; private set; }

        internal QuavilorBaseLogic()
        {
            OptionsManager = new OptionsManager();
            LicenseStateDialog = new LicenseStateDialog();
            DistroStartup = new DistroStartup();
        }

        public LicenseDialogResult ShowLicenseState(Action onShown)
        {
            return LicenseStateDialog.Show(onShown);
        }
    }
}
