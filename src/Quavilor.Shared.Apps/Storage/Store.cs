/*
 * Holds the one registered IStorage and reads or writes single encrypted option values, keyed by a
 * StoreOptionEnum member converted to its integer value. Every member except Register and
 * InitResult throws ArgumentNullException until a non-null storage has been registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quavilor.Shared.Apps.Storage.DTO;
using Quavilor.Shared.Apps.Tools;

namespace Quavilor.Shared.Apps.Storage
{
    public static class Store
    {
        private static IStorage _storage;

        public static bool InitResult { get; private set; }

        public static void Register(IStorage storage)
        {
            _storage = storage;
            InitResult = _storage != null;
        }

        public static string Error
        {
            get
            {
                if (_storage == null)
                {
                    throw new ArgumentNullException(nameof(IStorage));
                }

                return _storage.Error;
            }
        }

        internal static async Task<string> GetStoreValueAsync(StoreOptionEnum storeOption)
        {
            if (_storage == null)
            {
                throw new ArgumentNullException(nameof(IStorage));
            }

            int idOwner = Convert.ToInt32(storeOption);
            DtoRefreshResult result = await _storage.RefreshOptionsAsync(idOwner);

            // A failed storage read gives null, while an option with no row gives an empty string;
            // otherwise the first row's Value is decrypted.
            if (!result.Success)
            {
                return null;
            }

            DtoStoreOption option = result.Results.FirstOrDefault();
            return option == null ? string.Empty : option.Value.Decrypt();
        }

        internal static async Task<bool> SetStoreValueAsync(StoreOptionEnum storeOption, string value)
        {
            if (_storage == null)
            {
                throw new ArgumentNullException(nameof(IStorage));
            }

            int idOwner = Convert.ToInt32(storeOption);

            // The value is stored after Crypt, which is why reads pass it through Decrypt; the
            // method returns the storage's upsert result.
            DtoStoreOption option = new DtoStoreOption
            {
                IdOwner = idOwner,
                Value = value.Crypt()
            };

            return await _storage.UpsertOptionsAsync(new List<DtoStoreOption>() { option });
        }
    }
}
