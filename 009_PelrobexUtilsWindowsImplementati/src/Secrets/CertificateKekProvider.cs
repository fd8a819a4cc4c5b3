using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.Utils.Windows.Secrets
{
    /// <summary>
    /// A key-encryption key held in a certificate of the certificate store: data keys are wrapped
    /// with the certificate's RSA public key and unwrapped with its private key. The locator is
    /// "cert:" followed by the certificate's thumbprint.
    /// </summary>
    /// <remarks>
    /// OAEP with SHA-1 is the OAEP that both .NET and Mono's RSA provide, so keys wrapped by one
    /// runtime unwrap on the other.
    /// </remarks>
    public sealed class CertificateKekProvider : IKekProvider
    {
        public const string LOCATOR_SCHEME = "cert:";

        private readonly ICertificateStore _certificateStore;
        private readonly string _thumbprint;

        public CertificateKekProvider(ICertificateStore certificateStore, string thumbprint)
        {
            _certificateStore = certificateStore ?? throw new ArgumentNullException("certificateStore");
            _thumbprint = String.IsNullOrWhiteSpace(thumbprint) ? throw new ArgumentException("A thumbprint must be supplied.", "thumbprint") : thumbprint;
        }

        /// <summary>
        /// The thumbprint a "cert:" locator names, or null for a locator of any other scheme.
        /// </summary>
        public static string ThumbprintFrom(string locator)
        {
            if (locator == null || !locator.StartsWith(LOCATOR_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string thumbprint = locator.Substring(LOCATOR_SCHEME.Length).Trim();
            return thumbprint.Length == 0 ? null : thumbprint;
        }

        public string Locator
        {
            get { return LOCATOR_SCHEME + _thumbprint; }
        }

        public bool IsAvailable
        {
            get
            {
                X509Certificate2 certificate = _certificateStore.Find(_thumbprint);
                return certificate != null && certificate.HasPrivateKey;
            }
        }

        public byte[] WrapKey(byte[] key)
        {
            using (RSA rsa = Certificate().GetRSAPublicKey())
            {
                return rsa.Encrypt(key, RSAEncryptionPadding.OaepSHA1);
            }
        }

        public byte[] UnwrapKey(byte[] wrappedKey)
        {
            using (RSA rsa = Certificate().GetRSAPrivateKey())
            {
                if (rsa == null)
                {
                    throw new SecretKeyUnavailableException(Locator, "the certificate has no private key on this server");
                }

                return rsa.Decrypt(wrappedKey, RSAEncryptionPadding.OaepSHA1);
            }
        }

        private X509Certificate2 Certificate()
        {
            return _certificateStore.Find(_thumbprint)
                ?? throw new SecretKeyUnavailableException(Locator, "the certificate is not in the local machine store");
        }
    }
}
