/*
 * Holds the outcome of a license activation: a success flag, an outcome code, and a user message
 * with display colours. Which constructor is used decides the code: known outcomes map to fixed
 * messages, an exception gives Error, a service bad-request code gives DeniedByApi, and a
 * validation message gives InvalidLicenseData.
 */
using System;
using System.Drawing;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    public class LicenseActivatorResult : BaseResult
    {
        public bool Result { get; private set; }

        public ActivationResultEnum ActivationResult { get; private set; }

        #region Internal Constructors

        /// <summary>
        /// Only Ok has Result true in the calls shown; every other handled outcome is a failure.
        /// </summary>
        internal LicenseActivatorResult(bool result, ActivationResultEnum resultEnum)
        {
            this.Result = result;

            this.ActivationResult = resultEnum;

            switch (this.ActivationResult)
            {
                case ActivationResultEnum.Ok:

                    this.SetMessage("Licencja została aktywowana", Color.Green, Color.White);
                    break;

                case ActivationResultEnum.Suspension:

                    this.SetMessage("Dostęp został zawieszony", Color.Red, Color.White);
                    break;

                case ActivationResultEnum.BlockedByApi:

                    this.SetMessage("Licencja została zablokowana (3)", Color.Black, Color.White);
                    break;

                case ActivationResultEnum.CannotSetLicense:

                    this.SetMessage("Nie można zapamiętać danych licencyjnych", Color.Red, Color.White);
                    break;

                case ActivationResultEnum.CannotReadLicense:

                    this.SetMessage("Nie można odczytać danych licencyjnych", Color.Red, Color.White);
                    break;

                case ActivationResultEnum.TokenInvalid:

                    this.SetMessage("Błąd odczytu pliku licencyjnego", Color.DarkGray, Color.White);
                    break;

                case ActivationResultEnum.TokenExpired:

                    this.SetMessage("Plik licencyjny jest nieważny - poproś o nowy plik", Color.Yellow, Color.Red);
                    break;

                // Outcomes without a case, such as Error, DeniedByApi and InvalidLicenseData,
                // throw here; they must be built with the other constructors.
                default:

                    throw new NotImplementedException(this.ActivationResult.ToString());
            }
        }

        internal LicenseActivatorResult(Exception ex)
        {
            this.Result = false;

            this.ActivationResult = ActivationResultEnum.Error;

            this.SetMessage(ex);
        }

        /// <summary>
        /// The bad-request code is shown as its numeric value, for example code 5 gives "Odmowa
        /// dostępu (5)"; Convert.ToByte throws OverflowException for values above 255.
        /// </summary>
        internal LicenseActivatorResult(MgrBadRequestEnum badRequestEnum)
        {
            this.Result = false;

            this.ActivationResult = ActivationResultEnum.DeniedByApi;

            var msg = "Odmowa dostępu (" + Convert.ToByte(badRequestEnum).ToString() + ")";

            this.SetMessage(msg, Color.Black, Color.White);
        }

        /// <summary>
        /// Used for input validation messages; transparent colours leave the display colours to the
        /// caller.
        /// </summary>
        public LicenseActivatorResult(string msgForUser)
        {
            this.Result = false;

            this.ActivationResult = ActivationResultEnum.InvalidLicenseData;
			
            this.SetMessage(msgForUser, Color.Transparent, Color.Transparent);
        }

        #endregion
    }
}
