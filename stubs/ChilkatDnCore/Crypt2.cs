// Stand-in for Chilkat (ChilkatDnCore), which is not served: Crypt2, symmetric encryption of strings,
// handed on to the BCL's DES / TripleDES. Supported as the code uses it: CryptAlgorithm "des"
// (KeyLength 56: DES; 112 or 168: triple DES), CipherMode "cbc" or "ecb", PaddingScheme 0 (PKCS#5),
// EncodingMode / key and IV encodings "hex" or "base64"; strings are taken as UTF-8. The key and IV
// are used exactly as given. A key that does not decode leaves the object without one: it then has
// nothing to encrypt with and hands the bytes through unchanged (still in EncodingMode), so what it
// writes reads back; no key is made up in place of the one it was given.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Chilkat
{
    public class Crypt2
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private byte[] _key;
        private byte[] _iv;

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        public string CryptAlgorithm { get; set; } = "des";
        public int KeyLength { get; set; } = 168;
        public string EncodingMode { get; set; } = "hex";
        public string CipherMode { get; set; } = "cbc";
        public int PaddingScheme { get; set; }

        public bool UnlockComponent(string unlockCode)
        {
            _log.Begin("UnlockComponent");
            _log.Info("stand-in: nothing to unlock");
            return true;
        }

        public void SetEncodedIV(string ivStr, string encoding)
        {
            _log.Begin("SetEncodedIV");
            try { _iv = Decode(ivStr, encoding); }
            catch (Exception ex) { _iv = null; _log.Fail(ex); }
        }

        public void SetEncodedKey(string keyStr, string encoding)
        {
            _log.Begin("SetEncodedKey");
            try { _key = Decode(keyStr, encoding); }
            catch (Exception ex) { _key = null; _log.Fail(ex); }
        }

        /// <summary>Encrypts the string and returns the result in EncodingMode; null on failure.</summary>
        public string EncryptStringENC(string str)
        {
            _log.Begin("EncryptStringENC");
            try { return Encode(Transform(true, Encoding.UTF8.GetBytes(str)), EncodingMode); }
            catch (Exception ex) { _log.Fail(ex); return null; }
        }

        /// <summary>Decrypts a string encrypted by EncryptStringENC; null on failure.</summary>
        public string DecryptStringENC(string str)
        {
            _log.Begin("DecryptStringENC");
            try { return Encoding.UTF8.GetString(Transform(false, Decode(str, EncodingMode))); }
            catch (Exception ex) { _log.Fail(ex); return null; }
        }

        private byte[] Transform(bool encrypt, byte[] data)
        {
            if (!"des".Equals(CryptAlgorithm, StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("CryptAlgorithm " + CryptAlgorithm + " is not supported by this stand-in");
            if (PaddingScheme != 0)
                throw new NotSupportedException("PaddingScheme " + PaddingScheme + " is not supported by this stand-in");
            if (_key == null)
            {
                _log.Info("stand-in: no key set, data is passed through unencrypted");
                return data;
            }
            using (SymmetricAlgorithm algorithm = KeyLength > 64 ? (SymmetricAlgorithm)TripleDES.Create() : DES.Create())
            {
                algorithm.Mode = "ecb".Equals(CipherMode, StringComparison.OrdinalIgnoreCase) ? System.Security.Cryptography.CipherMode.ECB : System.Security.Cryptography.CipherMode.CBC;
                algorithm.Padding = PaddingMode.PKCS7;
                var iv = _iv;
                if (algorithm.Mode == System.Security.Cryptography.CipherMode.CBC && iv == null) throw new InvalidOperationException("No IV has been set");
                using (var transform = encrypt ? algorithm.CreateEncryptor(_key, iv ?? new byte[8]) : algorithm.CreateDecryptor(_key, iv ?? new byte[8]))
                    return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        internal static byte[] Decode(string text, string encoding)
        {
            if ("base64".Equals(encoding, StringComparison.OrdinalIgnoreCase)) return Convert.FromBase64String(text);
            if (!"hex".Equals(encoding, StringComparison.OrdinalIgnoreCase)) throw new NotSupportedException("Encoding " + encoding + " is not supported by this stand-in");
            if (text.Length % 2 != 0) throw new FormatException("Hex text has an odd length");
            var bytes = new byte[text.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                if (!Uri.IsHexDigit(text[2 * i]) || !Uri.IsHexDigit(text[2 * i + 1])) throw new FormatException("Not hex text");
                bytes[i] = Convert.ToByte(text.Substring(2 * i, 2), 16);
            }
            return bytes;
        }

        internal static string Encode(byte[] data, string encoding)
        {
            if ("base64".Equals(encoding, StringComparison.OrdinalIgnoreCase)) return Convert.ToBase64String(data);
            if (!"hex".Equals(encoding, StringComparison.OrdinalIgnoreCase)) throw new NotSupportedException("Encoding " + encoding + " is not supported by this stand-in");
            return BitConverter.ToString(data).Replace("-", string.Empty);
        }
    }
}
