/*
 * Customer and license identity stored with each license. It holds the numbers from the client
 * credentials, the names, the child customers, and the app keys info kept as a serialized string
 * passed through SimpleCryptExtension.Crypt.
 */
using System;
using System.Collections.Generic;
using Quavilor.ApiMgmt.Client;
using Quavilor.ApiMgmt.Client.ViewModels;
using Quavilor.Shared.Apps.Storage;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.LicenseSystem.Model
{
    public class AuthInfo
    {
        public String CustomerNumber { get; set; }
        public String LicenseNumber { get; set; }

        public Int32 LicenseId { get; set; }
        public String CustomerName { get; set; }

        public String ParentName { get; set; }
        public String ParentNumber { get; set; }
        public String AppKeysInfo { get; set; }

        public List<CustomerChild> CustomerChildren { get; set; }

        /// <summary>
        /// The children list is assigned by reference, not copied.
        /// </summary>
        public void CopyFrom(ClientCredentials clientCredentials, Int32 licenseId, String customerName, String parentName, List<CustomerChild> customerChildren, KeysInfo keysInfo)
        {
            ParentNumber = clientCredentials.ParentNumber;
            CustomerNumber = clientCredentials.CustomerNumber;
            LicenseNumber = clientCredentials.LicenseNumber;

            LicenseId = licenseId;
            CustomerName = customerName;
            ParentName = parentName;
            CustomerChildren = customerChildren;
            SetKeysInfo(keysInfo);
        }

        /// <summary>
        /// Serializes keysInfo to a string and stores the output of SimpleCryptExtension.Crypt for
        /// it; a null argument leaves AppKeysInfo unchanged.
        /// </summary>
        public void SetKeysInfo(KeysInfo keysInfo)
        {
            if (keysInfo == null)
                return;

            var keysInfoStr = String.Empty;
            ObjectSerializers.WriteToString(ref keysInfoStr, keysInfo);
            this.AppKeysInfo = SimpleCryptExtension.Crypt(keysInfoStr);

        }
    }
}
