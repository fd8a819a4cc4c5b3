/*
 * Encrypts and decrypts text with AES in base64 form: Encrypt turns UTF-8 text into base64
 * ciphertext and Decrypt reverses it, both through Transform, which accepts only the names aes,
 * base64 and ecb and throws NotSupportedException for anything else.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Pelrobex.Utils.Cryptography
{
    /// <summary>
    /// Symmetric encryption of the licence file: AES in ECB mode, the text in base64, the key taken as
    /// its UTF-8 bytes (keyLength bits). Other algorithms, modes and encodings are not used.
    /// </summary>
    internal static class CryptUtil
    {
        public static string Encrypt(string algorithm, int keyLength, string encoding, string cipherMode, string iv, string key, string data)
        {
            return Convert.ToBase64String(Transform(true, algorithm, keyLength, encoding, cipherMode, key, Encoding.UTF8.GetBytes(data)));
        }

        public static string Decrypt(string algorithm, int keyLength, string encoding, string cipherMode, string iv, string key, string data)
        {
            return Encoding.UTF8.GetString(Transform(false, algorithm, keyLength, encoding, cipherMode, key, Convert.FromBase64String(data)));
        }

        private static byte[] Transform(bool encrypt, string algorithm, int keyLength, string encoding, string cipherMode, string key, byte[] data)
        {
            // The names are compared exactly, so "AES" or "ECB" is rejected.
            if (algorithm != "aes" || encoding != "base64" || cipherMode != "ecb")
            {
                throw new NotSupportedException(string.Format("{0}/{1}/{2} is not supported.", algorithm, cipherMode, encoding));
            }
            using (Aes aes = Aes.Create())
            {
                aes.KeySize = keyLength;
                aes.Mode = CipherMode.ECB;
                // The key is the key text's UTF-8 bytes, so their count must be a valid AES key
                // size; e.g. 32 ASCII characters give 32 bytes, a 256-bit key.
                aes.Key = Encoding.UTF8.GetBytes(key);
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    // The whole input goes through one final-block call, which adds or removes the
                    // padding.
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
