/*
 * Exercises the secret protector, the key hierarchy readiness check and the rekey against two
 * in-memory stores. Each test gets fresh stores, because xUnit builds a new class instance per
 * test. The certificate store holds one generated encryption certificate that serves as the KEK.
 * The key store holds one active data key for tenant 1's client-secrets column scope. AddKey wraps
 * a new AES-GCM key through the KEK provider that the factory resolves from a locator, then stores
 * the record. The tests then seal and open a value through SysOptsSecrets, remove the certificate
 * to lock the hierarchy, or rekey one scope while a tenant-wide key also exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Envelope;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Implementation.Secrets;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace WindowsImplementation.Tests
{
    /// <summary>
    /// Secrets sealed through the protector SecretProtectorFactory builds: data keys in the key store,
    /// wrapped by a certificate's key (the KEK).
    /// </summary>
    public class SecretProtectorTests
    {
        private readonly MemoryKeyStore _keyStore = new MemoryKeyStore();
        private readonly MemoryCertificateStore _certificateStore = new MemoryCertificateStore();

        public SecretProtectorTests()
        {
            X509Certificate2 kek = CertificateService.ConvertStringToCertificate(
                CertificateService.CreateCertificate("Pelrobex Key Encryption", CertificateType.EncryptionCertificate));
            _certificateStore.Add(kek);
            // Seeds the key the column tests rely on; it gets KeyRef 1 because MemoryKeyStore
            // numbers records from one.
            AddKey(SecretContext.ForColumn(1, SysOptsSecrets.TABLE, SysOptsSecrets.API_AUTH_CLIENT_SECRETS).Scope);
        }

        private SecretKeyRecord AddKey(string scope)
        {
            // The locator is the provider scheme followed by the first stored certificate's
            // thumbprint, so the key is wrapped by the constructor's KEK.
            IKekProvider provider = SecretProtectorFactory.KekProviderFor(_certificateStore, CertificateKekProvider.LOCATOR_SCHEME + _certificateStore.Thumbprint);
            byte[] dek = AesGcmCipher.NewKey();
            var record = new SecretKeyRecord
            {
                TenantId = 1,
                Scope = scope,
                WrappedDek = provider.WrapKey(dek),
                KekLocator = provider.Locator,
                Algorithm = SecretKeyRecord.AES_256_GCM,
                State = SecretKeyState.Active
            };
            // Add assigns and returns the KeyRef, and the canary is built from the plain key
            // together with that ref, so it can only be set after storing.
            record.Canary = DekResolver.BuildCanary(dek, _keyStore.Add(record));
            return record;
        }

        [Fact]
        public void SysOptsSecretRoundTripsAndOpensOnlyInItsOwnColumn()
        {
            var secrets = new SysOptsSecrets(SecretProtectorFactory.Create(_keyStore, _certificateStore));

            // The stored text carries the envelope string prefix. Reading it back as another
            // column throws SecretAuthenticationException instead of returning text.
            string stored = secrets.WriteString("client-secret", SysOptsSecrets.API_AUTH_CLIENT_SECRETS);

            Assert.StartsWith(SecretEnvelope.STRING_PREFIX, stored);
            Assert.Equal("client-secret", secrets.ReadString(stored, SysOptsSecrets.API_AUTH_CLIENT_SECRETS));
            Assert.Throws<SecretAuthenticationException>(() => secrets.ReadString(stored, SysOptsSecrets.AUTH_SIGNING_CERTIFICATE));
        }

        [Fact]
        public void HierarchyIsLockedWhenTheCertificateIsGone()
        {
            // Removes the only certificate, so a lookup by key 1's thumbprint now finds nothing.
            _certificateStore.Remove(_certificateStore.Thumbprint);

            KeyHierarchyStatus status = new KeyHierarchyReadinessValidator(_keyStore, _certificateStore).Check();

            // Locked over the key whose KEK cannot be reached, not over a scope without a key.
            Assert.True(status.IsLocked);
            Assert.False(status.RequiresRekey);
            // Ref 1 is the constructor's key, the one whose KEK is gone.
            Assert.Equal(1u, status.KeyRef);
        }

        [Fact]
        public void RekeyOfOneScopeKeepsTheTenantWideKeyTheOtherScopesStillUse()
        {
            SecretKeyRecord tenantWide = AddKey(SecretScope.TENANT_WIDE);
            string scope = SecretContext.ForColumn(1, SysOptsSecrets.TABLE, SysOptsSecrets.API_AUTH_CLIENT_SECRETS).Scope;

            // KEK providers are resolved per locator through the factory. NoValues offers no
            // stored values, and only the column scope is listed for rekey.
            RekeyResult result = new SecretRekey(_keyStore, locator => SecretProtectorFactory.KekProviderFor(_certificateStore, locator),
                new NoValues(), new[] { scope }).Run(1);

            Assert.Equal(scope, Assert.Single(result.Scopes).Scope);
            Assert.Empty(result.RetiredTenantWideKeyRefs);
            // The tenant-wide key is neither retired nor deactivated, since only the listed scope
            // was rekeyed.
            Assert.Equal(SecretKeyState.Active, tenantWide.State);
        }

        /// <summary>
        /// Rekey target with no candidates in any column, so Replace is never given work.
        /// </summary>
        private sealed class NoValues : IRekeyTarget
        {
            public IReadOnlyList<RekeyCandidate> Candidates(SecretColumn column) => new RekeyCandidate[0];
            public void Replace(RekeyCandidate candidate, string text, byte[] bytes) { }
        }

        private sealed class MemoryCertificateStore : ICertificateStore
        {
            private readonly List<X509Certificate2> _certificates = new List<X509Certificate2>();

            /// <summary>
            /// The first added certificate's thumbprint; reading it when the list is empty throws.
            /// </summary>
            public string Thumbprint => _certificates[0].Thumbprint;
            /// <summary>
            /// Matches thumbprints ignoring case and returns null when none matches.
            /// </summary>
            public X509Certificate2 Find(string thumbprint) => _certificates.FirstOrDefault(c => string.Equals(c.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
            public void Add(X509Certificate2 certificate) => _certificates.Add(certificate);
            public bool Remove(string thumbprint) => _certificates.RemoveAll(c => c.Thumbprint == thumbprint) > 0;
        }

        private sealed class MemoryKeyStore : ISecretKeyStore
        {
            private readonly List<SecretKeyRecord> _records = new List<SecretKeyRecord>();

            /// <summary>
            /// With several matches, insertion order decides which record is returned.
            /// </summary>
            public SecretKeyRecord GetActive(int tenantId, string scope) =>
                _records.FirstOrDefault(r => r.TenantId == tenantId && r.State == SecretKeyState.Active && SecretScope.Matches(r.Scope, scope));
            public IReadOnlyList<SecretKeyRecord> GetActiveAll(int tenantId) =>
                _records.Where(r => r.TenantId == tenantId && r.State == SecretKeyState.Active).ToList();
            public SecretKeyRecord GetByRef(uint keyRef) => _records.FirstOrDefault(r => r.KeyRef == keyRef);
            public IReadOnlyList<SecretKeyRecord> GetAll() => _records.ToList();
            public uint Add(SecretKeyRecord record)
            {
                // Refs run 1, 2, 3 in insertion order, and none is reused because nothing removes
                // records.
                record.KeyRef = (uint)_records.Count + 1;
                _records.Add(record);
                return record.KeyRef;
            }
            /// <summary>
            /// Stores nothing.
            /// </summary>
            public void Update(SecretKeyRecord record) { }
        }
    }
}
