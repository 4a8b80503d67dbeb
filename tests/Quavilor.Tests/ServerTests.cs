/*
 * Runs every job that calls the licence manager against a server that answers each request with
 * HTTP 400 and refusal number 1. The tests check how each caller turns that refusal into a result,
 * a message, an error property or an exception. They also check that malformed numbers and an
 * unreadable token file are rejected before any request. The shared customer and licence numbers
 * are valid in form, so only the server refuses them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.ViewModels;
using Quavilor.Shared.Apps;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Xunit;

namespace Quavilor.Tests
{
    /// <summary>
    /// Jobs that call the licence manager: run against the stand-in (stubs/run-with-standin.sh), which refuses with 1.
    /// </summary>
    public class ServerTests : HostTest
    {
        /// <summary>
        /// X followed by nine digits passes IsValidCustomerNumber.
        /// </summary>
        const string Customer = "X000000123";
        const string License = "6f9619ff-8b86-d011-b42d-00cf4fc964ff";

        [Fact]
        public async Task Activation_is_refused_by_the_server_and_malformed_numbers_never_reach_it()
        {
            // The refusal comes back as DeniedByApi with number 1 in the message, and Storage
            // stays empty, so nothing is saved on denial.
            var refused = await new LicenseActivator(isLocal: true).ActivateAsync(string.Empty, Customer, License);
            Assert.False(refused.Result);
            Assert.Equal(ActivationResultEnum.DeniedByApi, refused.ActivationResult);
            Assert.Equal("Odmowa dostępu (1)", refused.Message);
            Assert.Empty(Storage.Values);

            // A three-digit customer number fails the form check, and no request is made.
            var badCustomer = await new LicenseActivator().ActivateAsync(string.Empty, "123", License);
            Assert.Equal(ActivationResultEnum.InvalidLicenseData, badCustomer.ActivationResult);
            Assert.Equal("Niepoprawny numer klienta", badCustomer.Message);

            // A truncated GUID fails the licence number check.
            var badLicense = await new LicenseActivator().ActivateAsync(string.Empty, Customer, "6f9619ff");
            Assert.Equal("Niepoprawny numer licencji", badLicense.Message);
        }

        [Fact]
        public async Task An_unreadable_activation_token_file_is_reported_without_the_server()
        {
            // Text that is not a token, written to RootPath/10.act, stops activation with
            // TokenInvalid.
            File.WriteAllText(PathProvider.GetActTokenPath(ApplicationEnum.QuavilorManagerTool), "not a token");

            var result = await new LicenseActivator().ActivateAsync(string.Empty, Customer, License);

            Assert.Equal(ActivationResultEnum.TokenInvalid, result.ActivationResult);
            Assert.Equal("Błąd odczytu pliku licencyjnego", result.Message);
        }

        [Fact]
        public async Task Licence_update_refused_by_the_server_comes_back_as_a_result()
        {
            // An update needs a stored licence; the refusal then comes back as DeniedByApi rather
            // than as an exception.
            await StoreLicenseAsync(null);
            var updater = new LicenseUpdater();

            var result = await updater.UpdateLicenseAsync();

            Assert.False(result.Result);
            Assert.Equal(LicenseUpdateResultEnum.DeniedByApi, result.UpdateResult);
            Assert.Equal("Odmowa dostępu (1)", result.Message);
        }

        [Fact]
        public async Task Distribution_calls_surface_the_server_refusal()
        {
            await StoreLicenseAsync(null);
            var manager = new LicenseUpdater().GetDistributionManager();

            // The version check lets the HTTP error escape, and its message carries the status
            // code.
            var check = await Assert.ThrowsAnyAsync<System.Exception>(() => manager.CheckDistroVersionAsync());
            Assert.Contains("Status: 400", check.Message);

            // SetUpdatedVersion catches the error instead: it returns Error with the message and
            // sets manager.Error.
            var setVersion = await manager.SetUpdatedVersion(6);
            Assert.Equal(DistroDownloadResultEnum.Error, setVersion.DownloadResult);
            Assert.Contains("Status: 400", setVersion.ExceptionMessage);
            Assert.Equal("Nie można zaktualizować wersji", manager.Error);

            // The download also returns Error, and the failed step is named in manager.Error.
            var download = await manager.DownloadDistribution(null);
            Assert.Equal(DistroDownloadResultEnum.Error, download.DownloadResult);
            Assert.Equal("Nie można przetworzyć dystrybucji: pobieranie dystrybucji", manager.Error);
        }

        /// <summary>
        /// Records the prompts that the validation point sends.
        /// </summary>
        class PromptClient : IExternalValidationClient
        {
            public readonly List<string> Prompts = new List<string>();
            public void SetPrompt(bool isWorking, string text, Color foreColor, Color backColor, int progress = int.MinValue) => Prompts.Add(text);
        }

        [Fact]
        public async Task External_validation_ends_with_the_activation_refusal()
        {
            await StoreLicenseAsync(null);
            await new LicenseValidator().ValidateAsync();
            var client = new PromptClient();
            // The ! states that a point is created here, with a licence stored.
            var point = QuavilorBaseLogicProvider.CreateValidationPoint(client)!;

            // The logic returns false; the first prompt is step one of two, and the last prompt is
            // the refusal.
            Assert.False(await point.PerformLogic(() => true));

            Assert.Equal("Walidacja 1/2", client.Prompts[0]);
            Assert.Equal("Odmowa dostępu (1)", client.Prompts[^1]);
            Assert.Contains("Odmowa dostępu (1)", point.Error);
            // SetVersionInfo is awaited after a failed validation and must not throw.
            await point.SetVersionInfo();
        }

        [Fact]
        public async Task Api_view_models_report_the_refusal()
        {
            var credentials = new ClientCredentials(string.Empty, Customer, License);
            var license = new LicenseVM(credentials);
            var application = new ApplicationVM(credentials);
            var owner = new ApiOwnerVM(credentials);

            // Each API view model returns false on refusal and keeps the HTTP error in LastError
            // instead of throwing.
            Assert.False(await license.ActivateAsync(new ActivateRequest()));
            Assert.Contains("Status: 400", license.LastError);
            Assert.False(await license.UpdateConfigAsync(new UpdateConfigRequest()));
            Assert.False(await application.CheckDistroAsync(new CheckDistroRequest()));
            Assert.False(await application.DownloadAsync(new DownloadDistroRequest(), Path.Combine(PathProvider.RootPath, "d.zip"), null));
            Assert.False(await application.SetDownloadResultAsync(new DownloadDistroRequest()));
            Assert.Contains("Status: 400", application.LastError);
            Assert.False(await owner.FetchAsync(1, 1));
            Assert.Contains("Status: 400", owner.LastError);
        }
    }
}
