using System;
using System.Collections.Concurrent;
using System.Text;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// Finds a data key's row by scope or by the key number a value carries, unwraps the key,
    /// and caches the unwrapped key for a fixed time.
    ///
    /// The time-to-live is what bounds revocation: a revoked key still decrypts until its cache
    /// entry lapses.
    /// </summary>
    public sealed class DekResolver
    {
        private const string CANARY_TEXT = "PELROBEX-CANARY-V1";

        private const string CANARY_TABLE = "SECRETKEYS";

        private const string CANARY_COLUMN = "CANARY";

        /// <summary>
        /// A fixed value sealed under each key at create/rotate time. Checked on every first
        /// unwrap, so a changed KEK file or a wrong connection surfaces on the next read rather
        /// than as a table full of unreadable passwords hours later.
        /// </summary>
        private static readonly byte[] _canaryPlaintext = Encoding.UTF8.GetBytes("PELROBEX-CANARY-V1");

        /// <summary>
        /// The context every canary is sealed under.
        /// </summary>
        private static readonly SecretContext _canaryContext =
            new SecretContext(0, CANARY_TABLE, CANARY_COLUMN);

        private readonly ISecretKeyStore _keyStore;

        private readonly Func<string, IKekProvider> _kekResolver;

        private readonly TimeSpan _ttl;

        private readonly Func<DateTime> _clock;

        /// <summary>
        /// The cache key is the key number alone, so the same key row is shared across scopes and
        /// tenants.
        /// </summary>
        private readonly ConcurrentDictionary<uint, CachedDek> _cache = new ConcurrentDictionary<uint, CachedDek>();

        /// <param name="keyStore">The store that holds the key rows.</param>
        /// <param name="kekResolver">Returns the provider for a row's KEK locator.</param>
        /// <param name="ttl">How long an unwrapped key stays in memory.</param>
        /// <param name="clock">Injected so expiry is testable rather than waited for.</param>
        public DekResolver(ISecretKeyStore keyStore,
                           Func<string, IKekProvider> kekResolver,
                           TimeSpan ttl,
                           Func<DateTime> clock = null)
        {
            _keyStore = keyStore ?? throw new ArgumentNullException(nameof(keyStore));

            _kekResolver = kekResolver ?? throw new ArgumentNullException(nameof(kekResolver));

            _ttl = ttl;

            _clock = clock ?? (() => DateTime.UtcNow);
        }

        /// <summary>
        /// The context every canary is sealed under, exposed for tools that create key rows.
        /// </summary>
        public static SecretContext CanaryContext => _canaryContext;

        /// <summary>
        /// Number of unwraps performed (as opposed to cache hits).
        /// </summary>
        public int UnwrapCount { get; private set; }

        /// <summary>
        /// The active key row for a scope.
        /// </summary>
        /// <exception cref="SecretKeyUnavailableException">
        /// No key has been generated for this scope.
        /// </exception>
        public SecretKeyRecord GetActiveRecord(int tenantId, string scope)
        {

            SecretKeyRecord record = _keyStore.GetActive(tenantId, scope);

            if (record == null)
            {
                // The message distinguishes a tenant with no active keys at all from one that is
                // missing only this scope.
                string remedy = _keyStore.GetActiveAll(tenantId).Count.Equals(0)
                    ? "the key hierarchy has not been initialised; run Update Database in AdminConsole"
                    : "no active key row for this scope; run Update Database (Update Secrets) in AdminConsole";

                throw new SecretKeyUnavailableException("tenant:" + tenantId + "/scope:" + scope, remedy);
            }

            return record;
        }

        /// <summary>
        /// The DEK that seals the next write, and the number to store alongside it.
        /// </summary>
        public byte[] ResolveForWrite(int tenantId, string scope, out uint keyRef)
        {
            SecretKeyRecord record = GetActiveRecord(tenantId, scope);

            keyRef = record.KeyRef;

            return Resolve(record);
        }

        /// <summary>
        /// The DEK that opens a value, from the number the value itself carries.
        /// </summary>
        public byte[] ResolveForRead(uint keyRef)
        {
            SecretKeyRecord record = _keyStore.GetByRef(keyRef);

            if (record == null)
                throw new SecretKeyUnavailableException("keyref:" + keyRef, "no such key row; the value references a key this database does not hold");

            return Resolve(record);
        }

        /// <summary>
        /// The tenant a key row belongs to.
        /// </summary>
        public int OwnerTenantOf(uint keyRef)
        {
            SecretKeyRecord record = _keyStore.GetByRef(keyRef);

            if (record == null)
                throw new SecretKeyUnavailableException("keyref:" + keyRef, "no such key row; the value references a key this database does not hold");

            return record.TenantId;
        }

        /// <summary>
        /// Drops every cached key.
        /// </summary>
        public void Invalidate()
        {
            // Iterating over the keys of a ConcurrentDictionary is allowed while entries are
            // removed. An entry added during the walk may survive.
            foreach (uint keyRef in _cache.Keys) InvalidateKey(keyRef);
        }

        /// <summary>
        /// Drops one cached key.
        /// </summary>
        public void InvalidateKey(uint keyRef)
        {
            // Removed keys are zeroed. A copy already handed out by Copy is unaffected.
            if (_cache.TryRemove(keyRef, out CachedDek dropped)) dropped.Clear();
        }

        public bool IsCached(uint keyRef)
        {
            // An expired entry counts as not cached even though it stays in the dictionary until
            // replaced.
            return _cache.TryGetValue(keyRef, out CachedDek entry) && entry.ExpiresUtc > _clock();
        }

        /// <summary>
        /// Seals the canary that lets the resolver notice a wrong KEK on first touch.
        /// </summary>
        public static byte[] BuildCanary(byte[] dek, uint keyRef)
        {
            byte[] iv = AesGcmCipher.NewIv();

            AesGcmCipher.Encrypt(dek, iv, _canaryContext.ToAad(), _canaryPlaintext,
                                 out byte[] cipherText, out byte[] tag);

            // The key number is written into the canary envelope, the same way it is for stored
            // values.
            return new SecretEnvelope(keyRef, iv, tag, cipherText).ToBytes();
        }

        private byte[] Resolve(SecretKeyRecord record)
        {
            DateTime now = _clock();

            // Callers always receive a copy, so their changes or clearing never touch the cached
            // bytes.
            if (_cache.TryGetValue(record.KeyRef, out CachedDek cached) && cached.ExpiresUtc > now)
            {
                byte[] hit = cached.Copy();

                if (hit != null)
                    return hit;
            }

            IKekProvider provider = _kekResolver(record.KekLocator);

            if (provider == null)
                throw new SecretKeyUnavailableException(record.KekLocator,
                    "no provider registered for this locator scheme");

            byte[] dek = provider.UnwrapKey(record.WrappedDek);

            // This counter is not synchronised, so concurrent misses may undercount it.
            UnwrapCount++;

            // The canary is checked before caching, so a key that fails it is never cached and
            // every read retries the unwrap.
            VerifyCanary(record, dek);

            CachedDek fresh = new CachedDek(dek, now.Add(_ttl));

            byte[] result = fresh.Copy();

            // A concurrent unwrap of the same key replaces the earlier entry. The replaced entry's
            // bytes are zeroed, and copies already taken are unaffected.
            _cache.AddOrUpdate(record.KeyRef, fresh, (key, previous) =>
            {
                previous.Clear();
                return fresh;
            });

            return result;
        }

        private static void VerifyCanary(SecretKeyRecord record, byte[] dek)
        {
            // A row without a canary is refused outright rather than trusted unchecked.
            if (record.Canary == null || record.Canary.Length.Equals(0))
                throw new SecretProtectionException(
                    "Key " + record.KeyRef + " has no canary; refusing to use it.");

            SecretEnvelope envelope = SecretEnvelope.FromBytes(record.Canary);

            // With a wrong KEK the unwrapped key usually fails the GCM tag here, before the
            // plaintext comparison.
            byte[] plaintext = AesGcmCipher.Decrypt(dek, envelope.Iv, _canaryContext.ToAad(),
                                                    envelope.CipherText, envelope.Tag);

            if (!ConstantTime.Equals(plaintext, _canaryPlaintext))
                throw new SecretProtectionException(
                    "Canary for key " + record.KeyRef + " did not match.");
        }

        /// <summary>
        /// A cached DEK together with its expiry. Kept as one reference so two threads can never
        /// observe a new key with an old expiry.
        /// </summary>
        private sealed class CachedDek
        {
            private readonly byte[] _dek;

            private bool _cleared;

            public CachedDek(byte[] dek, DateTime expiresUtc)
            {
                // The array is held by reference, so whoever passed it in must not reuse or clear
                // it.
                _dek = dek;
                ExpiresUtc = expiresUtc;
            }

            public DateTime ExpiresUtc { get; }

            /// <summary>
            /// A copy of the key bytes, or null once the entry has been cleared.
            /// </summary>
            public byte[] Copy()
            {
                lock (_dek)
                {
                    return _cleared ? null : (byte[])_dek.Clone();
                }
            }

            /// <summary>
            /// Zeroes the cached key bytes.
            /// </summary>
            public void Clear()
            {
                lock (_dek)
                {
                    Array.Clear(_dek, 0, _dek.Length);
                    _cleared = true;
                }
            }
        }
    }
}
