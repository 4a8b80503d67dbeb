/*
 * Drives the licence workflow of a host application through start-up, validation, the activation
 * and validation dialogs, licence state display and unpacking a distribution, all without a
 * licence manager answer. The tests rely on HostTest for the Storage values, the recorded Dialogs,
 * the DistroService counters and helpers such as StoreLicenseAsync and WaitFor. The dialog tests
 * use hand-made views whose helper methods raise the events a real form would. Those views record
 * each prompt so the last one can be checked. Files written here land under PathProvider.RootPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Quavilor.Shared.Apps;
using Quavilor.Shared.Apps.LicenseSystem;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Presenters;
using Quavilor.Shared.Apps.LicenseSystem.Views;
using Quavilor.Shared.Apps.LicenseSystem.Views.ViewServiceCredentials;
using Quavilor.Shared.Apps.LicenseSystem.Views.ViewValidationResult;
using Quavilor.Shared.Apps.Storage;
using Xunit;

namespace Quavilor.Tests
{
    /// <summary>Licence jobs as a host joins them, without the licence manager's answer</summary>
    public class LicenseTests : HostTest
    {
        [Fact]
        public async Task Start_without_a_licence_shows_the_activation_dialog_and_must_activate()
        {
            // The storage callback registers the test storage and returns true, so start-up gets
            // past storage; with no stored licence it returns no logic object and opens the
            // activation dialog instead.
            var logic = await QuavilorBaseLogicProvider.InitAsync(AppAssembly("QuavilorManagerTool"), 5, DistroService,
                AppPlatformEnum.Clickonce, () => { Store.Register(Storage); return true; });
            Assert.Null(logic);
            Assert.NotNull(Dialogs.Activator);

            // InitLicense(false) reports MustActivate for the same empty licence state.
            Assert.Equal(InitLicenseResultEnum.MustActivate, (await QuavilorBaseLogicProvider.InitLicense(false)).Result);

            // When the storage callback returns false, InitServices throws a plain Exception with
            // this exact message rather than returning.
            var ex = Assert.Throws<Exception>(() => QuavilorBaseLogicProvider.InitServices(AppAssembly("QuavilorManagerTool"), 5,
                DistroService, AppPlatformEnum.Clickonce, () => false));
            Assert.Equal("could not init storage", ex.Message);
        }

        [Fact]
        public async Task Validator_refuses_each_record_by_its_rule()
        {
            // Each check builds a new validator, so it sees only the record stored just before it.
            async Task<ValidationResultEnum> validate() => (await new LicenseValidator().ValidateAsync()).ValidationResult;

            // Nothing is stored yet, so the first rule hit is the missing activation.
            Assert.Equal(ValidationResultEnum.LicenseNotActivated, await validate());

            // A licence stored for another application, QuavilorAdminApp, counts as not installed
            // for this host.
            await StoreLicenseAsync(null, ApplicationEnum.QuavilorAdminApp);
            Assert.Equal(ValidationResultEnum.ApplicationNotInstalled, await validate());

            // A Suspension of 2 is SuspensionStatusEnum.Blocked and comes back as BlockedByApi.
            await StoreLicenseAsync(a => a.Suspension = 2);
            Assert.Equal(ValidationResultEnum.BlockedByApi, await validate());

            // A last run recorded a day in the future means the clock went back, which is reported
            // as SystemDateChanged.
            await StoreLicenseAsync(a => a.LastRunInfo.LastRunTime = DateTime.Now.AddDays(1));
            Assert.Equal(ValidationResultEnum.SystemDateChanged, await validate());

            // Left unchanged, the stored record passes the earlier rules and fails on the hardware
            // key.
            await StoreLicenseAsync(null);
            Assert.Equal(ValidationResultEnum.InvalidHardwareKey, await validate());

            // Setting the matching hardware key gets past that rule; an elapse time a day ago then
            // gives LicenseTimeElapsed and its own message.
            await StoreLicenseAsync(a => { a.HardwareKey = HardwareKey.Key; a.ElapseTime = DateTime.Now.AddDays(-1); });
            var elapsed = await new LicenseValidator().ValidateAsync();
            Assert.Equal(ValidationResultEnum.LicenseTimeElapsed, elapsed.ValidationResult);
            Assert.Equal("Upłynął czas licencji", elapsed.Message);

            // Key 1 holds the stored licence text that the validator reads.
            var stored = Storage.Values[1];
            // This swaps the character at index 20 for A or B, always a different one, so the
            // stored text no longer reads back.
            Storage.Values[1] = stored.Substring(0, 20) + (stored[20] == 'A' ? 'B' : 'A') + stored.Substring(21);
            var validator = new LicenseValidator();
            // An unreadable record is reported through Result false, IsError and this message, not
            // as a thrown exception.
            Assert.False((await validator.ValidateAsync()).Result);
            Assert.True(validator.IsError);
            Assert.Equal("Licencja została zablokowana (I)", validator.Error);
        }

        [Fact]
        public void Valid_licence_message_and_colours_follow_the_days_left()
        {
            // With twenty days left, the result uses the long message form and a green background.
            var many = new LicenseValidatorResult(true, ValidationResultEnum.Ok, 20);
            Assert.Equal("Licencja jest aktywna - pozostało dni: 20", many.Message);
            Assert.Equal(Color.Green, many.BackColor);

            // At 14 days the text switches to the countdown form with black foreground.
            var twoWeeks = new LicenseValidatorResult(true, ValidationResultEnum.Ok, 14);
            Assert.Equal("Licencja wygaśnie za 14 dni", twoWeeks.Message);
            Assert.Equal(Color.Black, twoWeeks.ForeColor);

            // At 7 days the foreground turns dark red.
            var week = new LicenseValidatorResult(true, ValidationResultEnum.Ok, 7);
            Assert.Equal(Color.DarkRed, week.ForeColor);

            // Zero days left gets its own message and a red background.
            var today = new LicenseValidatorResult(true, ValidationResultEnum.Ok, 0);
            Assert.Equal("Licencja wygasa dzisiaj", today.Message);
            Assert.Equal(Color.Red, today.BackColor);
        }

        /// <summary>
        /// Records every prompt and the OK button text; Act and Show raise the events the presenter
        /// reacts to.
        /// </summary>
        class CredentialsView : IViewServiceCredentials
        {
            public readonly List<string> Prompts = new List<string>();
            public string OkText = string.Empty;
            public bool IsEnabled { get; set; }
            public string CustomerNumber { get; set; } = string.Empty;
            public string LicenseNumber { get; set; } = string.Empty;
            public void SetPrompt(bool isWorking, string text) => Prompts.Add(text);
            public void SetPrompt(bool isWorking, string text, Color foreColor, Color backColor) => Prompts.Add(text);
            public void SetOkButtonText(string text) => OkText = text;
            public void ActionOk() { }
            public void Cancel() { }
            public DialogViewResult ShowViewDialog(string caption) => DialogViewResult.Cancel;
            public void Dispose() { }
            public event EventHandler<EventArgs>? RequestAction;
            public event EventHandler<EventArgs>? RequestCancel;
            public event EventHandler<EventArgs>? OnViewShown;
            public void Act() => RequestAction?.Invoke(this, EventArgs.Empty);
            public void Show() => OnViewShown?.Invoke(this, EventArgs.Empty);
        }

        [Fact]
        public void Activation_dialog_checks_the_numbers_and_activates_from_the_automation_file()
        {
            // Customer number 12 fails the X-and-nine-digits rule while the licence number is a
            // valid GUID, so only the customer check fires.
            var view = new CredentialsView { CustomerNumber = "12", LicenseNumber = "6f9619ff-8b86-d011-b42d-00cf4fc964ff" };
            // The presenter stays reachable through the handlers it attaches to the view's events,
            // so no variable keeps it.
            new PresenterServiceCredentials(view, new LicenseActivator());

            // The numbers are rejected locally, so the last prompt is the customer message and the
            // view stays enabled for another try.
            view.Act();
            Assert.Equal("Niepoprawny numer klienta", view.Prompts[^1]);
            Assert.True(view.IsEnabled);

            // Now a valid customer number is paired with a malformed licence number.
            view.CustomerNumber = "X000000123";
            view.LicenseNumber = "12";
            view.Act();
            Assert.Equal("Niepoprawny numer licencji", view.Prompts[^1]);
            Assert.True(view.IsEnabled);

            // With automation data saved, showing the view fills the numbers from that data and
            // starts activation without Act.
            LicenseAutomationHelper.SetAutomationData(new LicenseAutomationData
            {
                CustomerNumber = "X000000124", LicenseNumber = "6f9619ff-8b86-d011-b42d-00cf4fc964fe", RestartPath = "", Param = "auto"
            });
            view.Show();
            Assert.Equal("X000000124", view.CustomerNumber);
            // Activation runs in the background, and the view is enabled again when the refusal
            // arrives.
            WaitFor(() => view.IsEnabled);
            // The server's refusal number 1 appears in the last prompt, and the OK button gets a
            // new label.
            Assert.Equal("Odmowa dostępu (1)", view.Prompts[^1]);
            Assert.Equal("Ponów próbę", view.OkText);
        }

        /// <summary>
        /// Counts quits and records prompts; Action, Reset and CancelRequest raise the matching
        /// request events.
        /// </summary>
        class ValidationView : IViewValidationResult
        {
            public readonly List<string> Prompts = new List<string>();
            public int Quits;
            public bool IsEnabled { get; set; }
            public bool AllowResetLicense { get; set; }
            public void SetPrompt(bool isWorking, string text, Color foreColor, Color backColor, int progress = int.MinValue) => Prompts.Add(text);
            public void SetOkButtonText(string text) { }
            public void SetCancelButtonText(string text) { }
            public void SetLicenseInfo(string customerName, string customerNumber, string licenseNumber, string parentName, string parentNumber) { }
            public void ActionOk() { }
            public void Cancel() { }
            public void Quit() => Quits++;
            public DialogViewResult ShowViewDialog(string caption) => DialogViewResult.Cancel;
            public void Dispose() { }
            public event EventHandler<EventArgs>? ViewShown;
            public event EventHandler<EventArgs>? RequestAction;
            public event EventHandler<EventArgs>? RequestReset;
            public event EventHandler<EventArgs>? RequestCancel;
            public void Action() => RequestAction?.Invoke(this, EventArgs.Empty);
            public void Reset() => RequestReset?.Invoke(this, EventArgs.Empty);
            public void CancelRequest() => RequestCancel?.Invoke(this, EventArgs.Empty);
        }

        [Fact]
        public async Task Validation_dialog_resets_cancels_and_checks_for_updates()
        {
            // Stores a record that fails on the hardware key, which gives the presenters a
            // not-valid result.
            await StoreLicenseAsync(null);
            var notValid = await new LicenseValidator().ValidateAsync();

            var view = new ValidationView();
            // Only the last argument differs from the second presenter below; with true the reset
            // goes ahead, and with false it is refused.
            new PresenterValidationInfo(view, notValid, false, true);
            // Reset asks for confirmation first, then clears installed applications to an empty
            // string and restarts once.
            view.Reset();
            Assert.Equal("ask: Czy na pewno chcesz zresetować dane licencyjne?", Dialogs.Messages[^1]);
            Assert.Equal(string.Empty, await Store.GetStoreValueAsync(StoreOptionEnum.InstalledApplications));
            Assert.Equal(1, DistroService.Restarts);

            var refused = new ValidationView();
            new PresenterValidationInfo(refused, notValid, false, false);
            // Without permission the reset shows an error and quits instead.
            refused.Reset();
            Assert.Equal("error: Operacja nie jest dozwolona", Dialogs.Messages[^1]);
            Assert.Equal(1, DistroService.Quits);

            // Cancel also quits, which brings the count to two.
            refused.CancelRequest();
            Assert.Equal(2, DistroService.Quits);

            // Action disables the view while validation runs, then enables it again with the
            // not-activated prompt.
            refused.Action();
            Assert.False(refused.IsEnabled);
            WaitFor(() => refused.IsEnabled);
            Assert.Equal("Licencja nie została aktywowana", refused.Prompts[^1]);
        }

        [Fact]
        public void Licence_state_without_a_licence_shows_the_validation_info_and_must_terminate()
        {
            var shown = false;

            // Without a stored licence, showing the state calls the callback and tells the caller
            // to terminate.
            var result = new QuavilorBaseLogic().ShowLicenseState(() => shown = true);

            Assert.Equal(LicenseDialogResult.MustTerminate, result);
            Assert.True(shown);
            // Dialogs keeps the validation info it was given, which is read back here.
            Assert.Equal(ValidationResultEnum.LicenseNotActivated, Dialogs.ValidationInfo!.ValidationResult);
        }

        [Fact]
        public async Task Distribution_is_unpacked_from_the_preinstall_zip()
        {
            // Before a licence is stored, the download stops at LicenseNotActivated.
            var manager = new LicenseUpdater().GetDistributionManager();
            Assert.Equal(DistroDownloadResultEnum.LicenseNotActivated, (await manager.DownloadDistribution(null)).DownloadResult);

            await StoreLicenseAsync(null);
            // Zips a folder holding app.txt into the preinstall zip path for QuavilorManagerTool,
            // which is RootPath/10.preinstall.zip.
            var source = Directory.CreateDirectory(Path.Combine(PathProvider.RootPath, "distro"));
            File.WriteAllText(Path.Combine(source.FullName, "app.txt"), "v6");
            ZipFile.CreateFromDirectory(source.FullName, PathProvider.GetDistroPreinstallZipPath(ApplicationEnum.QuavilorManagerTool));
            var progress = new List<ProgressType>();

            // With the preinstall zip present, the download unpacks it into Updates/10 and reports
            // exactly one progress step, ExtractFromPreinstall.
            var result = await new LicenseUpdater().GetDistributionManager().DownloadDistribution(p => progress.Add(p.ProgressType));

            var installPath = PathProvider.GetDistroInstallPath(ApplicationEnum.QuavilorManagerTool);
            Assert.Equal(DistroDownloadResultEnum.DistroDownloaded, result.DownloadResult);
            Assert.Equal(installPath, result.ExtactPath);
            Assert.Equal("v6", File.ReadAllText(Path.Combine(installPath, "app.txt")));
            Assert.Equal(new[] { ProgressType.ExtractFromPreinstall }, progress);
        }
    }
}
