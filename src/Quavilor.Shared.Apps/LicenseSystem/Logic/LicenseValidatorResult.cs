/*
 * Carries the outcome of a license validation: a success flag, the ValidationResultEnum, the days
 * left and whether a newer distribution was recorded, with a colored user message set through
 * SetMessage from BaseResult. The constructor picks the message from the result and, for Ok, from
 * the number of days left.
 */
using System;
using System.Drawing;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class LicenseValidatorResult : BaseResult
    {
        public bool Result { get; private set; }
        public bool DistroWasUpdated { get; private set; }

        public ValidationResultEnum ValidationResult { get; private set; }
        public int DaysLeft { get; private set; }

        internal LicenseValidatorResult(bool result, ValidationResultEnum resultEnum, int daysLeft, bool distroWasUpdated = false)
        {
            Result = result;
            DistroWasUpdated = distroWasUpdated;

            ValidationResult = resultEnum;
            DaysLeft = daysLeft;

            // Any enum value without a case throws NotImplementedException.
            switch (ValidationResult)
            {
                case ValidationResultEnum.Error:
                    SetMessage("Wystąpił wyjątek", Color.Red, Color.White);
                    break;
                case ValidationResultEnum.LicenseNotActivated:
                    SetMessage("Licencja nie została aktywowana", Color.Red, Color.White);
                    break;
                case ValidationResultEnum.ApplicationNotInstalled:
                    SetMessage("Aplikacja nie została zainstalowana", Color.Red, Color.White);
                    break;
                case ValidationResultEnum.SystemDateChanged:
                    SetMessage("Licencja została zablokowana (1)", Color.Black, Color.White);
                    break;
                case ValidationResultEnum.InvalidHardwareKey:
                    SetMessage("Licencja została zablokowana (2)", Color.Black, Color.White);
                    break;
                case ValidationResultEnum.BlockedByApi:
                    SetMessage("Licencja została zablokowana (3)", Color.Black, Color.White);
                    break;
                case ValidationResultEnum.LicenseTimeElapsed:
                    SetMessage("Upłynął czas licencji", Color.Black, Color.White);
                    break;
                case ValidationResultEnum.CannotSetLicense:
                    SetMessage("Nie można zapamiętać danych licencyjnych", Color.Red, Color.White);
                    break;
                case ValidationResultEnum.Ok:
                    // Ok is split by days left: over 14 green, 8 to 14 yellow on black, 1 to 7
                    // yellow on dark red, and 0 red on yellow; for example, an expiry 0.3 days
                    // away rounds to 0 and gives the expires-today message.
                    if (daysLeft > 14)
                    {
                        SetMessage(string.Format("Licencja jest aktywna - pozostało dni: {0}", DaysLeft), Color.Green, Color.White);
                    }
                    else if (daysLeft <= 14 && daysLeft > 7)
                    {
                        SetMessage(string.Format("Licencja wygaśnie za {0} dni", DaysLeft), Color.Yellow, Color.Black);
                    }
                    else if (daysLeft <= 7 && daysLeft > 0)
                    {
                        SetMessage(string.Format("Licencja wygaśnie za {0} dni", DaysLeft), Color.Yellow, Color.DarkRed);
                    }
                    else if (daysLeft == 0)
                    {
                        SetMessage($"Licencja wygasa dzisiaj", Color.Red, Color.Yellow);
                    }
                    else
                    {
                        // A negative count with Ok has no message and throws.
                        throw new NotImplementedException(daysLeft.ToString());
                    }
                    break;
                default:
                    throw new NotImplementedException(ValidationResult.ToString());
            }
        }
    }
}
