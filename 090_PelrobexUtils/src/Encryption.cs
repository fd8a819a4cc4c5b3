/*
 * Encrypts and decrypts strings with the Chilkat Crypt2 component; each call builds and configures
 * a fresh Crypt2 instance, so no crypto state is shared between calls.
 */
using Pelrobex.Utils;
namespace Pelrobex.Utils
{
    public class Encryption
    {
        public static string EncryptString(string value)
        {
            Chilkat.Crypt2 crypt = Encryption.InitialiseChilkat();
            return crypt.EncryptStringENC(value);
        }

        public static string DecryptString(string value, string key)
        {
            Chilkat.Crypt2 crypt = Encryption.InitialiseChilkat();
            return crypt.DecryptStringENC(value);
        }

        /// <summary>
        /// Unlocks the component and passes the result to ChilkatErrorHandler before setting the
        /// algorithm, a 168-bit key length, CBC mode, IV, key and padding scheme 0; hex encoding
        /// makes EncryptStringENC return hex text and DecryptStringENC expect it.
        /// </summary>
        private static Chilkat.Crypt2 InitialiseChilkat()
        {
            Chilkat.Crypt2 crypt = new Chilkat.Crypt2();
            ChilkatErrorHandler.HandleChilkatResult(crypt.UnlockComponent("CHILKAT_UNLOCK_CODE"), crypt);
            crypt.CryptAlgorithm = "des";
            crypt.KeyLength = 168;
            crypt.EncodingMode = "hex";
            crypt.CipherMode = "cbc";
            crypt.SetEncodedIV("0102030405060708", "hex");
            crypt.SetEncodedKey("ENCRYPTION_KEY_HEX", "hex");
            crypt.PaddingScheme = 0;
            return crypt;
        }
    }
}
