/*
 * Checks customer and licence numbers by their form before they are used, and formats both numbers
 * as text to paste.
 */
using System;
using System.Text.RegularExpressions;
using Quavilor.Shared.Model;

namespace Quavilor.Shared.Apps.Tools
{
    public class LicenseDataParser
    {
        /// <summary>
        /// A customer number as RuntimeInfo.CreateCustomerNumber makes it: X and nine digits
        /// </summary>
        public static bool IsValidCustomerNumber(string customerNumber)
        {
            return customerNumber != null && Regex.IsMatch(customerNumber, "^X[0-9]{9}$");
        }

        public static bool IsValidLicenseNumber(string licenseNumber)
        {
            // A licence number must be a full hyphenated GUID, so
            // 6f9619ff-8b86-d011-b42d-00cf4fc964ff passes while 6f9619ff, 12 or null fail.
            return Guid.TryParseExact(licenseNumber, Extensions.LicenseNumberFormat, out _);
        }

        public string GetDataToPaste(string customerNumber, string licenseNumber)
        {
            // Produces two lines joined by the platform newline, with the customer number first.
            return $"Numer klienta: {customerNumber}{Environment.NewLine}Numer licencji: {licenseNumber}";
        }
    }
}
