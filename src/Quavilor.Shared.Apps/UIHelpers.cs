/*
 * Shared UI-facing declarations: result enums for license initialization and yes/no/cancel
 * questions, and IDialogs for messages plus the activation and validation dialogs. Also declared
 * are a distribution download mode, hardware key lookup with a hypervisor check result, and zip
 * packing and unpacking. Only contracts are declared here, with no behaviour.
 */
using System;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem.Logic;

namespace Quavilor.Shared.Apps
{
    public enum InitLicenseResultEnum
    {
        ActivationError,
        MustActivate,
        ValidationError,
        MustValidate,
        MustCheckAgain,
        Success
    }
    public enum DialogQuestionResult
    {
        Yes,
        No,
        Cancel
    }
    public interface IDialogs
    {
        void ErrorMsg(string prompt, string message);
        void InfoMsg(string prompt, string message);
        DialogQuestionResult YesNoMsg(string prompt, string message);
        LicenseSystem.Views.DialogViewResult ActivationDialog(
            LicenseActivator licenseActivator);
        /// <summary>
        /// The two flags pass through to the dialog together with the validator result.
        /// </summary>
        LicenseSystem.Views.DialogViewResult ValidationInfoDialog(
            LicenseValidatorResult validationInfo, 
            bool autocheckForUpdates,
            bool allowResetLicense);
    }
    public enum DistroDownloadMode
    {
        ByCallingAssembly,
        ViaTool
    }
    public interface IHardwareKey
    {
        Task<string> GetHardwareKeyAsync();
        HypervisorCheckResult HypervisorResult { get; }
    }
    public interface IZipSecure
    {
        Task Pack(string sourceDirectory, string destFile);

        Task Unpack(string fullArchivePath);
        /// <summary>
        /// A call giving only the archive path binds to the one-argument Unpack, because C# prefers
        /// the overload that needs no omitted optional arguments. The optional parameters are used
        /// only when named or given explicitly.
        /// </summary>
        Task Unpack(string fullArchivePath, string extractPath = null, Action<ZipProgressArg> onProgressChanged = null);
    }
}
