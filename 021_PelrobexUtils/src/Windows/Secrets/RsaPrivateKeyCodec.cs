using System.Security.Cryptography;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;


namespace Pelrobex.Utils.Windows.Secrets
{
    /// <summary>
    /// Converts an RSA private key to and from the DER-encoded PKCS#8 form, using BouncyCastle for the encoding.
    /// </summary>
    public static class RsaPrivateKeyCodec
    {
        // Exports the private parameters, including the CRT components.
        public static byte[] ToPkcs8(RSA rsa)
        {
            AsymmetricKeyParameter privateKey = DotNetUtilities.GetRsaKeyPair(rsa.ExportParameters(true)).Private;
            return PrivateKeyInfoFactory.CreatePrivateKeyInfo(privateKey).GetDerEncoded();
        }

        public static RSA FromPkcs8(byte[] pkcs8)
        {
            // The cast throws for keys that are not RSA, or RSA keys stored without the CRT
            // components.
            RsaPrivateCrtKeyParameters privateKey = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(pkcs8);
            // The caller owns the returned instance and must dispose it.
            RSA rsa = RSA.Create();
            rsa.ImportParameters(DotNetUtilities.ToRSAParameters(privateKey));
            return rsa;
        }
    }
}
