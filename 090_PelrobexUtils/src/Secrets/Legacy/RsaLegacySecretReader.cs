/*
 * Recognises legacy RSA ciphertext by its Base64 shape and hands decryption to the on-premise key
 * administrator. CanRead depends on the string alone, not on the context. Read wraps any failure
 * as a SecretProtectionException.
 */
using System;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Utils.Secrets.Legacy
{
    /// <summary>
    /// Decrypts legacy RSA ciphertext through the on-premise key administrator.
    /// </summary>
    public sealed class RsaLegacySecretReader : ILegacySecretReader
    {
        // 1024-bit keys produce 128-byte blocks.
        private const int RSA_BLOCK_BYTES = 128;

        private readonly IOnPremiseKeyAdmin _keyAdmin;

        /// <param name="keyAdmin">The platform's on-premise key administrator.</param>
        public RsaLegacySecretReader(IOnPremiseKeyAdmin keyAdmin)
        {
            _keyAdmin = keyAdmin ?? throw new ArgumentNullException(nameof(keyAdmin));
        }

        public bool CanRead(string value, SecretContext context)
        {
            return LooksLikeRsaBlocks(value);
        }

        public string Read(string value, SecretContext context)
        {
            if (!CanRead(value, context))
                throw new SecretEnvelopeFormatException("Value is not shaped like a legacy RSA ciphertext.");

            try
            {
                // Decryption is entirely delegated, and this class holds no key itself.
                return _keyAdmin.DecryptLegacyRsa(value);
            }
            catch (Exception ex)
            {
                throw new SecretProtectionException("Legacy RSA decryption failed.", ex);
            }
        }

        /// <summary>
        /// True when <paramref name="value"/> is Base64 whose decode is a whole, non-zero number
        /// of RSA blocks.
        /// </summary>
        public static bool LooksLikeRsaBlocks(string value)
        {
            // Base64 text always comes in 4-character quanta, so any other length is rejected at
            // once.
            if (string.IsNullOrEmpty(value) || (value.Length % 4) != 0) return false;

            int padding = 0;

            foreach (char character in value)
            {
                bool alphabet = (character >= 'A' && character <= 'Z')
                             || (character >= 'a' && character <= 'z')
                             || (character >= '0' && character <= '9')
                             || character == '+'
                             || character == '/';

                // Once an '=' is seen, any later non-padding character fails the check, so padding
                // can only trail.
                if (character == '=')
                {
                    padding++;
                }
                else if (!alphabet || padding > 0)
                {
                    return false;
                }
            }

            // For example, 128 bytes encode to 172 characters with one '=': 172*3/4 = 129, minus
            // 1, gives 128.
            int decodedLength = (value.Length * 3 / 4) - padding;

            // The positive-length test rejects strings that are all padding, such as "====".
            return decodedLength > 0 && (decodedLength % RSA_BLOCK_BYTES) == 0;
        }
    }
}
