namespace Pelrobex.Utils.Secrets.Keys
{
    public sealed class KeyHierarchyStatus
    {
        /// <summary>
        /// The reason given when an active key row is tenant-wide, as in a hierarchy created before
        /// per-scope keys.
        /// </summary>
        public const string PREDATES_PER_SCOPE_KEYS = "the key hierarchy predates per-column keys";

        /// <summary>
        /// The action that clears a lock reported with <see cref="RequiresRekey" />.
        /// </summary>
        public const string REKEY_REMEDY = "run Update Database (Update Secrets) in AdminConsole on this server";

        /// <summary>
        /// Null locator, reason and scope are stored as empty strings, so Describe and callers
        /// never see null.
        /// </summary>
        private KeyHierarchyStatus(KeyHierarchyState state, int tenantId, uint keyRef, string kekLocator,
            string reason, int keyCount, string scope, bool requiresRekey)
        {
            State = state;
            TenantId = tenantId;
            KeyRef = keyRef;
            KekLocator = kekLocator ?? string.Empty;
            Reason = reason ?? string.Empty;
            KeyCount = keyCount;
            Scope = scope ?? string.Empty;
            RequiresRekey = requiresRekey;
        }

        public KeyHierarchyState State { get; }
        public int TenantId { get; }
        public uint KeyRef { get; }
        public string KekLocator { get; }
        public string Reason { get; }
        public int KeyCount { get; }
        public string Scope { get; }

        /// <summary>
        /// True when the lock is about the hierarchy rather than a key: the keys open on this server, but
        /// the per-scope keys still have to be created by the update in AdminConsole on this server.
        /// </summary>
        public bool RequiresRekey { get; }

        public bool IsLocked => State == KeyHierarchyState.Locked;

        public static string NoKeyForScope(string scope)
        {
            return "no key for scope " + scope;
        }

        public static KeyHierarchyStatus NotInitialised(int tenantId)
        {
            // A key count of zero and no locator, since no active row exists.
            return new KeyHierarchyStatus(KeyHierarchyState.NotInitialised, tenantId, 0, null, null, 0, null, false);
        }

        public static KeyHierarchyStatus Ready(int tenantId, uint keyRef, string kekLocator)
        {
            // A single known key: KeysDescription names it, for example "key 7, <locator>".
            return new KeyHierarchyStatus(KeyHierarchyState.Ready, tenantId, keyRef, kekLocator, null, 1, null, false);
        }

        public static KeyHierarchyStatus Ready(int tenantId, string kekLocator, int keyCount)
        {
            // KeyRef stays 0 here, so KeysDescription counts the keys even when keyCount is 1.
            return new KeyHierarchyStatus(KeyHierarchyState.Ready, tenantId, 0, kekLocator, null, keyCount, null,
                false);
        }

        public static KeyHierarchyStatus Locked(int tenantId, uint keyRef, string kekLocator, string reason,
            string scope = null)
        {
            // Locked over one key, with RequiresRekey false, so Describe points at restoring the
            // key encryption key.
            return new KeyHierarchyStatus(KeyHierarchyState.Locked, tenantId, keyRef, kekLocator, reason, 0, scope,
                false);
        }

        /// <summary>
        /// A lock over the hierarchy rather than a single key, so no key reference is given.
        /// </summary>
        public static KeyHierarchyStatus LockedUntilRekey(int tenantId, string kekLocator, string reason,
            string scope = null)
        {
            // RequiresRekey true routes Describe to the re-key message instead of the key-restore
            // one.
            return new KeyHierarchyStatus(KeyHierarchyState.Locked, tenantId, 0, kekLocator, reason, 0, scope, true);
        }

        public string Describe()
        {
            // Locked is the only other state, so it falls to the default branch.
            switch (State)
            {
                case KeyHierarchyState.NotInitialised:
                    return "The secrets key hierarchy for tenant " + TenantId + " has not been initialised. "
                        + "Credentials are protected by the legacy scheme until it is initialised from AdminConsole.";
                case KeyHierarchyState.Ready:
                    return "The secrets key hierarchy for tenant " + TenantId + " is ready (" + KeysDescription()
                        + ").";
                default:
                    return RequiresRekey ? DescribeRekeyLock() : DescribeKekLock();
            }
        }

        /// <summary>
        /// Names the key when there is a single known one, otherwise counts the keys.
        /// </summary>
        private string KeysDescription()
        {
            // Both conditions are needed: a count of 1 from the count-based Ready overload has
            // KeyRef 0 and is described by count.
            if (KeyCount == 1 && KeyRef != 0)
            {
                return "key " + KeyRef + ", " + KekLocator;
            }
            return KeyCount + " keys wrapped by " + KekLocator;
        }

        private string DescribeRekeyLock()
        {
            return "The secrets key hierarchy for tenant " + TenantId + " is locked: " + Reason + ". Its key "
                + "encryption key '" + KekLocator + "' opens on this server, so run Update Database (Update "
                + "Secrets) in AdminConsole on this server to create the per-column keys. Services that need "
                + "credentials cannot run until then.";
        }

        private string DescribeKekLock()
        {
            // An empty Scope drops the "for" clause, e.g. "Key 12" rather than "Key 12 for x".
            var subject = Scope.Length == 0 ? "Key " + KeyRef : "Key " + KeyRef + " for " + Scope;
            return "The secrets key hierarchy for tenant " + TenantId + " is locked. " + subject + " is wrapped by '"
                + KekLocator + "' but " + Reason + ". Restore that key encryption key and its private-key "
                + "permissions on this server, or recover onto this server from AdminConsole with the recovery "
                + "code. Services that need credentials cannot run until then.";
        }
    }
}
