/*
 * Base for license logic. It reads and writes the serialized Licenses object under the
 * InstalledApplications store key, finds the current application's activation record, and
 * interprets suspension bytes, bad-request responses and customer numbers. Methods catch failures,
 * set Error (and LastException when an exception occurred) and return null or false, so callers
 * check both the returned value and IsError.
 */
using Quavilor.Shared.Apps.LicenseSystem.External;
using Quavilor.Shared.Apps.LicenseSystem.Model;
using Quavilor.Shared.Apps.Storage;
using Quavilor.Shared.Apps.Tools;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Quavilor.Shared.Apps.LicenseSystem.Logic
{
    /// <summary>
    /// Base license logic
    /// </summary>
    public abstract class BaseLicenseLogic
    {
        /// <summary>
        /// Set only by the second constructor; when it is null, queryLicenseInfo takes the
        /// application from the runtime info instead.
        /// </summary>
        protected ExternalValidationRequest _externalValidationRequest;
        protected BaseLicenseLogic()
        { }
        protected BaseLicenseLogic(ExternalValidationRequest externalValidationRequest)
        {
            _externalValidationRequest = externalValidationRequest;
        }

        #region Error

        /// <summary>
        /// Set on failure paths. GetLicensesAsync sets it to an empty string when the stored value
        /// is empty, so IsError then reads false.
        /// </summary>
        public String Error { get; protected set; }
        public Boolean IsError
        {
            get
            {
                return !String.IsNullOrEmpty(Error);
            }
        }

        protected Exception LastException { get; private set; }

        #endregion Error

        #region Read/Write licensing info

        /// <summary>
        /// Returns null in three cases. If the store is not initialized or the value is null, Error
        /// is copied from Store.Error. If the value is empty, Error is emptied so IsError is false.
        /// This lets callers tell an empty store, such as the one left by ResetLicensesAsync, apart
        /// from a failure.
        /// </summary>
        protected async Task<Licenses> GetLicensesAsync()
        {
            Licenses rv = null;

            try
            {
                if (Store.InitResult == false)
                {
                    Error = Store.Error;
                    return null;
                }

                var licences = await Store.GetStoreValueAsync(StoreOptionEnum.InstalledApplications);
                if (licences == null)
                {
                    Error = Store.Error;
                    return null;
                }

                if (String.IsNullOrEmpty(licences))
                {
                    Error = String.Empty;
                    return null;
                }

                rv = ObjectSerializers.ReadFromString<Licenses>(licences);
            }
            catch (CryptographicException ex)
            {
                // A CryptographicException gets its own blocked-license message and any other
                // exception a generic one; both are logged and kept in LastException, and null is
                // returned.
                LastException = ex;
                Log.Perserve(LastException);
                Error = "Licencja została zablokowana (I)";
            }
            catch (Exception ex)
            {
                LastException = ex;
                Log.Perserve(LastException);
                Error = "Wyjątek pobierania licencji";
            }
            return rv;
        }

        /// <summary>
        /// Serializes the whole Licenses object and overwrites the stored value; returns false with
        /// Error set if the store is not initialized or any step throws.
        /// </summary>
        protected async Task<Boolean> SetLicensesAsync(Licenses licenses)
        {
            try
            {
                if (Store.InitResult == false)
                {
                    Error = Store.Error;
                    return false;
                }

                var licensesStr = String.Empty;
                ObjectSerializers.WriteToString(ref licensesStr, licenses);
                await Store.SetStoreValueAsync(StoreOptionEnum.InstalledApplications, licensesStr);
            }
            catch (Exception ex)
            {
                LastException = ex;
                Error = "Nie można zapisać licencji";
                return false;
            }
            return true;
        }

        protected async Task<Boolean> ResetLicensesAsync()
        {
            try
            {
                if (Store.InitResult == false)
                {
                    Error = Store.Error;
                    return false;
                }

                // Writes an empty string rather than removing the key, so GetLicensesAsync later
                // returns null with an empty Error.
                await Store.SetStoreValueAsync(StoreOptionEnum.InstalledApplications, String.Empty);
            }
            catch (Exception ex)
            {
                LastException = ex;
                Error = "Nie można zresetować licencji";
                return false;
            }
            return true;
        }

        #endregion Read/Write licensing info

        #region License query helpers

        /// <summary>
        /// Converts the application enum to a byte and scans each license and its activated apps in
        /// order. The first matching AppId returns that activation together with the Auth of the
        /// license that holds it. For example, if the second license lists AppId 3 and the app
        /// converts to 3, that activation and the second license's Auth come back. With no match,
        /// both outputs are null.
        /// </summary>
        protected void queryLicenseInfo(Licenses licenses, out ActivationInfo activationInfo, out AuthInfo authInfo)
        {
            var cCAppId = Convert.ToByte(this._externalValidationRequest != null
                                            ? this._externalValidationRequest.ApplicationEnum
                                            : QuavilorBaseLogicProvider.RuntimeInfo.ApplicationEnum);

            foreach (var licenseInfo in licenses.LicenseInfos)
            {
                foreach (var ca in licenseInfo.ActivatedApps)
                {
                    if (ca.AppId == cCAppId)
                    {
                        activationInfo = ca;
                        authInfo = licenseInfo.Auth;
                        return;
                    }
                }
            }

            activationInfo = null;
            authInfo = null;
        }

        protected async Task<String> GetHardwareKeyAsync()
        {
            return await HardwareKey.GetHardwareKeyAsync();
        }

        /// <summary>
        /// Casts the byte directly with no range check, so any value that maps to neither Suspended
        /// nor Blocked makes both helpers return false.
        /// </summary>
        private SuspensionStatusEnum getSuspensionStatus(Byte suspension)
        {
            return (SuspensionStatusEnum)suspension;
        }

        protected Boolean IsSuspended(Byte suspension)
        {
            return getSuspensionStatus(suspension) == SuspensionStatusEnum.Suspended;
        }

        protected Boolean IsBlocked(Byte suspension)
        {
            return getSuspensionStatus(suspension) == SuspensionStatusEnum.Blocked;
        }
        #endregion License query helpers

        #region Helpers

        protected Boolean GetBadRequestResponce(String responce, out MgrBadRequestEnum badRequestEnum)
        {
            // The out value defaults to LicenseBlocked before parsing, so it holds that value
            // whenever the method returns false.
            badRequestEnum = MgrBadRequestEnum.LicenseBlocked;

            try
            {
                const String BadRequestStartKey = "Status: 400";
                // Only text containing "Status: 400" is parsed. It is split on '\n', and the fifth
                // line (index 4) must hold the integer code, which is cast to MgrBadRequestEnum; a
                // fifth line of "7" gives (MgrBadRequestEnum)7.
                if (responce.IndexOf(BadRequestStartKey) != -1)
                {
                    var lines = responce.Split('\n');
                    var sid = Convert.ToInt32(lines[4]);
                    badRequestEnum = (MgrBadRequestEnum)sid;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A null response, fewer than five lines, or a non-numeric fifth line ends up
                // here: the exception is logged, recorded in Error and LastException, and the
                // method returns false.
                Log.Perserve(ex);
                this.Error = "Nie można przetworzyć błędnej odpowiedzi";
                LastException = ex;
                return false;
            }

            return false;
        }

        protected String CreateCustomerNumber(Int32 id)
        {
            return RuntimeInfo.CreateCustomerNumber(id);
        }

        /// <summary>
        /// Keeps only the digits and parses them, so "A-012" gives 12, and null or empty input
        /// gives 0. Input with no digits leaves an empty string, on which Convert.ToInt32 throws
        /// FormatException.
        /// </summary>
        protected Int32 GetCustomerId(String number)
        {
            if (String.IsNullOrEmpty(number) == true)
                return 0;

            return Convert.ToInt32(new String(number.Where(Char.IsDigit).ToArray()));
        }

        #endregion
    }
}
