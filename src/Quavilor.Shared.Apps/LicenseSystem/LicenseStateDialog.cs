/*
 * Checks the license once, blocking the caller until an asynchronous LicenseValidator run
 * finishes, then turns the outcome into a LicenseDialogResult. A validator error shows a message
 * box and returns Error; otherwise the validation details are shown and Result picks MustTerminate
 * or Ok.
 */
using System;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem
{
    public class LicenseStateDialog
    {
        internal LicenseStateDialog() { }

        public LicenseDialogResult Show(Action onShown)
        {
            LicenseValidatorResult validationInfo = null;
            Exception exToRethrow = null;

            LicenseValidator validator = new LicenseValidator();

            TaskCompletionSource<LicenseValidatorResult> tcs = new TaskCompletionSource<LicenseValidatorResult>();
            // StartNew with an async lambda returns as soon as the lambda first awaits, so
            // completion is signalled through tcs instead. It is set in finally, so Wait also
            // returns when validation throws.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    validationInfo = await validator.ValidateAsync();
                }
                catch (Exception ex)
                {
                    exToRethrow = ex;
                }
                finally
                {
                    tcs.SetResult(validationInfo);
                }
            });

            tcs.Task.Wait();

            if (exToRethrow != null)
            {
                throw exToRethrow;
            }

            if (validator.IsError)
            {
                Dialogs.ErrorMsg("Nie można sprawdzić licencji", validator.Error);
                return LicenseDialogResult.Error;
            }

            if (onShown != null) onShown();

            Dialogs.ValidationInfoDialog(validationInfo, false, false);
            if (!validationInfo.Result)
            {
                return LicenseDialogResult.MustTerminate;
            }

            return LicenseDialogResult.Ok;
        }
    }
}
