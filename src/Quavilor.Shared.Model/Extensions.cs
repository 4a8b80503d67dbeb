using System;

namespace Quavilor.Shared.Model
{
    public static class Extensions
    {
        /// <summary>
        /// A licence number is a GUID written with hyphens
        /// </summary>
        public const string LicenseNumberFormat = "D";

        public static Guid FromLicenseNumber(this string licenseNumber)
        {
            // Any other layout throws FormatException, and null throws ArgumentNullException.
            return Guid.ParseExact(licenseNumber, LicenseNumberFormat);
        }
    }
}
