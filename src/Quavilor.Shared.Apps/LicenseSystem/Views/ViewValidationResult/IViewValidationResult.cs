/*
 * View contract for a validation result. The caller pushes prompt text and colours, button
 * captions and license holder details into the view, and the view raises ViewShown, RequestAction,
 * RequestReset and RequestCancel back. AllowResetLicense controls whether the reset choice is
 * shown, and ActionOk, Cancel and Quit are the caller's ways to act on or close the view.
 */
using System;
using System.Drawing;

namespace Quavilor.Shared.Apps.LicenseSystem.Views.ViewValidationResult
{
    public interface IViewValidationResult : IDialogView
    {
        /// <summary>
        /// True when X1 API is reachable
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// True to show buttons to re-validate in time suspended
        /// </summary>
        bool AllowResetLicense { get; set; }
        /// <summary>
        /// Same signature as IExternalValidationClient.SetPrompt; progress defaults to
        /// int.MinValue.
        /// </summary>
        void SetPrompt(bool isWorking, string text, System.Drawing.Color foreColor, System.Drawing.Color backColor, int progress = int.MinValue);
        void SetOkButtonText(string text);
        void SetCancelButtonText(string text);
        void SetLicenseInfo(
            string customerName, string customerNumber, string licenseNumber,
            string parentName, string parentNumber);

        void ActionOk();
        void Cancel();
        void Quit();
        event EventHandler<EventArgs> ViewShown;
        event EventHandler<EventArgs> RequestAction;
        event EventHandler<EventArgs> RequestReset;
        event EventHandler<EventArgs> RequestCancel;
    }
}
