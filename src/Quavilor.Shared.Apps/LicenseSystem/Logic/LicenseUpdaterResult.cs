/*
 * Carries the outcome of a license update: a success flag, the specific LicenseUpdateResultEnum,
 * optional validation details and whether a newer distribution exists, plus a user message with
 * two colors set through SetMessage from BaseResult. One constructor covers ordinary outcomes, one
 * an exception and one a request denied by the API; LicenseUpdater builds them through its True
 * and False helpers.
 */
using System;
using System.Drawing;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class LicenseUpdaterResult : BaseResult
    {
        public bool Result { get; private set; }
        public bool DistroUpdateAvailible { get; private set; }

        public LicenseUpdateResultEnum UpdateResult { get; private set; }
        public LicenseValidatorResult ValidationInfo { get; private set; }

        internal LicenseUpdaterResult(bool result, LicenseUpdateResultEnum resultEnum, LicenseValidatorResult validationInfo, bool distroUpdateAvailible)
        {
            Result = result;
            UpdateResult = resultEnum;
            ValidationInfo = validationInfo;
            DistroUpdateAvailible = distroUpdateAvailible;

            // Each listed outcome gets a fixed message and color pair; any value without a case
            // throws, so a new outcome must be added here or built through one of the other
            // constructors, as Error and DeniedByApi are.
            switch (UpdateResult)
            {
                case LicenseUpdateResultEnum.BlockedByApi:
                    SetMessage("Licencja została zablokowana", Color.Black, Color.White);
                    break;
                case LicenseUpdateResultEnum.LicenseNotActivated:
                    SetMessage("Licencja nie została aktywowana", Color.Red, Color.White);
                    break;
                case LicenseUpdateResultEnum.ApplicationNotInstalled:
                    SetMessage("Aplikacja nie została zainstalowana", Color.Red, Color.White);
                    break;
                case LicenseUpdateResultEnum.NotValid:
                    SetMessage("Walidacja nie powiodła się", Color.Black, Color.White);
                    break;
                case LicenseUpdateResultEnum.Suspended:
                    SetMessage("Dostęp został zawieszony", Color.Red, Color.White);
                    break;
                case LicenseUpdateResultEnum.CannotSetLicense:
                    SetMessage("Nie można zapamiętać danych licencyjnych", Color.Red, Color.White);
                    break;
                case LicenseUpdateResultEnum.NoUpdates:
                    SetMessage("Licencja jest aktualna", Color.White, Color.Black);
                    break;
                case LicenseUpdateResultEnum.LicenseUpdated:
                    SetMessage("Licencja została zaktualizowana", Color.Green, Color.White);
                    break;
                case LicenseUpdateResultEnum.TokenInvalid:
                    SetMessage("Błąd odczytu pliku licencyjnego", Color.DarkGray, Color.White);
                    break;
                case LicenseUpdateResultEnum.TokenExpired:
                    SetMessage("Plik licencyjny jest nieważny - poproś o nowy plik", Color.Yellow, Color.Red);
                    break;
                default:
                    throw new NotImplementedException(UpdateResult.ToString());
            }

            // Only successful results get a suffix, appended after a comma, telling whether a
            // newer distribution is available.
            if (Result)
            {
                if (DistroUpdateAvailible)
                {
                    Message += ", dostępna jest aktualizacja oprogramowania";
                }
                else
                {
                    Message += ", używasz najnowszej wersji oprogramowania";
                }
            }
        }

        /// <summary>
        /// Exception outcome: the message and colors come from the exception overload of
        /// SetMessage.
        /// </summary>
        internal LicenseUpdaterResult(Exception ex)
        {
            Result = false;
            UpdateResult = Logic.LicenseUpdateResultEnum.Error;
            ValidationInfo = null;
            DistroUpdateAvailible = false;

            SetMessage(ex);
        }

        /// <summary>
        /// The numeric code of the denial is shown in parentheses, so a value of 3 gives a message
        /// ending in (3); ValidationInfo stays null and the distribution flag stays false.
        /// </summary>
        internal LicenseUpdaterResult(MgrBadRequestEnum badRequestEnum)
        {
            Result = false;
            UpdateResult = LicenseUpdateResultEnum.DeniedByApi;
            var message = "Odmowa dostępu (" + Convert.ToByte(badRequestEnum).ToString() + ")";

            SetMessage(message, Color.Black, Color.White);
        }
    }
}
