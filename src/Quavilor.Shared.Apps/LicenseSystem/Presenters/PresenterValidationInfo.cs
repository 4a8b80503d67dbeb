/*
 * Shows license validation results in a view and runs the actions the view requests. The
 * constructor wires the view's events and shows the given result through setInfo, which also keeps
 * it in _validationInfo for the cancel check. The action request disables the view and updates the
 * license on a background task. Depending on the outcome, it refreshes the info, calls Restart,
 * downloads and applies a distribution, or starts an external tool, changing the prompt and
 * pausing between steps. Reset and cancel use the runtime's distro update service to restart or
 * quit.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Views.ViewValidationResult;
using Quavilor.Shared.Apps.Tools;


namespace Quavilor.Shared.Apps.LicenseSystem.Presenters
{
    public class PresenterValidationInfo
    {
        /// <summary>
        /// Cleared on the first ViewShown, so the automatic update check runs at most once per
        /// presenter.
        /// </summary>
        bool _autocheckForUpdates;
        bool _allowResetLicense;
        IViewValidationResult _view;
        LicenseValidatorResult _validationInfo;
        LicenseUpdater _updater;

        /// <summary>
        /// Delays passed to Task.Delay, in milliseconds, between successive prompt updates.
        /// </summary>
        int _shortPause = 500;

        int _longPause = 1486;

        public PresenterValidationInfo(IViewValidationResult view, LicenseValidatorResult validationInfo, bool autocheckForUpdates, bool allowResetLicense)
        {
            // The token cache is emptied on construction; after a license update, the action
            // handler calls Restart only if TokenCache.HasActToken is false at that point.
            TokenCache.Clear();

            _updater = new LicenseUpdater();
            _autocheckForUpdates = autocheckForUpdates;
            _allowResetLicense = allowResetLicense;
            _view = view;
            _view.AllowResetLicense = _allowResetLicense;
            _view.ViewShown += _view_ViewShown;
            _view.RequestReset += _view_RequestReset;
            _view.RequestAction += _view_RequestAction;
            _view.RequestCancel += _view_RequestCancel;
            _view.IsEnabled = true;
            setInfo(validationInfo);
        }

        void setInfo(LicenseValidatorResult validationInfo)
        {
            // A null argument keeps the previously stored result, so a refresh without
            // ValidationInfo shows the old message again.
            if (validationInfo != null)
                _validationInfo = validationInfo;

            var ri = QuavilorBaseLogicProvider.RuntimeInfo;

            _view.SetLicenseInfo(ri.CustomerName, ri.CustomerNumber, ri.LicenseNumber, ri.ParentName, ri.ParentNumber);

            // Throughout this class, the first SetPrompt argument is true while work is under way
            // and false for a final message. The last argument is the percent during download
            // progress and Int32.MinValue otherwise.
            _view.SetPrompt(false, _validationInfo.Message, _validationInfo.ForeColor, _validationInfo.BackColor, Int32.MinValue);

            // The button texts follow Result: a failed validation offers activation, and a
            // successful one offers an update check.
            if (_validationInfo.Result == false)
            {
                _view.SetOkButtonText("Aktywuj licencję");
                _view.SetCancelButtonText("Zamknij");
            }
            else
            {
                _view.SetOkButtonText("Sprawdź aktualizację");
                _view.SetCancelButtonText("Ok");
            }
        }

        void _view_ViewShown(object sender, EventArgs e)
        {
            if (_autocheckForUpdates == true)
            {
                _autocheckForUpdates = false;
                _view_RequestAction(sender, e);
            }
        }

        async Task shortPauseAsync()
        {
            await Task.Delay(_shortPause);
        }

        async Task longPauseAsync()
        {
            await Task.Delay(_longPause);
        }

        #region Requests

        /// <summary>
        /// Returns at once, because the work runs as an async lambda started on the thread pool.
        /// The view stays disabled until the lambda reaches its end, or until a branch re-enables
        /// it just before quitting.
        /// </summary>
        void _view_RequestAction(object sender, EventArgs e)
        {
            _view.IsEnabled = false;

            _view.SetPrompt(true, "Sprawdzanie aktualizacji...", Color.Black, Color.White, Int32.MinValue);

            Task.Factory.StartNew(async () =>
            {
                var result = await _updater.UpdateLicenseAsync();

                _view.SetPrompt(true, result.Message, result.ForeColor, result.BackColor, Int32.MinValue);
                await shortPauseAsync();

                // On a failed update, the message stays up through both pauses. The info is
                // refreshed only if the result carries validation data, and the message is then
                // shown as final and logged.
                if (result.Result == false)
                {
                    await longPauseAsync();

                    if (result.ValidationInfo != null)
                        setInfo(result.ValidationInfo);

                    await shortPauseAsync();

                    _view.SetPrompt(false, result.Message, result.ForeColor, result.BackColor, Int32.MinValue);
                    Log.Perserve("Update license failed: " + result.Message);
                }
                else
                {
                    var licenseUpdated = result.UpdateResult == LicenseUpdateResultEnum.LicenseUpdated;
                    var distroUpdateService = QuavilorBaseLogicProvider.RuntimeInfo.DistroUpdateService;

                    // A runtime Version of 0 or less counts as not installed, which skips applying
                    // downloaded distributions below.
                    var appIsInstalled = QuavilorBaseLogicProvider.RuntimeInfo.Version > 0;

                    Log.Perserve("Update license result: " + result.Message);
                    Log.Perserve("Distro update availible: " + result.DistroUpdateAvailible.ToString());

                    // With no distribution update, a license change with no act token closes the
                    // view and calls Restart; in every other case the view is refreshed from the
                    // result.
                    if (result.DistroUpdateAvailible == false)
                    {
                        _view.SetPrompt(false, result.Message, result.ForeColor, result.BackColor, Int32.MinValue);
                        await longPauseAsync();

                        if (licenseUpdated == true)
                        {
                            if (TokenCache.HasActToken() == false)
                            {
                                _view.IsEnabled = true;
                                _view.Quit();
                                distroUpdateService.Restart();
                                return;
                            }
                        }

                        setInfo(result.ValidationInfo);
                    }
                    else
                    {
                        // With a distribution update, the download mode chooses between
                        // downloading here and starting an external tool; any other mode throws
                        // NotImplementedException inside the task.
                        switch (distroUpdateService.DistroDownloadMode)
                        {
                            case DistroDownloadMode.ByCallingAssembly:
                                _view.SetPrompt(true, result.Message, result.ForeColor, result.BackColor, Int32.MinValue);
                                await shortPauseAsync();
                                _view.SetPrompt(true, "Pobieranie aktualizacji oprogramowania...", Color.Black, Color.White, Int32.MinValue);

                                // The progress callback builds the prompt from a prefix chosen by
                                // progress type plus the percent, and passes the percent to the
                                // view. For example, a Download report at 40 shows the download
                                // prefix followed by "40%". An unknown progress type throws.
                                var downloadResult = await _updater.GetDistributionManager().DownloadDistribution(
                                                                    (p) =>
                                                                    {
                                                                        var msg = String.Empty;
                                                                        switch (p.ProgressType)
                                                                        {
                                                                            case ProgressType.Download:
                                                                                msg = "Pobieranie aktualizacji ";
                                                                                break;

                                                                            case ProgressType.Extract:
                                                                                msg = "Wyodrębnianie aktualizacji ";
                                                                                break;

                                                                            case ProgressType.ExtractFromPreinstall:
                                                                                msg = "Wyodrębnianie aktualizacji (lokalne) ";
                                                                                break;

                                                                            default:
                                                                                throw new NotImplementedException(p.ProgressType.ToString());
                                                                        }

                                                                        msg = msg + p.Percent.ToString() + "%";
                                                                        _view.SetPrompt(true, msg, Color.Black, Color.White, p.Percent);
                                                                    });

                                // A failed download shows its message as final, pauses, then
                                // leaves the switch so the view is re-enabled.
                                if (downloadResult.Result == false)
                                {
                                    _view.SetPrompt(false, downloadResult.Message, downloadResult.ForeColor, downloadResult.BackColor, Int32.MinValue);
                                    await longPauseAsync();
                                }
                                else
                                {
                                    _view.SetPrompt(true, downloadResult.Message, downloadResult.ForeColor, downloadResult.BackColor, Int32.MinValue);
                                    await shortPauseAsync();

                                    // Only a DistroDownloaded result leads to installing or
                                    // restarting; any other successful download result just
                                    // re-enables the view.
                                    if (downloadResult.DownloadResult == DistroDownloadResultEnum.DistroDownloaded)
                                    {
                                        var exit = false;
                                        // If the app is not installed, the skip message is shown,
                                        // and only a license change triggers Restart and closing.
                                        // Without a license change, exit stays false and the view
                                        // is re-enabled with that message.
                                        if (appIsInstalled == false)
                                        {
                                            _view.SetPrompt(false,
                                                            "Aktualizacja aplikacji pominięta - aplikacja nie jest zainstalowna",
                                                            downloadResult.ForeColor, downloadResult.BackColor, Int32.MinValue);

                                            if (licenseUpdated == true)
                                            {
                                                distroUpdateService.Restart();
                                                exit = true;
                                            }
                                        }
                                        else
                                        {
                                            _view.SetPrompt(true, "Aktualizowanie oprogramowania...", downloadResult.ForeColor, downloadResult.BackColor, Int32.MinValue);
                                            // If the app is installed, the extract path is handed
                                            // to the update service, and the service's own message
                                            // and colors are shown before the view quits.
                                            await distroUpdateService.OnReadyToUpdateDistibution(downloadResult.ExtactPath);

                                            _view.SetPrompt(false, distroUpdateService.Message, distroUpdateService.ForeColor, distroUpdateService.BackColor, Int32.MinValue);
                                            exit = true;
                                        }

                                        if (exit == true)
                                        {
                                            _view.IsEnabled = true;
                                            _view.Quit();
                                            return;
                                        }
                                    }
                                }
                                break;

                            // In tool mode, the update message is shown and held for a long pause.
                            // For an app that is not installed, the skip message is shown and the
                            // handler returns, calling Restart and closing the view only if the
                            // license changed.
                            case DistroDownloadMode.ViaTool:
                                _view.SetPrompt(false, result.Message, result.ForeColor, result.BackColor, Int32.MinValue);
                                await longPauseAsync();

                                if (appIsInstalled == false)
                                {
                                    _view.SetPrompt(false, "Aktualizacja aplikacji pominięta - aplikacja nie jest zainstalowna", result.ForeColor, result.BackColor, Int32.MinValue);

                                    if (licenseUpdated == true)
                                    {
                                        distroUpdateService.Restart();
                                        _view.IsEnabled = true;
                                        _view.Quit();
                                    }
                                    return;
                                }

                                // If the tool cannot be started, an error prompt is shown and the
                                // switch is left, which re-enables the view. Otherwise the view
                                // closes and the update service is told to quit.
                                if (distroUpdateService.FireToolWithParameters() == false)
                                {
                                    _view.SetPrompt(false, "Nie można uruchomić narzędzia do aktualizacji oprogramowania", Color.White, Color.Red, Int32.MinValue);
                                    break;
                                }

                                _view.IsEnabled = true;
                                _view.Quit();
                                distroUpdateService.Quit();

                                return;

                            default:
                                throw new NotImplementedException(distroUpdateService.DistroDownloadMode.ToString());
                        }
                    }
                }

                // Reached by every path that does not return early: a failed update, refreshed
                // info, a failed or non-DistroDownloaded download, or a tool that would not start.
                _view.IsEnabled = true;
            });
        }

        /// <summary>
        /// If reset is not allowed, an error dialog is shown and the update service is told to
        /// quit. Otherwise a Yes answer is required before the license data are reset, and success
        /// leads to Restart.
        /// </summary>
        private void _view_RequestReset(object sender, EventArgs e)
        {
            if (_allowResetLicense == false)
            {
                Dialogs.ErrorMsg("Reset licencji", "Operacja nie jest dozwolona");

                QuavilorBaseLogicProvider.RuntimeInfo.DistroUpdateService.Quit();

                return;
            }

            var answer = Dialogs.YesNoMsg("Reset licencji", "Czy na pewno chcesz zresetować dane licencyjne?");
            if (answer != DialogQuestionResult.Yes)
                return;

            var result = false;
            // The reset runs on the thread pool while this handler blocks on tcs.Task.Wait. The
            // finally block always sets the result, so Wait returns even if ResetLicenseDataAsync
            // throws, and result is read only after that.
            var tcs = new TaskCompletionSource<bool>();

            Task.Factory.StartNew(async () =>
            {
                try
                {
                    result = await _updater.ResetLicenseDataAsync();
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    tcs.SetResult(result);
                }
            });

            tcs.Task.Wait();

            if (result == false)
            {
                Dialogs.ErrorMsg("Reset licencji", "Operacja nie powiodła się");
                return;
            }

            QuavilorBaseLogicProvider.RuntimeInfo.DistroUpdateService.Restart();
        }

        /// <summary>
        /// Closing quits the update service unless the stored validation result is Ok; with no
        /// stored result it always quits.
        /// </summary>
        void _view_RequestCancel(object sender, EventArgs e)
        {
            if (_validationInfo != null)
            {
                if (_validationInfo.ValidationResult != ValidationResultEnum.Ok)
                    QuavilorBaseLogicProvider.RuntimeInfo.DistroUpdateService.Quit();
            }
            else
                QuavilorBaseLogicProvider.RuntimeInfo.DistroUpdateService.Quit();

            _view.Cancel();
        }

        #endregion
    }
}
