namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Convenience methods over any <see cref="ISecretProtector"/> that build a
    /// <see cref="SecretContext"/> from plain values, so call sites read naturally:
    /// <c>tracker.Protect(password, tenantId, "TRACKERCONFIG", "CONSTR")</c>.
    /// </summary>
    public static class SecretProtectorExtensions
    {
        /// <summary>
        /// The <b>write</b> path for a secret column. Protect stored or transmitted secrets
        /// through here rather than calling <see cref="ISecretProtector.Protect"/> directly:
        /// it refuses masked placeholders, so a read/modify/write round trip can never persist
        /// one in place of the secret, and it binds the value to its column identity.
        /// </summary>
        /// <exception cref="SecretProtectionException">The value is a masked placeholder.</exception>
        public static string ProtectColumn(this ISecretProtector protector, string plainText,
                                           int tenantId, string table, string column)
        {
            // A value counts as a secret only if every mask check that applies to this column
            // passes. The plain mask is always tested, the connection-string mask only for
            // composite columns, and the serialised-dictionary mask only for dictionary columns.
            SecretDictionaryColumn map;
            bool secret = !SecretMask.IsMasked(plainText);
            if (SecretManifest.IsComposite(table, column)) secret &= !ConnectionStringSecrets.IsMasked(plainText);
            if (SecretManifest.TryGetDictionary(table, column, out map))
                secret &= !HttpHeaderSecrets.IsMaskedSerialised(plainText, map);

            // The refusal comes before Protect, so a placeholder that came back from a read is
            // never sealed and stored over the real secret.
            if (!secret)
                throw new SecretProtectionException(
                    "The value for " + table + "." + column +
                    " is a masked placeholder, not a secret; restore the stored value or re-enter it.");

            // The context carries tenant, table and column, so a value sealed for one column does
            // not open under another column's context.
            return protector.Protect(plainText, new SecretContext(tenantId, table, column));
        }

        /// <summary>
        /// The read path.
        /// </summary>
        public static string UnprotectColumn(this ISecretProtector protector, string stored,
                                             int tenantId, string table, string column)
        {
            return protector.Unprotect(stored, new SecretContext(tenantId, table, column));
        }

        /// <summary>
        /// <see cref="UnprotectColumn(ISecretProtector, string, int, string, string)"/> over a
        /// column that travels with a separate hint. A protector that understands hints reads the
        /// value together with its hint; any other reads the value alone.
        /// </summary>
        public static string UnprotectColumn(this ISecretProtector protector, string stored, string hint,
                                             int tenantId, string table, string column)
        {
            SecretContext context = new SecretContext(tenantId, table, column);
            // The hint is used only by a protector that implements the hint-aware interface. Any
            // other protector ignores the hint and reads the value alone.
            if (protector is IHintAwareSecretProtector hintAware)
                return hintAware.UnprotectWithHint(stored, hint, context);

            return protector.Unprotect(stored, context);
        }

        /// <summary>
        /// The non-secret confirmation fragment for the value about to be protected into
        /// <paramref name="table"/>.<paramref name="column"/>, sealed under that column's own
        /// hint <see cref="SecretContext"/>.
        ///
        /// Returns <see cref="string.Empty"/> for a column that carries no hint, an empty value,
        /// or a value that yields no fragment.
        /// </summary>
        public static string HintFor(this ISecretProtector protector, string plainText, int tenantId,
                                     string table, string column)
        {
            SecretHint hint;

            // An empty value and a column with no hint in the manifest both give an empty hint
            // rather than a sealed empty fragment.
            if (string.IsNullOrEmpty(plainText) || !SecretManifest.TryGetHint(table, column, out hint))
                return string.Empty;

            string fragment = SecretHints.HintTextFor(plainText, table, column);

            // The fragment is sealed under the hint column's own context, not the secret column's.
            // It therefore cannot be swapped with the secret it describes.
            return fragment.Length == 0
                ? string.Empty
                : protector.Protect(fragment, new SecretContext(tenantId, table, hint.HintColumn));
        }

        /// <summary>
        /// <see cref="ProtectComposite"/> together with the hint for the same re-accumulated
        /// value, so the secret and its confirmation fragment are written as a pair.
        /// </summary>
        public static SecretWithHint ProtectCompositeWithHint(this ISecretProtector protector,
                                                              string incoming, string stored,
                                                              int tenantId, string table, string column)
        {
            // The plain text is re-accumulated once and used for both the secret and the hint, so
            // the two always describe the same value.
            string plainText = CompositePlainText(protector, incoming, stored, tenantId, table, column);

            return new SecretWithHint(
                ProtectColumn(protector, plainText, tenantId, table, column),
                protector.HintFor(plainText, tenantId, table, column));
        }

        /// <summary>
        /// <see cref="ProtectCompositeWithHint"/> for the dictionary scheme: protects the
        /// re-accumulated secrets together with the hint for them.
        /// </summary>
        public static SecretWithHint ProtectDictionaryWithHint(this ISecretProtector protector,
                                                               string incoming, string stored,
                                                               int tenantId, string table, string column)
        {
            string plainText = DictionaryPlainText(protector, incoming, stored, tenantId, table, column);

            return new SecretWithHint(
                ProtectColumn(protector, plainText, tenantId, table, column),
                protector.HintFor(plainText, tenantId, table, column));
        }

        /// <summary>
        /// The write path for a column whose value may arrive masked. Three outcomes:
        /// <list type="bullet">
        /// <item><description>A genuine value is protected directly.</description></item>
        /// <item><description>A masked value with a stored secret is answered with the stored value
        /// <em>unchanged</em>, so nothing is rewritten.</description></item>
        /// <item><description>A masked value <em>with no stored secret to go with it</em> is
        /// refused: there is nothing to protect.</description></item>
        /// </list>
        /// </summary>
        public static string ProtectOrKeep(this ISecretProtector protector, string incoming, string stored,
                                           int tenantId, string table, string column)
        {
            // Only the plain mask is checked here. A genuine value still goes through
            // ProtectColumn and its full set of mask checks.
            if (!SecretMask.IsMasked(incoming)) return ProtectColumn(protector, incoming, tenantId, table, column);

            // Null and empty stored values are treated alike: a placeholder with nothing behind it
            // is refused rather than written.
            if (string.IsNullOrEmpty(stored))
                throw new SecretProtectionException(
                    "The value for " + table + "." + column +
                    " is a masked placeholder and there is no stored secret to keep; enter the secret.");

            // The stored value is returned still protected, so the row is rewritten with the same
            // ciphertext it already held.
            return stored;
        }

        /// <summary>
        /// The <b>write</b> path for a composite connection-string column: protect the
        /// re-accumulated string, in exactly the shape
        /// <see cref="UnprotectColumn(ISecretProtector, string, int, string, string)"/> yields on read.
        /// </summary>
        public static string ProtectComposite(this ISecretProtector protector, string incoming, string stored,
                                              int tenantId, string table, string column)
        {
            return ProtectColumn(protector,
                CompositePlainText(protector, incoming, stored, tenantId, table, column), tenantId, table, column);
        }

        /// <summary>
        /// The <b>write</b> path for a serialised dictionary column: protect the
        /// re-accumulated serialisation, in exactly the shape
        /// <see cref="ISecretProtector.Unprotect"/> yields on read.
        /// </summary>
        public static string ProtectDictionary(this ISecretProtector protector, string incoming, string stored,
                                               int tenantId, string table, string column)
        {
            return ProtectColumn(protector,
                DictionaryPlainText(protector, incoming, stored, tenantId, table, column), tenantId, table, column);
        }

        private static string CompositePlainText(ISecretProtector protector, string incoming, string stored,
                                                 int tenantId, string table, string column)
        {
            // An unmasked connection string passes through as entered. ProtectColumn still checks
            // it afterwards.
            if (!ConnectionStringSecrets.IsMasked(incoming)) return incoming;

            if (string.IsNullOrEmpty(stored))
                throw new SecretProtectionException(
                    "The password in " + table + "." + column +
                    " is a masked placeholder and there is no stored value to keep; enter the password.");

            // Only the masked password is taken from the stored value. Every other part of the
            // string comes from the incoming value.
            return ConnectionStringSecrets.Restore(incoming, Disclosed(protector, stored, new SecretContext(tenantId, table, column)));
        }

        private static string DictionaryPlainText(ISecretProtector protector, string incoming, string stored,
                                                  int tenantId, string table, string column)
        {
            SecretDictionaryColumn map;

            // A column that is not in the manifest as a dictionary, or a serialisation with no
            // masked entries, passes through unchanged.
            if (!SecretManifest.TryGetDictionary(table, column, out map) ||
                !HttpHeaderSecrets.IsMaskedSerialised(incoming, map))
                return incoming;

            if (string.IsNullOrEmpty(stored))
                throw new SecretProtectionException(
                    "A secret in " + table + "." + column +
                    " is a masked placeholder and there is no stored value to keep; enter it again.");

            // Masked entries are restored from the stored serialisation. All other entries keep
            // their incoming values.
            return HttpHeaderSecrets.RestoreSerialised(
                incoming, Disclosed(protector, stored, new SecretContext(tenantId, table, column)), map);
        }

        private static string Disclosed(ISecretProtector protector, string stored, SecretContext context)
        {
            // The stored value is unprotected inside a disclosure scope that is disposed as soon
            // as Unprotect returns.
            using (SecretDisclosure.Begin())
                return protector.Unprotect(stored, context);
        }

        /// <summary>
        /// The hint to store alongside a secret: the stored <paramref name="storedHint"/> when the
        /// incoming value is a masked placeholder, or the fragment derived from a genuinely entered
        /// value.
        /// </summary>
        public static string HintOrKeep(this ISecretProtector protector, string incoming, string storedHint,
                                        int tenantId, string table, string column)
        {
            // A null stored hint becomes an empty string, so a masked write never stores null in
            // the hint column.
            return SecretMask.IsMasked(incoming)
                ? storedHint ?? string.Empty
                : protector.HintFor(incoming, tenantId, table, column);
        }
    }
}
