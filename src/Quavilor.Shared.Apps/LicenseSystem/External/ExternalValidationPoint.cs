/*
 * Takes each validation request, in list order, through a license activation check (activating
 * when needed), a second activation check, a license update, a distribution version check and an
 * optional download. Every status change goes to IExternalValidationClient.SetPrompt. The first
 * failing step or exception ends the run with false, and the message is left in Error and in the
 * log. A run in which every request passes clears the token cache and sets Result. SetVersionInfo
 * is a separate pass that is not called by PerformLogic.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quavilor.Shared.Apps.LicenseSystem.External
{
    public class ExternalValidationPoint
    {
        /// <summary>
        /// Owned list that is also handed to ExternalValidationResult on success, so
        /// Result.Requests is this same instance.
        /// </summary>
        private readonly List<ExternalValidationRequest> _requests;
        private readonly IExternalValidationClient _client;
        internal ExternalValidationPoint(
            List<ExternalValidationRequest> requests,
            IExternalValidationClient client
            )
        {
            _requests = requests;
            _client = client;
        }
        /// <summary>
        /// Called once before each return of PerformLogic, holding the last prompt for one second.
        /// </summary>
        private async Task shortPauseAsync()
        {
            await Task.Delay(1000);
        }
        /// <summary>
        /// Shows a 1-based position against the list size; the second of three requests gives
        /// "2/3".
        /// </summary>
        private string requestText(int requestIndex)
        {
            return $"{requestIndex}/{_requests.Count}";
        }
        /// <summary>
        /// Builds a fresh LicenseValidator for each request and passes null to it; the requests are
        /// awaited one after another.
        /// </summary>
        public async Task SetVersionInfo()
        {
            foreach (var request in _requests)
            {
                var validator = new Logic.LicenseValidator(request);
                await validator.SetVersionInfo(null);
            }               
        }
        /// <summary>
        /// Error holds only the latest message, so after two calls only the second remains. Each
        /// message still goes to Tools.Log.Perserve unless perserve is false.
        /// </summary>
        private void AppendError(string error, bool perserve = true)
        {
            Error = error;
            if (perserve)
                Tools.Log.Perserve(error);
        }
        /// <summary>
        /// Performs whole logic.
        /// </summary>
        /// <returns>
        /// True when all requests were validated successfully
        /// </returns>
        public async Task<bool> PerformLogic(Func<bool> onNewerVersionInstalled)
        {
            // Both values are reset at the start of every run; Result stays null unless the run
            // reaches the end.
            Error = string.Empty;
            Result = null;
            // Counts from 1 and is raised only after a request finishes. In the catch blocks it
            // therefore still names the request that failed.
            int requestIndex = 1;
            // Set before each step so the catch blocks can report where an exception happened; the
            // download callback also overwrites it with progress text.
            var stepText = string.Empty;
            try
            {
                // Starts each run with an empty token cache, which HasActToken reads further down.
                Logic.TokenCache.Clear();
                foreach (var request in _requests)
                {
                    _client.SetPrompt(true, $"Walidacja {requestText(requestIndex)}", System.Drawing.Color.Black, System.Drawing.Color.White);
                    // Read again for every request, but used only when activation is needed.
                    string parentNumber = QuavilorBaseLogicProvider.RuntimeInfo.ParentNumber
                            , customerNumber = QuavilorBaseLogicProvider.RuntimeInfo.CustomerNumber
                            , licenseNumber = QuavilorBaseLogicProvider.RuntimeInfo.LicenseNumber;

                    stepText = "sprawdzanie czy licencja jest aktywna (1)";
                    var activator = new Logic.LicenseActivator(request);
                    if (!await activator.IsLicenseActivatedAsync())
                    {
                        stepText = "próba aktywacji licencji...";
                        var activatorResult = await activator.ActivateAsync(parentNumber, customerNumber, licenseNumber);
                        // activator.Error is stored first and the summary second, so Error ends
                        // holding the summary while both go to the log.
                        if (!activatorResult.Result)
                        {
                            AppendError(activator.Error);
                            AppendError($"Licencja nie może zostać aktytowana: {activatorResult.Message}");
                            _client.SetPrompt(false, activatorResult.Message, activatorResult.ForeColor, activatorResult.BackColor);
                            await shortPauseAsync();
                            return false;
                        }
                        _client.SetPrompt(true, activatorResult.Message, activatorResult.ForeColor, activatorResult.BackColor);
                    }

                    stepText = "sprawdzanie czy licencja jest aktywna (2)";
                    // Runs whether or not activation was attempted. It catches a license that is
                    // still inactive even after a reported successful activation.
                    if (!await activator.IsLicenseActivatedAsync())
                    {
                        AppendError("Licencja nie jest aktywna");
                        _client.SetPrompt(false, "Licencja nie jest aktywna", System.Drawing.Color.White, System.Drawing.Color.Red);
                        await shortPauseAsync();
                        return false;
                    }

                    stepText = "aktualizacja licencji";
                    var lu = new Logic.LicenseUpdater(request);
                    var luResult = await lu.UpdateLicenseAsync();
                    if (!luResult.Result)
                    {
                        AppendError(lu.Error);
                        AppendError($"Licencja nie może zostać zaktualizowana: {luResult.Message}");
                        _client.SetPrompt(false, luResult.Message, luResult.ForeColor, luResult.BackColor);
                        await shortPauseAsync();
                        return false;
                    }
                    _client.SetPrompt(true, luResult.Message, luResult.ForeColor, luResult.BackColor);

                    // The distribution manager comes from the updater, so the version check and
                    // download depend on the update having succeeded.
                    var dm = lu.GetDistributionManager();

                    stepText = "sprawdzanie wersji dystrybucji";
                    // CheckDistroResult, read below, is used only after this check reports
                    // success.
                    var dmResult = await dm.CheckDistroVersionAsync();
                    if (!dmResult.Result)
                    {
                        AppendError(dm.Error);
                        AppendError($"Nie można sprawdzić wersji dystrybucji: {dmResult.Message}");
                        _client.SetPrompt(false, dmResult.Message, dmResult.ForeColor, dmResult.BackColor); 
                        await shortPauseAsync();
                        return false;
                    }

                    stepText = "sprawdzanie numerów wersji";
                    var skipDownload = false;
                    // Versions are compared only when the cache has no act token. If the request's
                    // Version exceeds InitialVersion, the callback decides: false skips the
                    // download for this request, true continues. A request still at its
                    // constructed Version of 0 against an InitialVersion of 0 is not greater, so
                    // it downloads without asking. A null callback throws only when reached, and
                    // the general catch turns that into false.
                    if (!Logic.TokenCache.HasActToken())
                    {
                        if (request.Version > dm.CheckDistroResult.InitialVersion)
                        {
                            if (!onNewerVersionInstalled.Invoke())
                            {
                                skipDownload = true;
                                _client.SetPrompt(true, $"Pominięto pobieranie starszej wersji, niż obecnie zainstalowana", dmResult.ForeColor, dmResult.BackColor);
                                await shortPauseAsync();
                            }
                        }                        
                    }

                    if (!skipDownload)
                    {
                        stepText = $"pobieranie dystrybucji";
                        // Turns each progress report into a prefix plus position and percent; a
                        // Download report at 40% for request 1 of 2 reads "Pobieranie 1/2 40%".
                        // The text also goes into stepText, and the percent goes to the client's
                        // progress bar. A ProgressType not listed throws NotImplementedException.
                        var dmpResult = await dm.DownloadDistribution((p) =>
                        {
                            var progressText = string.Empty;
                            switch (p.ProgressType)
                            {
                                case Logic.ProgressType.Download:
                                    progressText = "Pobieranie ";
                                    break;
                                case Logic.ProgressType.Extract:
                                    progressText = "Wyodrębnianie ";
                                    break;
                                case Logic.ProgressType.ExtractFromPreinstall:
                                    progressText = "Wyodrębnianie (lokalne) ";
                                    break;
                                default:
                                    throw new NotImplementedException(p.ProgressType.ToString());
                            }
                            progressText += $"{requestText(requestIndex)} ";
                            progressText += $"{p.Percent}%";
                            stepText = progressText;
                            _client.SetPrompt(true, progressText, System.Drawing.Color.Black, System.Drawing.Color.White, p.Percent);
                        });
                        // A skipped download never reaches this check, so that request still
                        // counts as validated.
                        if (!dmpResult.Result)
                        {
                            AppendError(dm.Error);
                            AppendError($"Nie można pobrać/wyodrębnić dystrybucji: {dmpResult.Message}");
                            _client.SetPrompt(false, dmpResult.Message, dmpResult.ForeColor, dmpResult.BackColor);
                            await shortPauseAsync();
                            return false;
                        }
                        _client.SetPrompt(true, dmpResult.Message, dmpResult.ForeColor, dmpResult.BackColor);
                    }

                    // Reached only when every step for this request passed or the download was
                    // skipped.
                    requestIndex++;
                }
            }
            catch (ApiMgmt.Client.ApiException apiex)
            {
                var status = apiex.StatusCode;
                var response = apiex.Response;
                var message = apiex.Message;
                var error = $"Wyjątek walidacji (api): {requestText(requestIndex)} w [{stepText}]{Environment.NewLine}" +
                    $"Status: {status}{Environment.NewLine}" +
                    $"Odp: {response}{Environment.NewLine}" +
                    $"Msg: {message}";

                AppendError(error);
                Tools.Log.Perserve(apiex);
                if (apiex.InnerException != null)
                {
                    // When there is an inner exception, Error ends holding this label; the
                    // detailed text stays in the log and in the prompt.
                    AppendError("Inner exception:");
                    Tools.Log.Perserve(apiex.InnerException);
                }

                _client.SetPrompt(false, error, System.Drawing.Color.White, System.Drawing.Color.Red);
                await shortPauseAsync();
                return false;
            }
            catch (Exception ex)
            {
                var error = $"Wyjątek walidacji: {requestText(requestIndex)} w [{stepText}]";
                AppendError(error);
                Tools.Log.Perserve(ex);
                _client.SetPrompt(false, error, System.Drawing.Color.White, System.Drawing.Color.Red);
                await shortPauseAsync();
                return false;
            }
            // Only reached after every request passes, including an empty list, which gives true
            // with an empty Result.
            Logic.TokenCache.Clear();
            _client.SetPrompt(false, $"Walidacja zakończona pomyślnie", System.Drawing.Color.White, System.Drawing.Color.Green);
            await shortPauseAsync();
            Result = new ExternalValidationResult(_requests);
            return true;
        }
        public ExternalValidationResult Result { get; private set; }
        public string Error { get; private set; }
    }
}
