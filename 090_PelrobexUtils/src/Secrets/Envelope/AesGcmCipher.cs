/*
 * Seals and opens byte arrays with AES-256-GCM through BouncyCastle, keeping the ciphertext and
 * the tag as separate arrays. Encrypt and Decrypt both build their cipher through CreateCipher,
 * which checks the key length and binds the associated data. Decrypt must therefore get the same
 * key, IV and aad that Encrypt used. One shared SecureRandom supplies new IVs and keys, and
 * Decrypt reports a tag mismatch as SecretAuthenticationException.
 */
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace Pelrobex.Utils.Secrets.Envelope
{
    /// <summary>
    /// The one AEAD in the design: AES-256-GCM with associated data and a full 128-bit tag, through
    /// BouncyCastle.
    /// </summary>
    public static class AesGcmCipher
    {
        public const int KEY_LENGTH = 32;
        private const int TAG_BITS = 128;

        private static readonly SecureRandom _random = new SecureRandom();

        public static byte[] NewIv()
        {
            // Twelve bytes is the standard GCM nonce length, and a fresh random IV is drawn on
            // each call.
            var iv = new byte[12];
            _random.NextBytes(iv);
            return iv;
        }

        public static byte[] NewKey()
        {
            var key = new byte[KEY_LENGTH];
            _random.NextBytes(key);
            return key;
        }

        public static void Encrypt(byte[] key, byte[] iv, byte[] aad, byte[] plainText, out byte[] cipherText,
            out byte[] tag)
        {
            GcmBlockCipher cipher = CreateCipher(key, iv, aad, forEncryption: true);
            // For encryption, the output size is the plaintext length plus the 16-byte tag.
            var buffer = new byte[cipher.GetOutputSize(plainText.Length)];

            int length = cipher.ProcessBytes(plainText, 0, plainText.Length, buffer, 0);
            length += cipher.DoFinal(buffer, length);

            // BouncyCastle appends the 128-bit tag after the ciphertext, so the buffer is split at
            // its last 16 bytes. For example, a 20-byte plaintext gives 36 bytes, split into 20
            // and 16.
            int cipherTextLength = length - 16;
            cipherText = new byte[cipherTextLength];
            tag = new byte[16];
            Buffer.BlockCopy(buffer, 0, cipherText, 0, cipherTextLength);
            Buffer.BlockCopy(buffer, cipherTextLength, tag, 0, 16);
        }

        /// <exception cref="SecretAuthenticationException">The value, its context, or its key is wrong.</exception>
        public static byte[] Decrypt(byte[] key, byte[] iv, byte[] aad, byte[] cipherText, byte[] tag)
        {
            GcmBlockCipher cipher = CreateCipher(key, iv, aad, forEncryption: false);

            // The BouncyCastle decryptor expects the tag appended to the ciphertext, so the two
            // arrays are joined back in that order.
            var combined = new byte[cipherText.Length + tag.Length];
            Buffer.BlockCopy(cipherText, 0, combined, 0, cipherText.Length);
            Buffer.BlockCopy(tag, 0, combined, cipherText.Length, tag.Length);

            var buffer = new byte[cipher.GetOutputSize(combined.Length)];
            try
            {
                int length = cipher.ProcessBytes(combined, 0, combined.Length, buffer, 0);
                length += cipher.DoFinal(buffer, length);

                // The buffer is returned as it is when the output filled it. Otherwise it is
                // trimmed to the bytes actually written.
                if (length == buffer.Length)
                {
                    return buffer;
                }
                var result = new byte[length];
                Buffer.BlockCopy(buffer, 0, result, 0, length);
                return result;
            }
            catch (InvalidCipherTextException exception)
            {
                // BouncyCastle signals a failed tag check with InvalidCipherTextException. It is
                // wrapped so that callers catch one exception type.
                throw new SecretAuthenticationException(
                    "Authentication failed: the value, its context or its key is wrong.", exception);
            }
        }

        private static GcmBlockCipher CreateCipher(byte[] key, byte[] iv, byte[] aad, bool forEncryption)
        {
            if (key == null || key.Length != KEY_LENGTH)
            {
                throw new ArgumentException("Key must be " + KEY_LENGTH + " bytes.", nameof(key));
            }

            var cipher = new GcmBlockCipher(new AesEngine());
            // A null aad becomes an empty array, so null on one side and empty on the other still
            // authenticate.
            cipher.Init(forEncryption, new AeadParameters(new KeyParameter(key), TAG_BITS, iv, aad ?? new byte[0]));
            return cipher;
        }
    }
}
