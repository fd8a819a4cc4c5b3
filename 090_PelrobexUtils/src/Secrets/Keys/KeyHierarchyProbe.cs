using System;

namespace Pelrobex.Utils.Secrets.Keys
{
    /// <summary>
    /// Reads the state of a tenant's key hierarchy without changing anything.
    /// </summary>
    public static class KeyHierarchyProbe
    {
        /// <summary>
        /// Probes against every scope in the manifest, so a tenant missing a key for any manifest
        /// scope is reported locked.
        /// </summary>
        public static KeyHierarchyStatus Probe(ISecretKeyStore keyStore, Func<string, IKekProvider> kekResolver,
            int tenantId = 1)
        {
            return Probe(keyStore, kekResolver, SecretManifest.Scopes, tenantId);
        }

        /// <param name="requiredScopes">The scopes this caller needs keys for. Callers that only touch
        /// some secrets pass their own list, so an app whose secrets all still work is not reported
        /// locked over a scope it never reads.</param>
        public static KeyHierarchyStatus Probe(ISecretKeyStore keyStore, Func<string, IKekProvider> kekResolver,
            System.Collections.Generic.IReadOnlyList<string> requiredScopes, int tenantId = 1)
        {
            if (keyStore == null)
            {
                throw new ArgumentNullException(nameof(keyStore));
            }
            if (kekResolver == null)
            {
                throw new ArgumentNullException(nameof(kekResolver));
            }
            if (requiredScopes == null)
            {
                throw new ArgumentNullException(nameof(requiredScopes));
            }

            // Only active rows are considered; pending and retired keys never affect the status.
            System.Collections.Generic.IReadOnlyList<SecretKeyRecord> records = keyStore.GetActiveAll(tenantId);
            // With no active row the tenant is still on the legacy scheme, which is reported as
            // not initialised rather than locked.
            if (records.Count == 0)
            {
                return KeyHierarchyStatus.NotInitialised(tenantId);
            }

            // A zero expiry disables the resolver's cache, so the probe always asks the KEK provider.
            var resolver = new DekResolver(keyStore, kekResolver, TimeSpan.Zero);

            // Every active key has to open on this server; the first one that does not is reported.
            foreach (SecretKeyRecord record in records)
            {
                // A key that will not open is reported before any structural problem, so a missing
                // key encryption key takes precedence over a needed re-key.
                KeyHierarchyStatus attempt = TryUnwrap(resolver, record, tenantId);
                if (attempt != null)
                {
                    return attempt;
                }
            }

            // The locator reported for the hierarchy is taken from the first active row, which
            // assumes all rows share one locator.
            string locator = records[0].KekLocator;

            // A hierarchy created before per-scope keys holds a tenant-wide key, and has to be re-keyed
            // before it is reported as ready.
            if (System.Linq.Enumerable.Any(records, record => record.IsTenantWide))
            {
                // The scope "*" marks a lock over the whole hierarchy rather than a single scope.
                return KeyHierarchyStatus.LockedUntilRekey(tenantId, locator,
                    KeyHierarchyStatus.PREDATES_PER_SCOPE_KEYS, "*");
            }

            foreach (string scope in requiredScopes)
            {
                // Matching goes through SecretScope.Matches, so the comparison rules for scope
                // names are those of that method, not plain equality.
                if (!System.Linq.Enumerable.Any(records, record => SecretScope.Matches(record.Scope, scope)))
                {
                    return KeyHierarchyStatus.LockedUntilRekey(tenantId, locator,
                        KeyHierarchyStatus.NoKeyForScope(scope), scope);
                }
            }
            return KeyHierarchyStatus.Ready(tenantId, locator, records.Count);
        }

        /// <summary>Returns null when the record can be unwrapped, otherwise the status to report.</summary>
        private static KeyHierarchyStatus TryUnwrap(DekResolver resolver, SecretKeyRecord record, int tenantId)
        {
            try
            {
                byte[] dek = resolver.ResolveForRead(record.KeyRef);
                // The key is only needed to prove it opens, so it is wiped at once.
                System.Array.Clear(dek, 0, dek.Length);
                return null;
            }
            catch (SecretKeyUnavailableException exception)
            {
                // SecretKeyUnavailableException supplies its own Reason, which reads better in the
                // message than the exception text.
                return KeyHierarchyStatus.Locked(tenantId, record.KeyRef, record.KekLocator, exception.Reason,
                    record.Scope);
            }
            catch (SecretProtectionException exception)
            {
                return KeyHierarchyStatus.Locked(tenantId, record.KeyRef, record.KekLocator, exception.Message,
                    record.Scope);
            }
            catch (System.Security.Cryptography.CryptographicException exception)
            {
                return KeyHierarchyStatus.Locked(tenantId, record.KeyRef, record.KekLocator, exception.Message,
                    record.Scope);
            }
        }
    }
}
