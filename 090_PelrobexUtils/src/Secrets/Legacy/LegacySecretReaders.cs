using Pelrobex.Utils.Cryptography;

namespace Pelrobex.Utils.Secrets.Legacy
{
    /// <summary>
    /// The single place that decides whether legacy RSA is reachable. The manifest names a scheme
    /// for every column; this turns that scheme into a reader, and withholds the RSA reader
    /// entirely when no managed key is configured.
    /// </summary>
    public static class LegacySecretReaders
    {
        /// <param name="keyAdmin">
        /// The platform's on-premise key administrator, which holds the managed RSA key. Pass
        /// <c>null</c> where no managed key is configured; then no RSA reader is built.
        /// </param>
        public static ILegacySecretReader Create(IOnPremiseKeyAdmin keyAdmin = null)
        {
            // Without a key administrator no RSA reader exists, and RSA columns fail in the
            // dispatcher with "No RSA legacy reader".
            ILegacySecretReader rsa = keyAdmin == null ? null : new RsaLegacySecretReader(keyAdmin);

            return new ManifestLegacySecretReader(new DesLegacySecretReader(), rsa);
        }
    }
}
