// Stand-in for Chilkat (ChilkatDnCore), which is not served: Rsa, PrivateKey and PublicKey, handed
// on to BouncyCastle. Keys pass between them as .NET RSAKeyValue XML; PrivateKey also reads and
// writes PKCS#8 PEM (encrypted with a password, or not). Rsa encrypts one PKCS#1 v1.5 block per
// string (UTF-8), with the public key or, when asked, the private key, and returns it in base64.
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Chilkat
{
    public class Rsa
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private RsaKeyParameters _publicKey;
        private RsaPrivateCrtKeyParameters _privateKey;

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        /// <summary>
        /// The unlock code is ignored and true is always returned; Chilkat checks the code it is
        /// given.
        /// </summary>
        public bool UnlockComponent(string unlockCode)
        {
            _log.Begin("UnlockComponent");
            _log.Info("stand-in: nothing to unlock");
            return true;
        }

        public bool GenerateKey(int numBits)
        {
            return Run("GenerateKey", () =>
            {
                var generator = new RsaKeyPairGenerator();
                generator.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(65537), new SecureRandom(), numBits, 100));
                var pair = generator.GenerateKeyPair();
                _privateKey = (RsaPrivateCrtKeyParameters)pair.Private;
                _publicKey = (RsaKeyParameters)pair.Public;
            });
        }

        public string ExportPrivateKey()
        {
            string xml = null;
            Run("ExportPrivateKey", () => xml = RsaXml.ToXml(_privateKey ?? throw new InvalidOperationException("No private key")));
            return xml;
        }

        public string ExportPublicKey()
        {
            string xml = null;
            Run("ExportPublicKey", () => xml = RsaXml.ToXml(_publicKey ?? throw new InvalidOperationException("No public key")));
            return xml;
        }

        public bool ImportPublicKey(string keyStr)
        {
            return Run("ImportPublicKey", () =>
            {
                var key = RsaXml.Parse(keyStr);
                _publicKey = new RsaKeyParameters(false, key.Modulus, key is RsaPrivateCrtKeyParameters crt ? crt.PublicExponent : key.Exponent);
            });
        }

        public bool ImportPrivateKey(string keyStr)
        {
            return Run("ImportPrivateKey", () =>
            {
                _privateKey = RsaXml.Parse(keyStr) as RsaPrivateCrtKeyParameters ?? throw new InvalidOperationException("The XML holds no private key");
                _publicKey = new RsaKeyParameters(false, _privateKey.Modulus, _privateKey.PublicExponent);
            });
        }

        public string EncryptStringENC(string str, bool bUsePrivateKey)
        {
            string result = null;
            Run("EncryptStringENC", () =>
            {
                var data = Encoding.UTF8.GetBytes(str);
                result = Convert.ToBase64String(Cipher(true, bUsePrivateKey).ProcessBlock(data, 0, data.Length));
            });
            return result;
        }

        public string DecryptStringENC(string str, bool bUsePrivateKey)
        {
            string result = null;
            Run("DecryptStringENC", () =>
            {
                var data = Convert.FromBase64String(str);
                result = Encoding.UTF8.GetString(Cipher(false, bUsePrivateKey).ProcessBlock(data, 0, data.Length));
            });
            return result;
        }

        private IAsymmetricBlockCipher Cipher(bool forEncryption, bool usePrivateKey)
        {
            var key = usePrivateKey ? _privateKey : _publicKey;
            if (key == null) throw new InvalidOperationException(usePrivateKey ? "No private key" : "No public key");
            var cipher = new Pkcs1Encoding(new RsaEngine());
            cipher.Init(forEncryption, key);
            return cipher;
        }

        private bool Run(string method, Action action)
        {
            _log.Begin(method);
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }
    }

    public class PrivateKey
    {
        private readonly ChilkatLog _log = new ChilkatLog();
        private RsaPrivateCrtKeyParameters _key;

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        public bool LoadXml(string xml)
        {
            _log.Begin("LoadXml");
            try
            {
                _key = RsaXml.Parse(xml) as RsaPrivateCrtKeyParameters ?? throw new InvalidOperationException("The XML holds no private key");
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }

        /// <summary>Loads a PEM private key (PKCS#8 or PKCS#1), encrypted with the password.</summary>
        public bool LoadEncryptedPem(string pemStr, string password)
        {
            _log.Begin("LoadEncryptedPem");
            try
            {
                var read = new PemReader(new StringReader(pemStr), new Password(password)).ReadObject();
                var key = (read as AsymmetricCipherKeyPair)?.Private ?? read as AsymmetricKeyParameter;
                _key = key as RsaPrivateCrtKeyParameters ?? throw new InvalidOperationException("The PEM holds no RSA private key");
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }

        public string GetXml()
        {
            return _key == null ? null : RsaXml.ToXml(_key);
        }

        public string GetPkcs8Pem()
        {
            return _key == null ? null : Pem(new Pkcs8Generator(_key));
        }

        public string GetPkcs8EncryptedPem(string password)
        {
            return _key == null ? null : Pem(new Pkcs8Generator(_key, Pkcs8Generator.PbeSha1_3DES) { Password = password.ToCharArray() });
        }

        private static string Pem(Pkcs8Generator generator)
        {
            using (var text = new StringWriter())
            {
                var writer = new PemWriter(text);
                writer.WriteObject(generator);
                writer.Writer.Flush();
                return text.ToString();
            }
        }

        private sealed class Password : IPasswordFinder
        {
            private readonly string _password;

            public Password(string password)
            {
                _password = password;
            }

            public char[] GetPassword()
            {
                return (_password ?? string.Empty).ToCharArray();
            }
        }
    }

    public class PublicKey
    {
        private readonly ChilkatLog _log = new ChilkatLog();

        public string LastErrorText { get { return _log.Text; } }
        public string LastErrorXml { get { return _log.Xml; } }

        /// <summary>
        /// The key is parsed only to report whether the XML is readable and is then dropped, so
        /// this stub keeps no key; Chilkat's PublicKey holds the loaded key.
        /// </summary>
        public bool LoadXml(string xml)
        {
            _log.Begin("LoadXml");
            try
            {
                RsaXml.Parse(xml);
                return true;
            }
            catch (Exception ex)
            {
                return _log.Fail(ex);
            }
        }
    }

    /// <summary>RSA keys in the .NET RSAKeyValue XML form (base64 big-endian fields, fixed widths).</summary>
    internal static class RsaXml
    {
        public static string ToXml(RsaKeyParameters key)
        {
            var size = key.Modulus.ToByteArrayUnsigned().Length;
            var half = (size + 1) / 2;
            var crt = key as RsaPrivateCrtKeyParameters;
            var xml = new XElement("RSAKeyValue", Field("Modulus", key.Modulus, size), Field("Exponent", crt != null ? crt.PublicExponent : key.Exponent, 0));
            if (crt != null)
                xml.Add(Field("P", crt.P, half), Field("Q", crt.Q, half), Field("DP", crt.DP, half), Field("DQ", crt.DQ, half),
                    Field("InverseQ", crt.QInv, half), Field("D", crt.Exponent, size));
            return xml.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>A private key when the XML holds D and the CRT fields, else a public key.</summary>
        public static RsaKeyParameters Parse(string xml)
        {
            var root = XElement.Parse(xml);
            Func<string, BigInteger> value = name =>
            {
                var element = root.Element(name);
                return element == null ? null : new BigInteger(1, Convert.FromBase64String(element.Value.Trim()));
            };
            var modulus = value("Modulus") ?? throw new FormatException("RSA key XML has no Modulus");
            var exponent = value("Exponent") ?? throw new FormatException("RSA key XML has no Exponent");
            var d = value("D");
            if (d == null) return new RsaKeyParameters(false, modulus, exponent);
            return new RsaPrivateCrtKeyParameters(modulus, exponent, d, value("P"), value("Q"), value("DP"), value("DQ"), value("InverseQ"));
        }

        private static XElement Field(string name, BigInteger number, int width)
        {
            var bytes = number.ToByteArrayUnsigned();
            if (bytes.Length < width)
            {
                var padded = new byte[width];
                Buffer.BlockCopy(bytes, 0, padded, width - bytes.Length, bytes.Length);
                bytes = padded;
            }
            return new XElement(name, Convert.ToBase64String(bytes));
        }
    }
}
