using System;
using System.Linq;

using Pelrobex.Utils;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Secrets;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// The Windows implementation of the readiness validator.
    /// 
    /// It probes the key hierarchy held in the key store, recovering each KEK from the local machine
    /// certificate store, and reports whether the wrapped keys can be unwrapped.
    /// </summary>
    public sealed class KeyHierarchyReadinessValidator : IKeyHierarchyReadinessValidator
    {
        private readonly ISecretKeyStore _keyStore;
        private readonly ICertificateStore _certificateStore;

        public KeyHierarchyReadinessValidator(IConfigurationProvider configurationProvider)
            : this(
                new SqlSecretKeyStore(ConnectionStringOf(configurationProvider ?? new WindowsConfigurationProvider())),
                new LocalMachineCertificateStore())
        {
        }

        public KeyHierarchyReadinessValidator(ISecretKeyStore keyStore, ICertificateStore certificateStore)
        {
            _keyStore = keyStore ?? throw new ArgumentNullException("keyStore");
            _certificateStore = certificateStore ?? throw new ArgumentNullException("certificateStore");

        }

        public KeyHierarchyStatus Check()
        {
            // The KEK lookup is the same one the protector factory uses, so a hierarchy that
            // passes this check unwraps the same way in service.
            return KeyHierarchyProbe.Probe(
                _keyStore,
                kekResolver: locator => SecretProtectorFactory.KekProviderFor(_certificateStore, locator));
        }

        /// <summary>
        /// Deferring the read lets a changed connection string take effect without rebuilding the
        /// validator. The configuration holds it encrypted.
        /// </summary>
        private static Func<string> ConnectionStringOf(IConfigurationProvider configurationProvider)
        {
            return () => Encryption.DecryptString(configurationProvider.DBConnectionStringDotNet, string.Empty);
        }

    }
}
