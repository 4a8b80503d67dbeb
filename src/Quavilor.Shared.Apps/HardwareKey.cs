/*
 * Static registry for the platform's IHardwareKey implementation. Once Register has been called at
 * startup, shared license code reads the hardware key and the hypervisor check result through it.
 */
using System;
using System.Threading.Tasks;

namespace Quavilor.Shared.Apps
{
    public static class HardwareKey
    {
        private static IHardwareKey _hardwareKey;

        public static void Register(IHardwareKey hardwareKey)
        {
            _hardwareKey = hardwareKey;
        }

        public static HypervisorCheckResult HypervisorResult
        {
            get
            {
                return _hardwareKey.HypervisorResult;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when no implementation is registered; otherwise awaits the
        /// registered one.
        /// </summary>
        internal static async Task<string> GetHardwareKeyAsync()
        {
            string rv;
            if (_hardwareKey != null)
            {
                rv = await _hardwareKey.GetHardwareKeyAsync();
            }
            else
            {
                throw new ArgumentNullException(nameof(IHardwareKey));
            }

            return rv;
        }
    }
}
