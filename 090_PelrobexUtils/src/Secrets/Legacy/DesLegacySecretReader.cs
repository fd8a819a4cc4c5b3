/*
 * Reads legacy single-DES hex values. CanRead decides by the value's shape alone and ignores the
 * context. Read checks that shape again before decrypting, and reports any decryption error as a
 * SecretProtectionException.
 */
using System;
using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Utils.Secrets.Legacy
{
    /// <summary>
    /// Reads the existing single DES "Encryption" hex blobs.
    /// </summary>
    public sealed class DesLegacySecretReader : ILegacySecretReader
    {
        public bool CanRead(string value, SecretContext context)
        {
            return LegacyValue.LooksLikeDesHex(value);
        }

        public string Read(string value, SecretContext context)
        {
            // A value of the wrong shape raises a format error rather than a decryption failure.
            if (!CanRead(value, context))
                throw new SecretEnvelopeFormatException("Value is not shaped like a legacy DES hex ciphertext.");

            try
            {
                return Encryption.DecryptString(value, string.Empty);
            }
            catch (Exception ex)
            {
                // Wrapping every exception in one type lets ReadMixed catch it and fall back to
                // treating the value as clear text.
                throw new SecretProtectionException("Legacy DES decryption failed.", ex);
            }
        }
    }
}
