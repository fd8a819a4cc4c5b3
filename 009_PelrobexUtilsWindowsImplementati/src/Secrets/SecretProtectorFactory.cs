using System;

using Pelrobex.Utils.Model;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Windows.Secrets;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// Builds the Windows implementation of the protection service: the keys are held in SQL and
    /// the KEKs in local machine certificates.
    /// </summary>
    public static class SecretProtectorFactory
    {
        /// <summary>
        /// How long a recovered DEK is trusted before the stores are asked again.
        /// </summary>
        private static readonly TimeSpan DEK_CACHE_TTL = TimeSpan.FromMinutes(5);

        public static ISecretProtector Create(IConfigurationProvider configurationProvider)
        {
            // A null provider falls back to the Windows configuration, read lazily by the key
            // store on each use; it holds the connection string encrypted.
            IConfigurationProvider provider = configurationProvider ?? new WindowsConfigurationProvider();

            return Create(
                new SqlSecretKeyStore(() => Encryption.DecryptString(provider.DBConnectionStringDotNet, string.Empty)),
                new LocalMachineCertificateStore());
        }

        public static ISecretProtector Create(ISecretKeyStore keyStore, ICertificateStore certificateStore)
        {
            // Recovered DEKs are reused for DEK_CACHE_TTL, so a KEK or certificate change can take
            // up to five minutes to be seen.
            return new LocalSecretProtector(
                new DekResolver(
                    keyStore,
                    kekResolver: locator => KekProviderFor(certificateStore, locator),
                    ttl: DEK_CACHE_TTL));
        }

        /// <summary>
        /// Recovers a KEK's secret from the certificate its locator names, or returns null when the
        /// locator names no certificate thumbprint.
        /// </summary>
        public static IKekProvider KekProviderFor(ICertificateStore certificateStore, string locator)
        {
            // A null thumbprint yields a null provider rather than an exception; the caller
            // decides what an unlocatable KEK means.
            string thumbprint = Windows.Secrets.CertificateKekProvider.ThumbprintFrom(locator);

            return thumbprint == null
                ? null
                : new Windows.Secrets.CertificateKekProvider(certificateStore, thumbprint);
        }
    }
}
