using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// One stored value: its column, its row and its tenant.
    /// </summary>
    public sealed class RekeyCandidate
    {
        public RekeyCandidate(SecretColumn column, object rowKey, int tenantId, string text, byte[] bytes)
        {
            Column = column ?? throw new ArgumentNullException(nameof(column));
            RowKey = rowKey;
            TenantId = tenantId;
            Text = text;
            Bytes = bytes;
        }

        public SecretColumn Column { get; }
        public object RowKey { get; }
        public int TenantId { get; }

        /// <summary>Set for text columns.</summary>
        public string Text { get; }

        /// <summary>Set for binary columns.</summary>
        public byte[] Bytes { get; }

        /// <summary>
        /// A candidate with null Bytes is treated as text, even when Text is null as well.
        /// </summary>
        public bool IsBinary => Bytes != null;
    }

    public sealed class ScopeRekeyResult
    {
        public ScopeRekeyResult(string scope, uint fromKeyRef, uint toKeyRef, int converted, int passes)
        {
            Scope = scope;
            FromKeyRef = fromKeyRef;
            ToKeyRef = toKeyRef;
            Converted = converted;
            Passes = passes;
        }

        public string Scope { get; }
        public uint FromKeyRef { get; }
        public uint ToKeyRef { get; }

        /// <summary>Values actually rewritten. Re-reads of a value already on the new key are skipped,
        /// which is what keeps a clean re-run at zero writes.</summary>
        public int Converted { get; }

        /// <summary>Scans of the whole scope, including the one made after the new key became active.</summary>
        public int Passes { get; }

        /// <summary>
        /// A previous key reference of 0 means the scope had no active key before this run.
        /// </summary>
        public bool CreatedFirstKey => FromKeyRef == 0;
    }

    public sealed class RekeyResult
    {
        public RekeyResult(IReadOnlyList<ScopeRekeyResult> scopes, bool resumed, IReadOnlyList<string> failures,
            IReadOnlyList<uint> retiredTenantWideKeyRefs)
        {
            Scopes = scopes;
            Resumed = resumed;
            Failures = failures;
            RetiredTenantWideKeyRefs = retiredTenantWideKeyRefs;
        }

        public IReadOnlyList<ScopeRekeyResult> Scopes { get; }
        public int Converted => Scopes.Sum(scope => scope.Converted);
        public int Passes => Scopes.Sum(scope => scope.Passes);
        public bool Resumed { get; }
        public IReadOnlyList<string> Failures { get; }
        public IReadOnlyList<uint> RetiredTenantWideKeyRefs { get; }
    }

    /// <summary>
    /// Converts a tenant's key hierarchy to one key per scope, or resumes a conversion that was left
    /// part way. A pending key is created for each scope first, every value of the scope is rewritten
    /// under it, and only then is it made active and the scope's previous key retired. Tenant-wide keys
    /// are retired at the end.
    /// </summary>
    public sealed class SecretRekey
    {
        /// <summary>
        /// Cached keys live five minutes, so old keys are not unwrapped again for every value.
        /// </summary>
        private static readonly TimeSpan DEK_CACHE_TTL = TimeSpan.FromMinutes(5);

        private readonly ISecretKeyStore _keyStore;
        private readonly Func<string, IKekProvider> _kekResolver;
        private readonly IRekeyTarget _target;
        private readonly IReadOnlyList<string> _scopes;
        private readonly Action<string> _progress;
        private string _lastFailure;

        /// <param name="scopes">The scopes to convert, in order; every scope of the manifest when null.</param>
        public SecretRekey(ISecretKeyStore keyStore, Func<string, IKekProvider> kekResolver, IRekeyTarget target,
            IReadOnlyList<string> scopes = null, Action<string> progress = null)
        {
            _keyStore = keyStore ?? throw new ArgumentNullException(nameof(keyStore));
            _kekResolver = kekResolver ?? throw new ArgumentNullException(nameof(kekResolver));
            _target = target ?? throw new ArgumentNullException(nameof(target));
            _scopes = scopes ?? SecretManifest.Scopes;
            _progress = progress ?? (_ => { });
        }

        public RekeyResult Run(int tenantId = 1)
        {
            IReadOnlyList<SecretKeyRecord> activeKeys = _keyStore.GetActiveAll(tenantId);
            if (activeKeys.Count == 0)
            {
                throw new SecretKeyUnavailableException("tenant:" + tenantId,
                    "no active key row; initialise the key hierarchy first");
            }
            // New keys are wrapped under the locator the existing hierarchy already uses, preferring that
            // of a per-scope key.
            string locator = (activeKeys.FirstOrDefault(record => !record.IsTenantWide)
                ?? activeKeys[0]).KekLocator;

            Dictionary<string, SecretKeyRecord> pending = PendingByScope(tenantId);
            // Any pending row at all means an earlier run stopped part way.
            bool resumed = pending.Count > 0;
            if (resumed)
            {
                _progress($"Resuming re-key: {pending.Count} of {_scopes.Count} scopes still pending.");
            }

            // Pending keys are created before anything is rewritten, so a run that stops part way is
            // resumed from them. A resumed run only adds keys for scopes that have no active key yet.
            foreach (string scope in _scopes)
            {
                bool hasActiveKey = _keyStore.GetActive(tenantId, scope) != null;
                // A fresh run gives every scope a new key; a resumed run leaves already-converted
                // scopes, which have an active key and no pending row, alone.
                if (!pending.ContainsKey(scope) && (!hasActiveKey || !resumed))
                {
                    pending[scope] = CreatePending(tenantId, scope, locator);
                }
            }
            if (!resumed)
            {
                _progress($"Created {pending.Count} pending keys, one per scope.");
            }

            var resolver = new DekResolver(_keyStore, _kekResolver, DEK_CACHE_TTL);
            var scopes = new List<ScopeRekeyResult>();
            var failures = new List<string>();
            var failed = new HashSet<string>(StringComparer.Ordinal);

            foreach (string scope in _scopes)
            {
                if (pending.TryGetValue(scope, out SecretKeyRecord newKey))
                {
                    // Scopes without a pending key are skipped; a thrown exception aborts the
                    // remaining scopes and leaves their pending rows for a resumed run.
                    scopes.Add(RekeyScope(resolver, tenantId, scope, newKey, failures, failed));
                }
            }

            // Tenant-wide keys are retired even when some values failed; retired keys still open
            // what they sealed.
            return new RekeyResult(scopes, resumed, failures, RetireTenantWideKeys(tenantId));
        }

        /// <summary>
        /// Pending rows keyed by scope. A pending row for a scope this run does not convert cannot
        /// promote anything, so it is retired rather than left holding a key reference that never
        /// activates.
        /// </summary>
        private Dictionary<string, SecretKeyRecord> PendingByScope(int tenantId)
        {
            // Case-insensitive, so a scope stored with different case still maps onto its pending
            // row.
            var byScope = new Dictionary<string, SecretKeyRecord>(StringComparer.OrdinalIgnoreCase);
            foreach (SecretKeyRecord record in _keyStore.GetAll().Where(r =>
                r.TenantId == tenantId && r.State == SecretKeyState.Pending))
            {
                if (_scopes.Any(scope => SecretScope.Matches(scope, record.Scope)))
                {
                    // A second pending row for the same scope overwrites the first, and only the
                    // last is used.
                    byScope[record.Scope] = record;
                }
                else
                {
                    Retire(record);
                    _progress($"Pending key {record.KeyRef} for unknown scope {record.Scope} retired.");
                }
            }
            return byScope;
        }

        private ScopeRekeyResult RekeyScope(DekResolver resolver, int tenantId, string scope,
            SecretKeyRecord pending, List<string> failures, HashSet<string> failed)
        {
            IReadOnlyList<SecretColumn> columns = SecretManifest.ColumnsInScope(scope);
            // Resolving the pending key checks it opens before anything is rewritten under it.
            byte[] newDek = resolver.ResolveForRead(pending.KeyRef);

            int converted = 0;
            int passes = 0;
            try
            {
                // Scan until a scan changes nothing, so values written under the old key during the
                // rewrite are found too. A value that fails is recorded once and not retried.
                int done;
                do
                {
                    done = Pass(resolver, columns, newDek, pending.KeyRef, failures, failed);
                    converted += done;
                    passes++;
                } while (done > 0);

                // The previous key is retired before the pending one is activated, so one scope
                // never has two active keys.
                SecretKeyRecord previous = _keyStore.GetActive(tenantId, scope);
                if (previous != null)
                {
                    Retire(previous);
                }
                // Activation happens only after the scans find nothing left, so a stop before here
                // resumes from the pending key.
                pending.State = SecretKeyState.Active;
                _keyStore.Update(pending);

                // One more scan after activation picks up values written under the old key before the
                // switch.
                converted += Pass(resolver, columns, newDek, pending.KeyRef, failures, failed);
                passes++;

                _progress($"{scope}: key {pending.KeyRef} is now active"
                    + (previous == null ? "" : $"; key {previous.KeyRef} is retired")
                    + $"; {converted} value(s) re-protected.");

                return new ScopeRekeyResult(scope, previous?.KeyRef ?? 0, pending.KeyRef, converted, passes);
            }
            finally
            {
                // The new key is wiped even when a scan throws.
                System.Array.Clear(newDek, 0, newDek.Length);
            }
        }

        /// <summary>
        /// Retires the tenant-wide keys once every scope has its own key. A retired key still opens the
        /// values it sealed.
        /// </summary>
        private System.Collections.Generic.IReadOnlyList<uint> RetireTenantWideKeys(int tenantId)
        {
            var retired = new List<uint>();
            IReadOnlyList<SecretKeyRecord> active = _keyStore.GetActiveAll(tenantId);
            if (SecretManifest.Scopes.Any(scope =>
                !active.Any(r => !r.IsTenantWide && SecretScope.Matches(scope, r.Scope))))
            {
                return retired;
            }
            foreach (SecretKeyRecord record in active.Where(r => r.IsTenantWide))
            {
                Retire(record);
                retired.Add(record.KeyRef);
                _progress($"Tenant-wide key {record.KeyRef} retired; it stays readable for any value not yet"
                    + " re-protected.");
            }
            return retired;
        }

        private void Retire(SecretKeyRecord record)
        {
            record.State = SecretKeyState.Retired;
            record.RetiredUtc = DateTime.UtcNow;
            _keyStore.Update(record);
        }

        private SecretKeyRecord CreatePending(int tenantId, string scope, string locator)
        {
            // A null from the resolver means no provider for the locator's scheme, raised as
            // unavailable rather than a null reference.
            IKekProvider provider = _kekResolver(locator)
                ?? throw new SecretKeyUnavailableException(locator, "no provider registered for this locator scheme");

            SecretKeyRecord current = _keyStore.GetActive(tenantId, scope);
            byte[] dek = Envelope.AesGcmCipher.NewKey();
            try
            {
                var record = new SecretKeyRecord
                {
                    TenantId = tenantId,
                    Scope = scope,
                    Generation = (current?.Generation ?? 0) + 1,
                    WrappedDek = provider.WrapKey(dek),
                    KekLocator = locator,
                    Algorithm = SecretKeyRecord.AES_256_GCM,
                    State = SecretKeyState.Pending,
                    CreatedUtc = DateTime.UtcNow
                };
                // The store assigns the key reference, so the canary, which binds to it, can only
                // be built after Add.
                uint keyRef = _keyStore.Add(record);

                record.KeyRef = keyRef;
                record.Canary = DekResolver.BuildCanary(dek, keyRef);
                _keyStore.Update(record);
                return record;
            }
            finally
            {
                // Only the wrapped form is kept; the plain key is wiped even when wrapping or
                // storing fails.
                System.Array.Clear(dek, 0, dek.Length);
            }
        }

        /// <summary>One pass over every candidate of the scope, returning how many were rewritten.
        /// Failures are recorded, and only recorded once per value however many passes find them.</summary>
        private int Pass(DekResolver resolver, IReadOnlyList<SecretColumn> columns, byte[] newDek,
            uint toKeyRef, List<string> failures, HashSet<string> failed)
        {
            int converted = 0;
            foreach (SecretColumn column in columns)
            {
                foreach (RekeyCandidate candidate in _target.Candidates(column))
                {
                    // Values not in envelope form, such as legacy values, are left for the legacy
                    // conversion.
                    if (!TryParse(candidate, out SecretEnvelope envelope))
                    {
                        continue;
                    }
                    // Values already under the new key are skipped, and this skip is what lets the
                    // scan loop end.
                    if (envelope.KeyRef == toKeyRef || failed.Contains(IdentityOf(candidate)))
                    {
                        continue;
                    }

                    if (Convert(resolver, newDek, toKeyRef, candidate, envelope))
                    {
                        converted++;
                    }
                    else
                    {
                        failed.Add(IdentityOf(candidate));
                        // _lastFailure holds the message from the Convert call that just failed.
                        failures.Add($"{candidate.Column.Key} [{candidate.RowKey}]: {_lastFailure}");
                    }
                }
            }
            return converted;
        }

        /// <summary>Opens the value under the key that sealed it and seals it again under the new key.</summary>
        private bool Convert(DekResolver resolver, byte[] newDek, uint toKeyRef, RekeyCandidate candidate,
            SecretEnvelope envelope)
        {
            // The associated data binds the value to its tenant, table and column, so it must be
            // the same for decrypt and encrypt.
            byte[] aad = new SecretContext(candidate.TenantId, candidate.Column.Table, candidate.Column.Column)
                .ToAad();
            byte[] plainText = null;
            try
            {
                byte[] oldDek = resolver.ResolveForRead(envelope.KeyRef);
                try
                {
                    plainText = AesGcmCipher.Decrypt(oldDek, envelope.Iv, aad, envelope.CipherText, envelope.Tag);
                }
                finally
                {
                    System.Array.Clear(oldDek, 0, oldDek.Length);
                }

                // A fresh IV for every seal; GCM must never reuse an IV under the same key.
                var iv = AesGcmCipher.NewIv();
                AesGcmCipher.Encrypt(newDek, iv, aad, plainText, out byte[] cipherText, out byte[] tag);
                var next = new SecretEnvelope(toKeyRef, iv, tag, cipherText);

                _target.Replace(candidate,
                    candidate.IsBinary ? null : next.ToStringForm(),
                    candidate.IsBinary ? next.ToBytes() : null);
                return true;
            }
            catch (SecretProtectionException exception)
            {
                // Only protection failures are recorded and skipped; other exceptions end the
                // re-key.
                _lastFailure = exception.Message;
                return false;
            }
            finally
            {
                if (plainText != null)
                {
                    // The plaintext is wiped whether or not the rewrite succeeded.
                    System.Array.Clear(plainText, 0, plainText.Length);
                }
            }
        }

        private static string IdentityOf(RekeyCandidate candidate)
        {
            // The row key is turned into text, so two row keys with the same text count as one
            // value.
            return candidate.Column.Key + "|" + candidate.RowKey;
        }

        private static bool TryParse(RekeyCandidate candidate, out SecretEnvelope envelope)
        {
            if (candidate.IsBinary)
            {
                return SecretEnvelope.TryFromBytes(candidate.Bytes, out envelope, out _);
            }
            return SecretEnvelope.TryFromStringForm(candidate.Text, out envelope, out _);
        }
    }
}
