/*
 * Presenter for the license credentials view: the constructor hooks the view's action, cancel and
 * shown events and enables the view with an input prompt. When the view is shown, automation data
 * holding both a customer number and a license number fills the fields and starts the same
 * activation path as a user action. Activation checks both numbers with LicenseDataParser, then
 * runs LicenseActivator in a background task and shows its message. On failure it offers a retry,
 * and on success it closes the view.
 */
using System;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Views.ViewServiceCredentials;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Presenters
{
    public class PresenterServiceCredentials
    {
        private readonly LicenseActivator _licenseActivator;
        private readonly IViewServiceCredentials _view;

        public PresenterServiceCredentials(IViewServiceCredentials view, LicenseActivator licenseActivator)
        {
            TokenCache.Clear();
            _licenseActivator = licenseActivator;

            _view = view;
            _view.RequestAction += _view_RequestAction;
            _view.RequestCancel += _view_RequestCancel;
            _view.OnViewShown += _view_OnViewShown;

            _view.IsEnabled = true;
            _view.SetPrompt(false, "Podaj dane licencyjne:");
        }

        private void _view_OnViewShown(object sender, EventArgs e)
        {
            // A failure reading automation data is only reported; the view stays open for manual
            // entry and no activation is started.
            bool fillLikeAutomated = false;
            try
            {
                LicenseAutomationData autoData = LicenseAutomationHelper.ReadAutomationData();
                if (autoData != null && !string.IsNullOrEmpty(autoData.CustomerNumber) && !string.IsNullOrEmpty(autoData.LicenseNumber))
                {
                    _view.CustomerNumber = autoData.CustomerNumber;
                    _view.LicenseNumber = autoData.LicenseNumber;
                    fillLikeAutomated = true;
                }
            }
            catch (Exception ex)
            {
                Dialogs.ErrorMsg("Wyjątek automatyzacji aktywacji licencji", ex.Message);
            }

            if (fillLikeAutomated)
            {
                _view_RequestAction(sender, e);
            }
        }

        private void _view_RequestAction(object sender, EventArgs e)
        {
            // The view stays disabled while this runs; each early return below and a failed
            // activation re-enable it.
            _view.IsEnabled = false;
            _view.SetPrompt(true, "Aktywowanie licencji...");

            string customerNumber = _view.CustomerNumber;
            string licenseNumber = _view.LicenseNumber;

            if (!LicenseDataParser.IsValidCustomerNumber(customerNumber))
            {
                _view.SetPrompt(false, "Niepoprawny numer klienta");
                _view.IsEnabled = true;
                return;
            }
            else if (!LicenseDataParser.IsValidLicenseNumber(licenseNumber))
            {
                _view.SetPrompt(false, "Niepoprawny numer licencji");
                _view.IsEnabled = true;
                return;
            }

            // The handler returns at once; the activation result is applied to the view from
            // inside this task.
            Task.Factory.StartNew(async () =>
            {
                LicenseActivatorResult result = await _licenseActivator.ActivateAsync(string.Empty, customerNumber, licenseNumber);
                _view.SetPrompt(false, result.Message, result.ForeColor, result.BackColor);

                if (!result.Result)
                {
                    _view.SetOkButtonText("Ponów próbę");
                    _view.IsEnabled = true;
                }
                else
                {
                    // Pauses so the success message stays visible before ActionOk closes the view.
                    await Task.Delay(1986);
                    _view.ActionOk();
                }
            });
        }

        private void _view_RequestCancel(object sender, EventArgs e)
        {
            _view.Cancel();
        }
    }
}
