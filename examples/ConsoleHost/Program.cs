// Example: a console host that starts the Quavilor licensing, doing a host's part and no more.
using System.Drawing;
using System.IO.Compression;
using System.Reflection;
using Quavilor.ApiMgmt.Client;
using Quavilor.Shared.Apps;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Presenters;
using Quavilor.Shared.Apps.LicenseSystem.Views;
using Quavilor.Shared.Apps.LicenseSystem.Views.ViewServiceCredentials;
using Quavilor.Shared.Apps.LicenseSystem.Views.ViewValidationResult;
using Quavilor.Shared.Apps.Storage;
using Quavilor.Shared.Apps.Storage.DTO;

QuavilorMgrHttpClient.QuavilorServiceSource = QuavilorMgrHttpClient.QuavilorServiceSourceEnum.Local;
Dialogs.Register(new ConsoleDialogs());
HardwareKey.Register(new MachineHardwareKey());
ZipSecure.Register(new ZipFolder());

// The callback registers a fresh MemoryStorage each time it runs and returns true, so stored
// options live only as long as this process.
var logic = await QuavilorBaseLogicProvider.InitAsync(Assembly.GetExecutingAssembly(), 1, new ConsoleDistroUpdateService(),
    AppPlatformEnum.Clickonce, () => { Store.Register(new MemoryStorage()); return true; });

// A null logic object is the only case reported as an inactive licence, and the program ends
// either way.
Console.WriteLine(logic == null ? "Licencja nie jest aktywna - koniec pracy" : "Licencja jest aktywna");

class MemoryStorage : IStorage
{
    /// <summary>
    /// Keyed by IdOwner, so each owner holds at most one value.
    /// </summary>
    readonly Dictionary<int, string> _values = new Dictionary<int, string>();
    /// <summary>
    /// Always empty, since neither storage method reports a failure.
    /// </summary>
    public string Error => string.Empty;

    public Task<DtoRefreshResult> RefreshOptionsAsync(int key = default)
    {
        // Returns at most one option, the one for the given key. An unknown key, such as the
        // default 0 before any upsert, still succeeds with an empty list.
        var results = _values.Where(i => i.Key == key).Select(i => new DtoStoreOption { IdOwner = i.Key, Value = i.Value }).ToList();
        return Task.FromResult(DtoRefreshResult.Succeded(results));
    }

    public Task<bool> UpsertOptionsAsync(List<DtoStoreOption> options)
    {
        // Overwrites existing entries, so if the list holds two options for the same IdOwner, the
        // later one wins.
        foreach (var option in options) _values[option.IdOwner] = option.Value;
        return Task.FromResult(true);
    }
}

class ConsoleDialogs : IDialogs
{
    public void ErrorMsg(string prompt, string message) => Console.WriteLine($"[{prompt}] Błąd: {message}");
    public void InfoMsg(string prompt, string message) => Console.WriteLine($"[{prompt}] {message}");

    public DialogQuestionResult YesNoMsg(string prompt, string message)
    {
        Console.Write($"[{prompt}] {message} (t/n): ");
        // Case-insensitive after trimming, so " T " and "y" both mean Yes. Any other text, or null
        // at end of input, means No.
        return Console.ReadLine()?.Trim().ToLowerInvariant() is "t" or "y" ? DialogQuestionResult.Yes : DialogQuestionResult.No;
    }

    public DialogViewResult ActivationDialog(LicenseActivator licenseActivator)
    {
        // Dispose on the view does nothing, so the using only marks the view's lifetime.
        using var view = new ConsoleCredentialsView();
        new PresenterServiceCredentials(view, licenseActivator);
        return view.ShowViewDialog("Aktywacja licencji");
    }

    public DialogViewResult ValidationInfoDialog(LicenseValidatorResult validationInfo, bool autocheckForUpdates, bool allowResetLicense)
    {
        using var view = new ConsoleValidationView();
        new PresenterValidationInfo(view, validationInfo, autocheckForUpdates, allowResetLicense);
        return view.ShowViewDialog("Stan licencji");
    }
}

/// <summary>What both console views share: the prompt, the wait for the presenter and the closing result</summary>
abstract class ConsoleView : IDialogView
{
    /// <summary>
    /// Stays null while the dialog is open. Once it holds a value, the ShowViewDialog loop returns
    /// that value the next time it checks.
    /// </summary>
    protected DialogViewResult? Result;
    public bool IsEnabled { get; set; }

    public void SetPrompt(bool isWorking, string text) => Console.WriteLine(text);
    public void SetPrompt(bool isWorking, string text, Color foreColor, Color backColor) => Console.WriteLine(text);
    public void SetOkButtonText(string text) => Console.WriteLine($"(przycisk OK: {text})");
    public void ActionOk() => Result = DialogViewResult.Ok;
    public void Cancel() => Result = DialogViewResult.Cancel;

    /// <summary>
    /// Polls every 50 ms and returns as soon as the view is enabled or a result exists. While
    /// IsEnabled is false and no result is set, input prompts are held back.
    /// </summary>
    protected void WaitForPresenter()
    {
        while (!IsEnabled && Result == null) Thread.Sleep(50);
    }

    public abstract DialogViewResult ShowViewDialog(string caption);
    public void Dispose() { }
}

class ConsoleCredentialsView : ConsoleView, IViewServiceCredentials
{
    public string CustomerNumber { get; set; } = string.Empty;
    public string LicenseNumber { get; set; } = string.Empty;
    public event EventHandler<EventArgs>? RequestAction;
    public event EventHandler<EventArgs>? RequestCancel;
    public event EventHandler<EventArgs>? OnViewShown;

