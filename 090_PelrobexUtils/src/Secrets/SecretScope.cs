/*
 * Builds the scope names for key rows. Column scopes take the form TABLE.COLUMN and file scopes
 * JOB.ATTRIBUTE, both upper-cased with the invariant culture; for example,
 * ForColumn("trackerConfig", "constr") gives "TRACKERCONFIG.CONSTR". "*" marks a tenant-wide scope
 * and is compared exactly. Matches ignores case.
 */
using System;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Builds and compares the scope names that key rows are stored under.
    /// </summary>
    public static class SecretScope
    {
        public const string TENANT_WIDE = "*";

        public const string FILE_PREFIX = "JOB";

        public const int MAX_LENGTH = 200;

        private const string SEPARATOR = ".";

        public static string ForColumn(string table, string column)
        {
            return Require(table, nameof(table)).ToUpperInvariant() + SEPARATOR +
                   Require(column, nameof(column)).ToUpperInvariant();
        }

        public static string ForFileAttribute(string attribute)
        {
            return FILE_PREFIX + SEPARATOR + Require(attribute, nameof(attribute)).ToUpperInvariant();
        }

        public static bool IsTenantWide(string scope)
        {
            return string.Equals(scope, TENANT_WIDE, StringComparison.Ordinal);
        }

        public static bool Matches(string left, string right)
        {
            return string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
        }

        private static string Require(string value, string name)
        {
            // A null, empty or whitespace part throws ArgumentException, so a scope can never
            // start or end with the separator.
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException(name + " must be supplied.", name);

            return value;
        }
    }
}
