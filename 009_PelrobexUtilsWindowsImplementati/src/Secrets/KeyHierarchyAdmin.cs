using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Envelope;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Secrets.Recovery;
using Pelrobex.Utils.Windows.Secrets;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// Makes and maintains a database's key hierarchy: one data key per manifest scope, each wrapped by a key
    /// encryption key held in a certificate of the machine store, and that certificate escrowed under a recovery code.
    /// </summary>
    public sealed class KeyHierarchyAdmin
    {
        private readonly ISecretKeyStore _keyStore;
        private readonly ICertificateStore _certificateStore;
        private readonly IEscrowStore _escrowStore;
        private readonly Action<string> _progress;

        public KeyHierarchyAdmin(ISecretKeyStore keyStore, ICertificateStore certificateStore, IEscrowStore escrowStore, Action<string> progress)
        {
            _keyStore = keyStore ?? throw new ArgumentNullException(nameof(keyStore));
            _certificateStore = certificateStore ?? throw new ArgumentNullException(nameof(certificateStore));
            _escrowStore = escrowStore ?? throw new ArgumentNullException(nameof(escrowStore));
            _progress = progress;
        }

        /// <summary>
        /// A new certificate, a data key for every scope and an escrow under a new recovery code.
        /// </summary>
        public InitialisationResult Initialise(string databaseName, KekAccessPolicy policy, int tenantId)
        {
            if (_keyStore.GetActiveAll(tenantId).Count > 0)
            {
                throw new InvalidOperationException("The key hierarchy of " + databaseName + " is already initialised.");
            }
            X509Certificate2 certificate = NewCertificate(databaseName, out byte[] pfx);
            string locator = CertificateKekProvider.LOCATOR_SCHEME + certificate.Thumbprint;
            foreach (string scope in SecretManifest.Scopes)
            {
                CreateKey(tenantId, scope, locator);
            }
            _progress?.Invoke("Created " + SecretManifest.Scopes.Count + " key(s) wrapped by " + locator + ".");
            return new InitialisationResult(locator, Escrow(pfx), policy.Unresolved());
        }

        /// <summary>
        /// Opens the escrow with the recovery code and puts its certificate into this machine's store, so the keys
        /// it wraps open here; the code, now used, is replaced by a new one.
        /// </summary>
        public InitialisationResult RecoverOntoNewServer(string recoveryCode, string databaseName, KekAccessPolicy policy)
        {
            EscrowBlob blob = _escrowStore.Read()
                ?? throw new SecretProtectionException("The database " + databaseName + " has no escrow to recover from.");
            byte[] pfx = KekEscrow.Open(blob, recoveryCode);
            X509Certificate2 certificate = Load(pfx);
            string locator = CurrentLocator();
            if (!string.Equals(locator, CertificateKekProvider.LOCATOR_SCHEME + certificate.Thumbprint, StringComparison.OrdinalIgnoreCase))
            {
                throw new SecretProtectionException("The escrowed certificate is not the key encryption key " + locator + " of " + databaseName + ".");
            }
            _certificateStore.Add(certificate);
            return new InitialisationResult(locator, Escrow(pfx), policy.Unresolved());
        }

        /// <summary>
        /// Re-wraps every key under a new certificate (the current one must open on this machine) and escrows it.
        /// </summary>
        public InitialisationResult ReplaceCertificate(string databaseName, KekAccessPolicy policy)
        {
            string oldLocator = CurrentLocator();
            IKekProvider oldKek = Kek(oldLocator);
            X509Certificate2 certificate = NewCertificate(databaseName, out byte[] pfx);
            string locator = CertificateKekProvider.LOCATOR_SCHEME + certificate.Thumbprint;
            IKekProvider newKek = Kek(locator);
            foreach (SecretKeyRecord record in _keyStore.GetAll().Where(r => string.Equals(r.KekLocator, oldLocator, StringComparison.OrdinalIgnoreCase)))
            {
                byte[] dek = oldKek.UnwrapKey(record.WrappedDek);
                try
                {
                    record.WrappedDek = newKek.WrapKey(dek);
                    record.KekLocator = locator;
                    _keyStore.Update(record);
                }
                finally
                {
                    Array.Clear(dek, 0, dek.Length);
                }
            }
            _progress?.Invoke("Keys re-wrapped from " + oldLocator + " to " + locator + ".");
            return new InitialisationResult(locator, Escrow(pfx), policy.Unresolved());
        }

        /// <summary>
        /// A new recovery code for the current certificate; the old code no longer opens the escrow.
        /// </summary>
        public string ReissueRecoveryCode()
        {
            string thumbprint = CertificateKekProvider.ThumbprintFrom(CurrentLocator());
            X509Certificate2 certificate = _certificateStore.Find(thumbprint);
            if (certificate == null || !certificate.HasPrivateKey)
            {
                throw new SecretKeyUnavailableException(CertificateKekProvider.LOCATOR_SCHEME + thumbprint, "the certificate and its private key are not on this server");
            }
            return Escrow(certificate.Export(X509ContentType.Pkcs12));
        }

        /// <summary>
        /// Adds a key, under the current certificate, for each manifest scope that has none; returns those scopes.
        /// </summary>
        public IReadOnlyList<string> EnsureScopes(int tenantId)
        {
            string locator = CurrentLocator();
            var created = new List<string>();
            foreach (string scope in SecretManifest.Scopes.Where(scope => _keyStore.GetActive(tenantId, scope) == null))
            {
                CreateKey(tenantId, scope, locator);
                created.Add(scope);
            }
            return created;
        }

        private string CurrentLocator()
        {
            SecretKeyRecord active = _keyStore.GetAll().FirstOrDefault(record => record.State == SecretKeyState.Active)
                ?? throw new SecretKeyUnavailableException("tenant:1", "no active key row; initialise the key hierarchy first");
            return active.KekLocator;
        }

        private IKekProvider Kek(string locator)
        {
            return SecretProtectorFactory.KekProviderFor(_certificateStore, locator)
                ?? throw new SecretKeyUnavailableException(locator, "no provider registered for this locator scheme");
        }

        private X509Certificate2 NewCertificate(string databaseName, out byte[] pfx)
        {
            pfx = CertificateService.CreateCertificate("Pelrobex secrets " + databaseName, CertificateType.EncryptionCertificate);
            X509Certificate2 certificate = Load(pfx);
            _certificateStore.Add(certificate);
            return certificate;
        }

        private static X509Certificate2 Load(byte[] pfx)
        {
            return new X509Certificate2(pfx, string.Empty, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
        }

        private string Escrow(byte[] pfx)
        {
            string recoveryCode = RecoveryCode.Generate();
            _escrowStore.Write(KekEscrow.Seal(pfx, recoveryCode));
            return recoveryCode;
        }

        private void CreateKey(int tenantId, string scope, string locator)
        {
            byte[] dek = AesGcmCipher.NewKey();
            try
            {
                var record = new SecretKeyRecord
                {
                    TenantId = tenantId,
                    Scope = scope,
                    Generation = 1,
                    WrappedDek = Kek(locator).WrapKey(dek),
                    KekLocator = locator,
                    Algorithm = SecretKeyRecord.AES_256_GCM,
                    State = SecretKeyState.Active,
                    CreatedUtc = DateTime.UtcNow
                };
                // The canary binds to the key reference the store assigns.
                record.KeyRef = _keyStore.Add(record);
                record.Canary = DekResolver.BuildCanary(dek, record.KeyRef);
                _keyStore.Update(record);
            }
            finally
            {
                Array.Clear(dek, 0, dek.Length);
            }
        }
    }
}
