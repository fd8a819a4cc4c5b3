/*
 * Implements that contract against the store named "My". Each call opens a new
 * MachineCertificateStore and disposes it before returning, so no state is kept between calls.
 * Searches use validOnly false, so expired or untrusted certificates still match.
 */
using System;
using System.Security.Cryptography.X509Certificates;


namespace Pelrobex.Utils.Windows.Secrets
{
    public sealed class LocalMachineCertificateStore : ICertificateStore
    {
        public X509Certificate2 Find(string thumbprint)
        {
            // A null, empty or whitespace thumbprint returns null without opening the store.
            if (String.IsNullOrWhiteSpace(thumbprint))
            {
                return null;
            }

            using (MachineCertificateStore store = MachineCertificateStore.Open(nameof(StoreName.My), OpenFlags.ReadOnly))
            {
                X509Certificate2Collection matches = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, validOnly: false);

                // When several certificates match, the first one is returned.
                return matches.Count == 0
                    ? null
                    : matches[0];
            }
        }

        public void Add(X509Certificate2 certificate)
        {
            using (MachineCertificateStore store = MachineCertificateStore.Open(nameof(StoreName.My), OpenFlags.ReadWrite))
            {
                store.Add(certificate);
            }
        }

        public bool Remove(string thumbprint)
        {
            using (MachineCertificateStore store = MachineCertificateStore.Open(nameof(StoreName.My), OpenFlags.ReadWrite))
            {
                X509Certificate2Collection matches = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, validOnly: false);

                if (matches.Count == 0)
                {
                    return false;
                }

                // Every match is removed, not only the first. True means at least one certificate
                // was removed.
                store.RemoveRange(matches);
                return true;
            }
        }
    }
}