    public override DialogViewResult ShowViewDialog(string caption)
    {
        Console.WriteLine($"== {caption} ==");
        OnViewShown?.Invoke(this, EventArgs.Empty);
        while (true)
        {
            WaitForPresenter();
            // A handler that called ActionOk or Cancel during the previous request ends the dialog
            // here, before any new prompt appears.
            if (Result != null) return Result.Value;

            Console.Write("Numer klienta: ");
            var customer = Console.ReadLine();
            Console.Write("Numer licencji: ");
            var license = Console.ReadLine();
            // ReadLine gives null only at end of input. In that case the view raises the cancel
            // request instead of retrying.
            if (customer == null || license == null)
            {
                Console.WriteLine();
                RequestCancel?.Invoke(this, EventArgs.Empty);
                // Prefers any result a cancel handler just set, and otherwise falls back to
                // Cancel.
                return Result ?? DialogViewResult.Cancel;
            }
            CustomerNumber = customer.Trim();
            LicenseNumber = license.Trim();
            // After the request the loop waits for the presenter again, so wrong numbers lead to a
            // fresh prompt.
            RequestAction?.Invoke(this, EventArgs.Empty);
        }
    }
}

class ConsoleValidationView : ConsoleView, IViewValidationResult
{
    public bool AllowResetLicense { get; set; }
    public event EventHandler<EventArgs>? ViewShown;
    public event EventHandler<EventArgs>? RequestAction;
    public event EventHandler<EventArgs>? RequestReset;
    public event EventHandler<EventArgs>? RequestCancel;

    /// <summary>
    /// Accepts a progress value but only prints the text.
    /// </summary>
    public void SetPrompt(bool isWorking, string text, Color foreColor, Color backColor, int progress = int.MinValue) => Console.WriteLine(text);
    public void SetCancelButtonText(string text) => Console.WriteLine($"(przycisk Anuluj: {text})");
    public void SetLicenseInfo(string customerName, string customerNumber, string licenseNumber, string parentName, string parentNumber)
        => Console.WriteLine($"Klient: {customerName} {customerNumber}, licencja: {licenseNumber}");
    /// <summary>
    /// Closes the dialog with the same result as Cancel.
    /// </summary>
    public void Quit() => Result = DialogViewResult.Cancel;

    public override DialogViewResult ShowViewDialog(string caption)
    {
        Console.WriteLine($"== {caption} ==");
        ViewShown?.Invoke(this, EventArgs.Empty);
        while (true)
        {
            WaitForPresenter();
            if (Result != null) return Result.Value;

            Console.Write(AllowResetLicense ? "[a] aktualizacja, [r] reset licencji, [Enter] zamknij: " : "[a] aktualizacja, [Enter] zamknij: ");
            // Matching is case-sensitive, so "A" falls to the default branch. Empty input and end
            // of input also close the dialog.
            switch (Console.ReadLine()?.Trim())
            {
                case "a": RequestAction?.Invoke(this, EventArgs.Empty); break;
                case "r": RequestReset?.Invoke(this, EventArgs.Empty); break;
                default: RequestCancel?.Invoke(this, EventArgs.Empty); return Result ?? DialogViewResult.Cancel;
            }
        }
    }
}

class MachineHardwareKey : IHardwareKey
{
    /// <summary>
    /// The machine name serves as the hardware key, so machines with the same name give the same
    /// key.
    /// </summary>
    public Task<string> GetHardwareKeyAsync() => Task.FromResult(Environment.MachineName);
    /// <summary>
    /// Returns a newly constructed default result on every read.
    /// </summary>
    public HypervisorCheckResult HypervisorResult => new HypervisorCheckResult();
}

class ZipFolder : IZipSecure
{
    public Task Pack(string sourceDirectory, string destFile)
    {
        // ZipFile.CreateFromDirectory throws if destFile already exists.
        ZipFile.CreateFromDirectory(sourceDirectory, destFile);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Passing a null path makes the other overload extract beside the archive, for example from
    /// "C:\\a\\b.zip" into "C:\\a".
    /// </summary>
    public Task Unpack(string fullArchivePath) => Unpack(fullArchivePath, null, null);

    public Task Unpack(string fullArchivePath, string? extractPath = null, Action<ZipProgressArg>? onProgressChanged = null)
    {
        // The final true overwrites files that already exist in the target folder.
        ZipFile.ExtractToDirectory(fullArchivePath, extractPath ?? Path.GetDirectoryName(fullArchivePath)!, true);
        // Extraction is synchronous, so progress is reported once, at 100, after it finishes.
        onProgressChanged?.Invoke(new ZipProgressArg { Percent = 100 });
        return Task.CompletedTask;
    }
}

class ConsoleDistroUpdateService : DistroUpdateService
{
    public ConsoleDistroUpdateService() : base(DistroDownloadMode.ByCallingAssembly) { }

    /// <summary>
    /// Only prints the path and reports true. The distribution itself is not touched here.
    /// </summary>
    public override Task<bool> OnReadyToUpdateDistibution(string fullPathToDistribution)
    {
        Console.WriteLine($"Aktualizacja gotowa w {fullPathToDistribution}");
        return Task.FromResult(true);
    }

    public override void Restart() => Console.WriteLine("Prośba o ponowne uruchomienie aplikacji");
    public override void Quit() => Console.WriteLine("Prośba o zamknięcie aplikacji");
    public override bool FireToolWithParameters()
    {
        Console.WriteLine("Prośba o uruchomienie narzędzia aktualizacji");
        // Prints the request and returns false without starting anything.
        return false;
    }
}
