/*
 * Starts the shared layer for an app. InitServices builds the static RuntimeInfo and prepares the
 * data folder, logging and storage; InitLicense then walks through activation, validation and the
 * license dialogs and reports where it stopped. InitAsync runs both in order and returns the app
 * logic only when licensing succeeds. InitServices must run before anything reads RuntimeInfo or
 * calls CreateValidationPoint, since both rely on the static state it sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem;
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.LicenseSystem.Views;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps
{
    public static class QuavilorBaseLogicProvider
    {
        private static Assembly? _callingAssembly;
        public static Assembly? CallingAssembly => _callingAssembly;
        public static RuntimeInfo RuntimeInfo { get; private set; } = null!;
        public static void InitServices(Assembly? callingAssembly, int version, DistroUpdateService distroUpdateService, AppPlatformEnum appPlatform, Func<bool> storageInitMethod)
        {
            _callingAssembly = callingAssembly;
            // RuntimeInfo is created first because the folder check, the log reset and the later
            // license code all read it.
            RuntimeInfo = new RuntimeInfo(_callingAssembly!, version, distroUpdateService, appPlatform);

            // Hybrid (web and MAUI) apps skip creating the local root folder; other platforms
            // create it if it is missing.
            if (!RuntimeInfo.IsHybridApp)
            {
                if(!Directory.Exists(PathProvider.RootPath))
                {
                    Directory.CreateDirectory(PathProvider.RootPath);
                }
            }

            Log.Reset(RuntimeInfo);

            // The caller's storage setup runs last, and a false result aborts startup with an
            // exception.
            if (!storageInitMethod.Invoke())
            {
                throw new Exception("could not init storage");
            }
        }

        public async static Task<InitLicenseResult> InitLicense(bool showAlerts)
        {
            InitLicenseResult rv = new InitLicenseResult();
            
            bool mustShowLicenseStatus = false;

            LicenseActivator activator = new LicenseActivator(isLocal: false);
            if (!await activator.IsLicenseActivatedAsync())
            {
                // A failed check that carries an error ends as ActivationError. showAlerts only
                // controls this error box; the activation and validation dialogs below are shown
                // regardless.
                if (activator.IsError == true)
                {
                    rv.ActivatorError = activator.Error;
                    rv.Result = InitLicenseResultEnum.ActivationError;
                    Log.Perserve(activator.Error!);
                    if (showAlerts)
                    {
                        Dialogs.ErrorMsg(RuntimeInfo.ReadableNameVersion, activator.Error!);
                    }
                    return rv;
                }
                rv.Result = InitLicenseResultEnum.MustActivate;
                // Without an error the app needs activation; any dialog result other than Ok
                // returns MustActivate.
                if (Dialogs.ActivationDialog(activator) != DialogViewResult.Ok)
                {
                    return rv;
                }
                mustShowLicenseStatus = true;
                // After a manual activation the status window is shown, unless the automation data
                // asks for the "auto" mode.
                var aut = LicenseAutomationHelper.ReadAutomationData();
                if (aut != null && aut.Param == "auto")
                {
                    mustShowLicenseStatus = false;
                }

            }
            LicenseValidator validator = new LicenseValidator();
            LicenseValidatorResult validationInfo = await validator.ValidateAsync();
            if (validator.IsError == true)
            {
                rv.ValidatorError = validator.Error;
                rv.Result = InitLicenseResultEnum.ValidationError;
                Log.Perserve(validator.Error!);
                return rv;
            }

            rv.ValidationInfo = validationInfo;


            // A license that fails validation opens the info dialog with reset allowed. Ok yields
            // MustCheckAgain and anything else yields MustValidate; neither counts as Success.
            if (validationInfo.Result == false)
            {
                if (Dialogs.ValidationInfoDialog(
                    validationInfo, false, true) == DialogViewResult.Ok)
                {
                    rv.Result = InitLicenseResultEnum.MustCheckAgain;
                    return rv;
                }
                rv.Result = InitLicenseResultEnum.MustValidate;
                return rv;
            }
            rv.ApiLocation = RuntimeInfo?.ApiLocation;

            // Example: 14 days left shows the window and 15 does not. Quiet validation suppresses
            // only this days-left reason, not the status window shown after activation.
            bool mustShowLicenseInfoWindow = validationInfo.DaysLeft <= 14;
            if(RuntimeInfo.DistroUpdateService.IsQuietValidation)
            {
                mustShowLicenseInfoWindow = false;
            }
            if (mustShowLicenseStatus | mustShowLicenseInfoWindow)
            {
                rv.MustShowLicenseStatus = true;
                Dialogs.ValidationInfoDialog(
                    validationInfo, mustShowLicenseStatus, false);
                // Validation is repeated after the dialog and replaces the earlier result, so an
                // error or a failed result at this point returns ValidationError.
                validationInfo = await validator.ValidateAsync();
                rv.ValidationInfo = validationInfo;
                rv.ApiLocation = RuntimeInfo?.ApiLocation;
                if (validator.IsError || !validationInfo.Result)
                {
                    rv.ValidatorError = validator.Error;
                    rv.Result = InitLicenseResultEnum.ValidationError;
                    return rv;
                }

            }

            if (validationInfo.DistroWasUpdated)
            {
                Log.Perserve("Aplikacja została zaktualizowana");
            }
            rv.Result = InitLicenseResultEnum.Success;
            return rv;
        }

        public static async Task<QuavilorBaseLogic?> InitAsync(Assembly callingAssembly,
            int version, DistroUpdateService distroUpdateService, AppPlatformEnum appPlatform,
            Func<bool> storageInitMethod)
        {
            InitServices(callingAssembly, version, distroUpdateService, appPlatform, storageInitMethod);
            // Any result other than Success, including MustCheckAgain, makes this return null.
            var resultLicenseValidation = await InitLicense(showAlerts: true);
            if (resultLicenseValidation.Success == false)
            {
                return null;
            }
            return new QuavilorBaseLogic();

        }

        public static ExternalValidationPoint? CreateValidationPoint(IExternalValidationClient client)
        {
            // A fresh RuntimeInfo carries only the app identity, not license data. Only
            // QuavilorManagerTool gets a validation point, covering the two Nortezo apps; every
            // other app gets null.
            var runtimeInfo = new RuntimeInfo(_callingAssembly!, RuntimeInfo.Version,
                RuntimeInfo.DistroUpdateService, RuntimeInfo.AppPlatform);
            switch (runtimeInfo.ApplicationEnum)
            {
                case ApplicationEnum.QuavilorManagerTool:
                    var requests = new List<ExternalValidationRequest>()
                    {
                        new ExternalValidationRequest(ApplicationEnum.NortezoWebApiXlAddin),
                        new ExternalValidationRequest(ApplicationEnum.NortezoWebApi)
                    };
                    return new ExternalValidationPoint(requests, client);
            }
            return null;
        }
    }
}
