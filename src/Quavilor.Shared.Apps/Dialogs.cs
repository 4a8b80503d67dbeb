/*
 * Forwards message boxes and license dialogs to one IDialogs implementation held in a static
 * field, so shared code can show UI without knowing the platform. Register must run first; until
 * then every method throws ArgumentNullException from Guard. A later Register call replaces the
 * earlier implementation.
 */
using System;
using Quavilor.Shared.Apps.LicenseSystem.Logic;
using Quavilor.Shared.Apps.LicenseSystem.Views;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps
{
    public static class Dialogs
    {
        private static IDialogs? _dialogs;

        public static void Register(IDialogs dialogs)
        {
            _dialogs = dialogs;
        }

        private static void Guard()
        {
            if (_dialogs == null)
            {
                throw new ArgumentNullException(nameof(_dialogs));
            }
        }
        public static void ErrorMsg(string prompt, string message)
        {
            Guard();
            _dialogs?.ErrorMsg(prompt, message);
        }

        public static void InfoMsg(string prompt, string message)
        {
            Guard();
            _dialogs?.InfoMsg(prompt, message);
        }

        /// <summary>
        /// Returns whatever answer the registered implementation reports; there is no default
        /// answer when nothing is registered.
        /// </summary>
        public static DialogQuestionResult YesNoMsg(string prompt, string message)
        {
            Guard();
            if (_dialogs == null) throw new Exception();
            return _dialogs.YesNoMsg(prompt, message);
        }

        public static DialogViewResult ActivationDialog(LicenseActivator licenseActivator)
        {
            Guard();
            if (_dialogs == null) throw new Exception();
            return _dialogs.ActivationDialog(licenseActivator);
        }

        /// <summary>
        /// The two flags pass straight through; InitLicense uses (false, true) for a failed
        /// validation and (status flag, false) for the informational window.
        /// </summary>
        public static DialogViewResult ValidationInfoDialog(LicenseValidatorResult validationInfo, bool autocheckForUpdates, bool allowResetLicense)
        {
            Guard();
            if (_dialogs == null) throw new Exception();
            return _dialogs.ValidationInfoDialog(validationInfo, autocheckForUpdates, allowResetLicense);
        }
    }
}
