/*
 * Covers the support code around licensing: options storage keys, mapping assembly names and
 * platforms to applications, and runtime information built from licence data. It also covers the
 * quiet-validation flag file, automation data, the options table SQL on an in-memory SQLite
 * database, the type mapping helpers and the file response reader. The runtime information tests
 * use the shared QuavilorBaseLogicProvider.RuntimeInfo and leave its licence data and flag file
 * cleared.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.Helpers;
using Quavilor.Shared.Apps;
using Quavilor.Shared.Apps.ApplicationsOptions;
using Quavilor.Shared.Apps.Configuration;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.Storage.DTO;
using Quavilor.Shared.Apps.Tools;
using Xunit;

namespace Quavilor.Tests
{
    /// <summary>Options, runtime information, automation data, options SQL and the API file reader</summary>
    public class SupportTests : HostTest
    {
        [Fact]
        public async Task Each_app_keeps_its_options_under_its_own_store_key()
        {
            var options = new OptionsManager();

            // Writes options for three applications under separate keys.
            await options.SetOptionsAsync(ApplicationEnum.Admin, "admin");
            await options.SetOptionsAsync(ApplicationEnum.EmailManager, "mail");
            await options.SetOptionsAsync(ApplicationEnum.Tool, "tool");

            // Three applications give the store keys 2, 3 and 4, so a key is not simply the enum
            // number (Admin is 1).
            Assert.Equal(new[] { 2, 3, 4 }, Storage.Values.Keys.OrderBy(i => i));
            // FtpManager reads what EmailManager wrote, so those two share one key.
            Assert.Equal("mail", await options.GetOptionsAsync(ApplicationEnum.FtpManager));
            Assert.Equal("admin", await options.GetOptionsAsync(ApplicationEnum.Admin));
            // DstWeb has no options key, and reading its options throws.
            await Assert.ThrowsAsync<NotImplementedException>(() => options.GetOptionsAsync(ApplicationEnum.DstWeb));
        }

        [Fact]
        public void Application_is_known_from_its_assembly_name_and_platform()
        {
            // Each of these five names maps to its enum value and back under Clickonce.
            foreach (var name in new[] { "QuavilorAdminApp", "NortezoWebApi", "NortezoWebApiXlAddin", "QuavilorManagerTool", "QuavilorManagerAddIn" })
            {
                Assert.Equal(name, RuntimeInfo.FromApplicationEnum(RuntimeInfo.FromAssemblyName(name, AppPlatformEnum.Clickonce)));
            }
            // The AccMgmt assembly maps by platform: MauiWin (with the .Win name), MauiDroid and
            // WebWasm each give their own value, and the reverse map gives the bare name.
            Assert.Equal(ApplicationEnum.AccMgmt_MauiWin, RuntimeInfo.FromAssemblyName("AccMgmt.Win", AppPlatformEnum.MauiWin));
            Assert.Equal(ApplicationEnum.AccMgmt_MauiDroid, RuntimeInfo.FromAssemblyName("AccMgmt", AppPlatformEnum.MauiDroid));
            Assert.Equal(ApplicationEnum.AccMgmt_Web, RuntimeInfo.FromAssemblyName("AccMgmt", AppPlatformEnum.WebWasm));
            Assert.Equal("AccMgmt", RuntimeInfo.FromApplicationEnum(ApplicationEnum.AccMgmt_Web));
            // An unsupported platform or an unknown assembly throws NotImplementedException, while
            // an enum value without a name throws a plain Exception.
            Assert.Throws<NotImplementedException>(() => RuntimeInfo.FromAssemblyName("AccMgmt", AppPlatformEnum.Vsto));
            Assert.Throws<NotImplementedException>(() => RuntimeInfo.FromAssemblyName("Excel", AppPlatformEnum.Clickonce));
            Assert.Throws<Exception>(() => RuntimeInfo.FromApplicationEnum(ApplicationEnum.DstWeb));
        }

        [Fact]
        public void Runtime_info_gives_configuration_paste_data_and_api_location_from_the_licence()
        {
            var info = QuavilorBaseLogicProvider.RuntimeInfo;
            var auth = new AuthInfo { CustomerNumber = "X000000123", LicenseNumber = "6f9619ff-8b86-d011-b42d-00cf4fc964ff" };
            // With no licence data there is no forced admin mode and nothing to paste.
            Assert.False(info.GetConfiguration().ConfigTool?.ForceAdminMode ?? false);
            Assert.Equal(string.Empty, info.GetDataToPaste());

            var configuration = string.Empty;
            // The configuration arrives as the XML that ObjectSerializers writes.
            ObjectSerializers.WriteToString(ref configuration, new DtoConfiguration { ConfigTool = new DtoConfigTool { ForceAdminMode = true } });
            // A null API configuration gives the not-configured text.
            info.CopyFrom(auth, configuration, null);
            Assert.True(info.GetConfiguration().ConfigTool.ForceAdminMode);
            // The paste data is LicenseDataParser's two-line text built from the licence's
            // numbers.
            Assert.Equal(new LicenseDataParser().GetDataToPaste("X000000123", auth.LicenseNumber), info.GetDataToPaste());
            Assert.Equal("Twoje usługi nie zostały jeszcze skonfigurowane. Skontaktuj się z Dostawcą Oprogramowania.", info.ApiLocationText);

            // An empty API configuration gives a different text about the missing API address.
            info.CopyFrom(auth, configuration, string.Empty);
            Assert.StartsWith("Twoje usługi nie zostały jeszcze skonfigurowane - nie określono adresu API", info.ApiLocationText);

            // A web server host of AccMgmt finds its back URL in the Urls entry whose AppId is
            // AccMgmt_Web (14), and Location 2 gives the cloud text.
            var web = new RuntimeInfo(AppAssembly("AccMgmt"), 1, DistroService, AppPlatformEnum.WebServer);
            var appId = Convert.ToInt16(ApplicationEnum.AccMgmt_Web);
            web.CopyFrom(auth, string.Empty, "{\"Location\":2,\"Urls\":[{\"AppId\":" + appId + ",\"BackUrl\":\"https://localhost:5001/\"}]}");
            Assert.Equal("Usługi w chmurze (https://localhost:5001/)", web.ApiLocationText);

            // Clearing the licence data empties the paste text again.
            info.ClearLicenseData();
            Assert.Equal(string.Empty, info.GetDataToPaste());
        }

        [Fact]
        public void Quiet_validation_indicator_file_is_created_and_removed()
        {
            var info = QuavilorBaseLogicProvider.RuntimeInfo;

            // Setting the flag creates the indicator file in RootPath; clearing the flag deletes
            // it.
            info.IsQuietValidation = true;
            Assert.True(File.Exists(PathProvider.IndicatiorQuietValidation));
            Assert.True(info.IsQuietValidation);

            info.IsQuietValidation = false;
            Assert.False(File.Exists(PathProvider.IndicatiorQuietValidation));
        }

        [Fact]
        public void Automation_data_round_trips_through_the_ini_file()
        {
            // Before any automation file exists, the read returns null.
            Assert.Null(LicenseAutomationHelper.ReadAutomationData());
            LicenseAutomationHelper.SetAutomationData(new LicenseAutomationData
            {
                CustomerNumber = "X000000123", LicenseNumber = "L-1", RestartPath = "/opt/app", Param = "auto"
            });

            // All four fields come back as written; the licence number's form is not checked here.
            var data = LicenseAutomationHelper.ReadAutomationData();

            Assert.Equal(new[] { "X000000123", "L-1", "/opt/app", "auto" }, new[] { data.CustomerNumber, data.LicenseNumber, data.RestartPath, data.Param });
        }

        [Fact]
        public void Options_table_sql_runs_on_a_real_database()
        {
            // The syntax supplies insert, update and select SQL for the options table, and the
            // test creates the table itself.
            var syntax = DtoStoreOption.SqlCmdSyntax;
            using var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "CREATE TABLE options (IdOwner INTEGER PRIMARY KEY, Value TEXT)";
            command.ExecuteNonQuery();

            command.CommandText = syntax.Insert;
            // The insert and then the update of the same IdOwner each affect exactly one row.
            SqlCmdGenerator.GenerateInsertParameters(command, syntax, new DtoStoreOption { IdOwner = 3, Value = "first" });
            Assert.Equal(1, command.ExecuteNonQuery());

            command.CommandText = syntax.Update;
            SqlCmdGenerator.GenerateUpdateParameters(command, syntax, new DtoStoreOption { IdOwner = 3, Value = "second" });
            Assert.Equal(1, command.ExecuteNonQuery());

            // The parameters are cleared because the select carries its key inline, as the last
            // assertion shows.
            command.Parameters.Clear();
            command.CommandText = syntax.SelectWithKey(3);
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            // The DTO constructor reads IdOwner and Value from the current reader row.
            var option = new DtoStoreOption(reader);
            Assert.Equal(3, option.IdOwner);
            Assert.Equal("second", option.Value);
            Assert.Equal("SELECT IdOwner, Value FROM options WHERE IdOwner = 3", syntax.SelectWithKey(3));
        }

        [Fact]
        public void Type_mappings_give_defaults_for_null_and_read_dates_and_text()
        {
            // DBNull and blank text fall back to the default, which is 0 unless another default is
            // passed.
            Assert.Equal(0, TypeMappingsHelper.Int32Or(DBNull.Value));
            Assert.Equal(0, TypeMappingsHelper.Int32Or(" "));
            Assert.Equal(9, TypeMappingsHelper.Int32Or(DBNull.Value, 9));
            Assert.Equal(string.Empty, TypeMappingsHelper.StringOr(DBNull.Value));
            Assert.Equal("x", TypeMappingsHelper.StringOr(DBNull.Value, "x"));
            Assert.False(TypeMappingsHelper.BoolOr(DBNull.Value));
            Assert.Equal(0m, TypeMappingsHelper.DecimalOr(DBNull.Value));
            Assert.Empty(TypeMappingsHelper.ByteArrayOr(DBNull.Value));

            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            // A date parses back from its ToString form, and empty text returns the passed
            // default; the date-only text throws FormatException instead of falling back.
            Assert.Equal(date, TypeMappingsHelper.DateTimeOr(date.ToString()));
            Assert.Equal(date, TypeMappingsHelper.DateTimeOr(string.Empty, date));
            Assert.Equal(DateTime.MinValue, TypeMappingsHelper.DateTimeOr(DBNull.Value));
            Assert.Throws<FormatException>(() => TypeMappingsHelper.DateTimeOr("2026-03-04", date));
            Assert.Equal(date, TypeMappingsHelper.DateTimePossibleOADateOr(date.ToString()));

            // StringBetween returns the text between the two markers, or an empty string when they
            // are missing.
            Assert.Equal("b", TypeMappingsHelper.StringBetween("a[b]c", "[", "]"));
            Assert.Equal(string.Empty, TypeMappingsHelper.StringBetween("abc", "[", "]"));
        }

        [Fact]
        public void File_response_is_written_to_the_file_with_progress_to_100()
        {
            // 1000 bytes with a Content-Length of 1000 give progress a total to reach 100 percent
            // against.
            var bytes = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray();
            var headers = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> { ["Content-Length"] = new[] { "1000" } };
            var path = Path.Combine(PathProvider.RootPath, "distro.zip");
            byte last = 0;

            using (var response = new FileResponse(headers, new MemoryStream(bytes), null))
            {
                // The reader copies the stream to the path and reports percentages, and the last
                // report is 100.
                new FileResponseReader().Read(response, path, p => last = p.Percent);
            }

            Assert.Equal(bytes, File.ReadAllBytes(path));
            Assert.Equal(100, last);
        }
    }
}
