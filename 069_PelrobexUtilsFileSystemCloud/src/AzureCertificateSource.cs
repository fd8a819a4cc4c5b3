/*
 * Holds where a client certificate lives and loads it with its private key. Load dispatches on
 * Kind to a PFX file, a base64 PFX held in configuration, or the My store at StoreLocation. Each
 * loader first checks that its own property is set, then throws InvalidOperationException if the
 * certificate has no private key. Only the properties matching Kind are read.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils.FileSystem.Cloud
{
    public class AzureCertificateSource
    {
        /// <summary>
        /// These storage flags are passed only when loading the embedded PFX; the file loader uses
        /// the default flags.
        /// </summary>
        private const X509KeyStorageFlags EPHEMERAL_KEY_SET = (X509KeyStorageFlags)0x20;

        //
        // What type of source the certificate comes from.
        // Limiting it into three sources. 
        // 
        public CertSourceKind Kind { get; set; }

        //
        // Where the certificate resides.
        //
        public string PfxPath { get; set; }
        /// <summary>
        /// Both PFX kinds use Password, and the store kind ignores it.
        /// </summary>
        public string Password { get; set; }
        public string Thumbprint { get; set; }
        public string PfxBase64 { get; set; }
        /// <summary>
        /// Only the WindowsStore kind reads StoreLocation.
        /// </summary>
        public StoreLocation StoreLocation { get; set; } = StoreLocation.CurrentUser;

        //
        // Load the certificate from the source.
        //
        public X509Certificate2 Load()
        {
            switch (Kind)
            {
                case CertSourceKind.PfxFile:
                    return LoadFromPfx();
                case CertSourceKind.WindowsStore:
                    return LoadFromWindowsStore();
                case CertSourceKind.EmbeddedPfx:
                    return LoadFromEmbeddedPfx();
                default:
                    // Reached for any Kind value outside the three handled ones.
                    throw new ArgumentOutOfRangeException("Kind", Kind, "Unsupported certificate source kind.");
            }
        }

        //
        // Load the certificate from the specified path.
        //
        private X509Certificate2 LoadFromPfx()
        {
            if (string.IsNullOrWhiteSpace(PfxPath))
            {
                throw new ArgumentException("PfxPath is required when Kind is PfxFile.", "PfxPath");
            }

            var certificate = new X509Certificate2(PfxPath, Password);
            if (!certificate.HasPrivateKey)
            {
                throw new InvalidOperationException("The certificate at '" + PfxPath + "' does not contain a private key.");
            }

            return certificate;
        }

        //
        // Load the certificate from the configuration file.
        // 
        private X509Certificate2 LoadFromEmbeddedPfx()
        {
            if (string.IsNullOrWhiteSpace(PfxBase64))
            {
                throw new ArgumentException("PfxBase64 is required when Kind is EmbeddedPfx.", "PfxBase64");
            }

            byte[] bytes;
            try
            {
                // A malformed string is rethrown as ArgumentException naming PfxBase64, with the
                // FormatException kept as the inner exception.
                bytes = Convert.FromBase64String(PfxBase64);
            }
            catch (FormatException ex)
            {
                throw new ArgumentException("PfxBase64 is not valid base64.", "PfxBase64", ex);
            }

            var certificate = new X509Certificate2(bytes, Password, EPHEMERAL_KEY_SET);
            if (!certificate.HasPrivateKey)
            {
                throw new InvalidOperationException("The embedded PFX does not contain a private key.");
            }

            return certificate;
        }

        //
        // Load the certificate from the Windows Store.
        //
        private X509Certificate2 LoadFromWindowsStore()
        {
            if (string.IsNullOrWhiteSpace(Thumbprint))
            {
                throw new ArgumentException("Thumbprint is required when Kind is WindowsStore.", "Thumbprint");
            }

            // Spaces and colons are removed and letters upper-cased, so "ab:cd ef" is searched as
            // "ABCDEF".
            string normalized = Thumbprint.Replace(" ", string.Empty).Replace(":", string.Empty).ToUpperInvariant();

            var store = new X509Store(StoreName.My, StoreLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // Passing false matches certificates whether or not they are valid. When several
                // match, the first is used.
                X509Certificate2Collection matches = store.Certificates.Find(
                    X509FindType.FindByThumbprint, normalized, false);

                if (matches.Count == 0)
                {
                    throw new InvalidOperationException(string.Format(
                        "No certificate with thumbprint '{0}' found in {1}/My.", normalized, StoreLocation));
                }

                X509Certificate2 certificate = matches[0];
                if (!certificate.HasPrivateKey)
                {
                    throw new InvalidOperationException("The certificate with thumbprint '" + normalized + "' has no accessible private key.");
                }

                return certificate;
            }
            finally
            {
                // The finally block closes the store on every path, including the not-found and
                // no-private-key throws.
                store.Close();
            }
        }
    }
}
