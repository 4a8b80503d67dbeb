using Quavilor.Shared.Apps.LicenseSystem.Logic;
using System;

namespace Quavilor.Shared.Apps.LicenseSystem.Views.ViewServiceCredentials
{
    public interface IViewServiceCredentials : IDialogView
    {
        /// <summary>
        /// True when X1 API is reachable
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Kod pochodzenia / Kod klienta
        /// </summary>
        string CustomerNumber { get; set; }
        /// <summary>
        /// Nr licencji
        /// </summary>
        string LicenseNumber { get; set; }
        void SetPrompt(bool isWorking, string text);
        /// <summary>
        /// Unlike IViewValidationResult, neither SetPrompt overload takes a progress value.
        /// </summary>
        void SetPrompt(bool isWorking, string text, System.Drawing.Color foreColor, System.Drawing.Color backColor);
        void SetOkButtonText(string text);
        void ActionOk();
        void Cancel();

        /// <summary>
        /// These events hand the Ok and Cancel requests, and the first showing of the view, to a
        /// listener.
        /// </summary>
        event EventHandler<EventArgs> RequestAction;
        event EventHandler<EventArgs> RequestCancel;
        event EventHandler<EventArgs> OnViewShown;
    }
}
