/*
 * Loads an X.509 certificate with a private key from one of three sources chosen by Kind: a PFX
 * file at PfxPath, base64-encoded PFX bytes in PfxBase64, or the personal (My) store at
 * StoreLocation, found by Thumbprint. Load hands off to one private loader. That loader first
 * checks the property it needs and throws ArgumentException if it is blank. After loading, it
 * throws InvalidOperationException if the certificate has no private key. The selected Kind reads
 * only its own properties and ignores the rest.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    public class OneDriveCertificateSource
    {
        public CertSourceKind Kind { get; set; }

        public string PfxPath { get; set; }

        /// <summary>
        /// Both PFX kinds use this password; the WindowsStore kind ignores it.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Only the WindowsStore kind reads this; it defaults to the current user's store.
        /// </summary>
        public StoreLocation StoreLocation { get; set; } = StoreLocation.CurrentUser;

        public string Thumbprint { get; set; }

        public string PfxBase64 { get; set; }

        /// <summary>
        /// Only the embedded-PFX loader passes this flag; the file loader uses the constructor's
        /// default key storage flags.
        /// </summary>
        private const X509KeyStorageFlags EPHEMERAL_KEYSET = (X509KeyStorageFlags)32u;

        /// <summary>
        /// Loads the configured certificate. Caller owns and disposes the returned instance.
        /// </summary>
        public X509Certificate2 Load()
        {
            // Any Kind outside the three listed, such as an undefined value cast to the enum,
            // throws ArgumentOutOfRangeException.
            switch (Kind)
            {
                case CertSourceKind.PfxFile:
                    return LoadFromPfx();
                case CertSourceKind.WindowsStore:
                    return LoadFromWindowsStore();
                case CertSourceKind.EmbeddedPfx:
                    return LoadFromEmbeddedPfx();
                default:
                    throw new ArgumentOutOfRangeException(nameof(Kind), Kind, "Unsupported certificate source kind.");
            }
        }

        private X509Certificate2 LoadFromPfx()
        {
            if (string.IsNullOrWhiteSpace(PfxPath))
            {
                throw new ArgumentException("PfxPath is required when Kind is PfxFile.", nameof(PfxPath));
            }

            X509Certificate2 cert = new X509Certificate2(PfxPath, Password);
            if (!cert.HasPrivateKey)
            {
                throw new InvalidOperationException($"The certificate at '{PfxPath}' does not contain a private key.");
            }

            return cert;
        }

        private X509Certificate2 LoadFromEmbeddedPfx()
        {
            if (string.IsNullOrWhiteSpace(PfxBase64))
            {
                throw new ArgumentException("PfxBase64 is required when Kind is EmbeddedPfx.", nameof(PfxBase64));
            }

            byte[] rawData;
            try
            {
                rawData = Convert.FromBase64String(PfxBase64);
            }
            catch (FormatException ex)
            {
                // A malformed string is rethrown as ArgumentException naming PfxBase64, with the
                // FormatException as its inner exception.
                throw new ArgumentException("PfxBase64 is not valid base64.", nameof(PfxBase64), ex);
            }

            X509Certificate2 cert = new X509Certificate2(rawData, Password, EPHEMERAL_KEYSET);
            if (!cert.HasPrivateKey)
            {
                throw new InvalidOperationException("The embedded PFX does not contain a private key.");
            }

            return cert;
        }

        private X509Certificate2 LoadFromWindowsStore()
        {
            if (string.IsNullOrWhiteSpace(Thumbprint))
            {
                throw new ArgumentException("Thumbprint is required when Kind is WindowsStore.", nameof(Thumbprint));
            }

            // Spaces and colons are removed and letters upper-cased before the search, so "ab:cd
            // 12" becomes "ABCD12".
            string normalized = Thumbprint.Replace(" ", string.Empty).Replace(":", string.Empty).ToUpperInvariant();
            X509Store store = new X509Store(StoreName.My, StoreLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // validOnly is false, so expired or untrusted certificates still match; when
                // several match, the first one is used.
                X509Certificate2Collection matches = store.Certificates.Find(X509FindType.FindByThumbprint, normalized, false);
                if (matches.Count == 0)
                {
                    throw new InvalidOperationException($"No certificate with thumbprint '{normalized}' found in {StoreLocation}/My.");
                }

                X509Certificate2 cert = matches[0];
                if (!cert.HasPrivateKey)
                {
                    throw new InvalidOperationException($"The certificate with thumbprint '{normalized}' has no accessible private key.");
                }

                return cert;
            }
            finally
            {
                // This runs whether the lookup returns or throws.
                store.Close();
            }
        }
    }
}
