/*
 * Encrypts and decrypts strings as base64 AES-GCM packets, using one key derived once from a
 * constant. It also copies strings into read-only SecureString instances. Crypt output is the only
 * format Decrypt reads back.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Quavilor.Shared.Apps.Tools
{
    /// <summary>
    /// AES-GCM with the library's own key: a changed value does not decrypt (CryptographicException)
    /// </summary>
    public static class SimpleCryptExtension
    {
        private const int NonceSize = 12;
        private const int TagSize = 16;
        /// <summary>
        /// SHA-256 gives exactly the 32 bytes that AES-256 needs.
        /// </summary>
        private static readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes("Quavilor.Shared.Apps.SimpleCrypt"));

        public static string Crypt(this string value)
        {
            var plain = Encoding.UTF8.GetBytes(value);
            // The layout is a 12-byte nonce, then a 16-byte tag, then ciphertext as long as the
            // UTF-8 plaintext; 5 plaintext bytes become 33, which encode to 44 base64 characters.
            var data = new byte[NonceSize + TagSize + plain.Length];
            // A fresh random nonce is drawn on each call, so the same text encrypts differently
            // each time.
            RandomNumberGenerator.Fill(data.AsSpan(0, NonceSize));

            using (var aes = new AesGcm(_key, TagSize))
            {
                aes.Encrypt(data.AsSpan(0, NonceSize), plain, data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize));
            }
            return Convert.ToBase64String(data);
        }

        public static string Decrypt(this string value)
        {
            try
            {
                var data = Convert.FromBase64String(value);
                // Input shorter than 28 bytes gives a negative length and throws
                // OverflowException, which the catch wraps in a CryptographicException just as it
                // wraps bad base64.
                var plain = new byte[data.Length - NonceSize - TagSize];

                using (var aes = new AesGcm(_key, TagSize))
                {
                    // A changed byte fails the tag check with a CryptographicException subtype,
                    // which the filter lets through unwrapped.
                    aes.Decrypt(data.AsSpan(0, NonceSize), data.AsSpan(NonceSize + TagSize), data.AsSpan(NonceSize, TagSize), plain);
                }
                return Encoding.UTF8.GetString(plain);
            }
            catch (Exception ex) when (ex is not CryptographicException)
            {
                throw new CryptographicException("Niepoprawne dane zaszyfrowane", ex);
            }
        }

        public static SecureString ToSecureString(this string value)
        {
            var rv = new SecureString();
            foreach (var c in value)
            {
                rv.AppendChar(c);
            }
            // Once read-only, the SecureString can no longer be changed by the caller.
            rv.MakeReadOnly();
            return rv;
        }
    }
}
