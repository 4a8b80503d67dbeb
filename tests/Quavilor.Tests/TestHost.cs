/*
 * Test base for the library: a static constructor sets XDG_DATA_HOME to a per-process temp folder
 * once. Each test's constructor clears the root folder and token cache and registers in-memory
 * fakes for storage, dialogs, hardware key, zip and the update service. Tests then seed a licence
 * record through the registered store and poll with WaitFor for background work. The registrations
 * are process-wide statics, so parallel test runs are disabled to keep one test's fakes and files
 * from leaking into another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;
using Quavilor.ApiMgmt.Client;
using Quavilor.Shared.Apps;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.LicenseSystem.Views;
using Quavilor.Shared.Apps.Storage;
using Quavilor.Shared.Apps.Storage.DTO;
using Quavilor.Shared.Apps.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quavilor.Tests
{
    /// <summary>
    /// What a host application hands the library: storage, dialogs, hardware key, unzipper, update service.
    /// Each test starts with an empty root folder and registers a fresh host.
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets fresh fakes that it can
        /// inspect or preset after construction.
        /// </summary>
        protected readonly MemoryStorage Storage = new MemoryStorage();
        protected readonly TestDialogs Dialogs = new TestDialogs();
        protected readonly TestHardwareKey HardwareKey = new TestHardwareKey();
        protected readonly TestDistroUpdateService DistroService = new TestDistroUpdateService();

        static HostTest()
        {
            // Runs once per process, before any test constructor, so every test in the run shares
            // the same per-process temp folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "quavilor-tests-" + Environment.ProcessId));
        }

        protected HostTest(string appName = "QuavilorManagerTool")
        {
            // Removes files left by an earlier test, since the previous Dispose may not have run
            // if that test's constructor threw.
            if (Directory.Exists(PathProvider.RootPath))
                Directory.Delete(PathProvider.RootPath, true);

            TokenCache.Clear();
            QuavilorMgrHttpClient.QuavilorServiceSource = QuavilorMgrHttpClient.QuavilorServiceSourceEnum.Local;
            Quavilor.Shared.Apps.Dialogs.Register(Dialogs);
            Quavilor.Shared.Apps.HardwareKey.Register(HardwareKey);
            ZipSecure.Register(new TestZip());
            // The 5 is the same number StoreLicenseAsync writes as CurrentVersion and
            // LastRunVersion; storage is registered inside the callback handed to InitServices.
            QuavilorBaseLogicProvider.InitServices(AppAssembly(appName), 5, DistroService, AppPlatformEnum.Clickonce,
                () => { Store.Register(Storage); return true; });
        }

        public void Dispose()
        {
            if (Directory.Exists(PathProvider.RootPath))
                Directory.Delete(PathProvider.RootPath, true);
        }

        /// <summary>
        /// Keyed by app name, so asking twice for one name yields the same Assembly instance rather
        /// than a second dynamic assembly with that name.
        /// </summary>
        static readonly Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();

        /// <summary>An assembly of an application's name, as the host's own would be</summary>
        public static Assembly AppAssembly(string name)
        {
            if (!_assemblies.TryGetValue(name, out var assembly))
            {
                // Run-only access: the assembly exists just to carry a name and is never saved.
                assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Run);
                _assemblies[name] = assembly;
            }
            return assembly;
        }

        /// <summary>
        /// Stores a licence record for the running app, written as the activator writes it.
        /// Each record a test makes is one that the validator refuses or that the server must confirm.
        /// </summary>
        protected async Task StoreLicenseAsync(Action<ActivationInfo> change, ApplicationEnum app = ApplicationEnum.QuavilorManagerTool)
        {
            // Defaults: expiry 30 days ahead, last run one hour ago at version 5, and a hardware
            // key that differs from TestHardwareKey's default "this-machine".
            var activation = new ActivationInfo
            {
                AppId = Convert.ToByte(app),
                HardwareKey = "another-machine",
                CurrentVersion = 5,
                LicenseChildId = 7,
                ElapseTime = DateTime.Now.AddDays(30),
                LastRunInfo = new LastRunInfo { LastRunTime = DateTime.Now.AddHours(-1), LastRunVersion = 5 }
            };
            // Invoked after the defaults are set, so a test overrides only the fields it cares
            // about; null keeps all defaults.
            change?.Invoke(activation);
            var info = new LicenseInfo();
            info.Auth.CustomerNumber = "X000000123";
            info.Auth.LicenseNumber = "6f9619ff-8b86-d011-b42d-00cf4fc964ff";
            info.Auth.LicenseId = 11;
            info.ActivatedApps.Add(activation);
            var licenses = new Licenses();
            licenses.LicenseInfos.Add(info);

            var text = string.Empty;
            // The serializer fills text through the ref argument, replacing the empty start value.
            ObjectSerializers.WriteToString(ref text, licenses);
            // Goes through whatever storage Store has registered, which is MemoryStorage once the
            // constructor's callback has run.
            await Store.SetStoreValueAsync(StoreOptionEnum.InstalledApplications, text);
        }

        /// <summary>Waits for what a presenter started in the background</summary>
        protected static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            // The condition is checked before any sleep, so an already-true condition returns at
            // once; otherwise it polls every 20 ms until the wall-clock deadline passes, then
            // throws TimeoutException.
            while (!condition())
            {
                if (DateTime.Now > until) throw new TimeoutException();
                System.Threading.Thread.Sleep(20);
            }
        }
    }

    public class MemoryStorage : IStorage
    {
        public readonly Dictionary<int, string> Values = new Dictionary<int, string>();
        public string Error { get; set; } = string.Empty;

        public Task<DtoRefreshResult> RefreshOptionsAsync(int key = default)
        {
            // Returns only the entry whose key equals the argument: zero or one option, with the
            // default key 0 matching only an entry stored under 0.
            var results = Values.Where(i => i.Key == key).Select(i => new DtoStoreOption { IdOwner = i.Key, Value = i.Value }).ToList();
            return Task.FromResult(DtoRefreshResult.Succeded(results));
        }

        public Task<bool> UpsertOptionsAsync(List<DtoStoreOption> options)
        {
            // A later option with the same IdOwner overwrites an earlier one; the call always
            // reports success.
            foreach (var option in options) Values[option.IdOwner] = option.Value;
            return Task.FromResult(true);
        }
    }

    public class TestDialogs : IDialogs
    {
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Preset by a test before the code asks; every yes/no question gets this answer.
        /// </summary>
        public DialogQuestionResult Answer = DialogQuestionResult.Yes;
        public DialogViewResult ActivationAnswer = DialogViewResult.Cancel;
        public LicenseActivator? Activator;
        public LicenseValidatorResult? ValidationInfo;

        public void ErrorMsg(string prompt, string message) => Messages.Add("error: " + message);
        public void InfoMsg(string prompt, string message) => Messages.Add("info: " + message);
        public DialogQuestionResult YesNoMsg(string prompt, string message) { Messages.Add("ask: " + message); return Answer; }

        /// <summary>
        /// Keeps the activator so a test can drive it afterwards; the result is Cancel unless the
        /// test changes ActivationAnswer.
        /// </summary>
        public DialogViewResult ActivationDialog(LicenseActivator licenseActivator)
        {
            Activator = licenseActivator;
            return ActivationAnswer;
        }

        /// <summary>
        /// Captures the result for assertions and always returns Cancel, whatever the two flags
        /// say.
        /// </summary>
        public DialogViewResult ValidationInfoDialog(LicenseValidatorResult validationInfo, bool autocheckForUpdates, bool allowResetLicense)
        {
            ValidationInfo = validationInfo;
            return DialogViewResult.Cancel;
        }
    }

    public class TestHardwareKey : IHardwareKey
    {
        public string Key = "this-machine";
        public Task<string> GetHardwareKeyAsync() => Task.FromResult(Key);
        public HypervisorCheckResult HypervisorResult => new HypervisorCheckResult();
    }

    public class TestZip : IZipSecure
    {
        /// <summary>
        /// ZipFile.CreateFromDirectory throws if destFile already exists.
        /// </summary>
        public Task Pack(string sourceDirectory, string destFile)
        {
            ZipFile.CreateFromDirectory(sourceDirectory, destFile);
            return Task.CompletedTask;
        }

        public Task Unpack(string fullArchivePath) => Unpack(fullArchivePath, null, null);

        public Task Unpack(string fullArchivePath, string extractPath = null, Action<ZipProgressArg> onProgressChanged = null)
        {
            // With no extract path the archive is unpacked beside itself, overwriting existing
            // files; progress is reported once, as 100, only after extraction completes.
            ZipFile.ExtractToDirectory(fullArchivePath, extractPath ?? Path.GetDirectoryName(fullArchivePath)!, true);
            onProgressChanged?.Invoke(new ZipProgressArg { Percent = 100 });
            return Task.CompletedTask;
        }
    }

    public class TestDistroUpdateService : DistroUpdateService
    {
        /// <summary>
        /// Restart and Quit only bump these counters, so the test process keeps running and a test
        /// can assert how often each was requested.
        /// </summary>
        public int Restarts, Quits;
        public TestDistroUpdateService() : base(DistroDownloadMode.ByCallingAssembly) { }
        public override Task<bool> OnReadyToUpdateDistibution(string fullPathToDistribution) => Task.FromResult(true);
        public override void Restart() => Restarts++;
        public override void Quit() => Quits++;
        public override bool FireToolWithParameters() => false;
    }
}
