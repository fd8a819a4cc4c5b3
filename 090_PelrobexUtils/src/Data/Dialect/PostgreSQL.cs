/*
 * PostgreSQL dialect matched by the "PSQL" prefix, with default schema "public". It gets the new
 * identity by appending a RETURNING clause and reading the scalar result.
 */
using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    class PostgreSQL : IDialect
    {
        /// <summary>
        /// Driver provider identifier
        /// </summary>
        private const string DRIVER_PROVIDER = "PSQL";

        /// <summary>
        /// Default schema for DB
        /// </summary>
        private const string DEFAULT_SCHEMA = "public";

        /// <summary>
        /// Select operation to get the returned insert identifier
        /// </summary>
        private const string SCOPE_SELECT = " RETURNING {0};";

        /// <summary>
        /// Compared against the upper-cased driver name supplied by DialectFactory.
        /// </summary>
        public bool IsDialect(string providerDriver)
        {
            return providerDriver.StartsWith(DRIVER_PROVIDER);
        }

        public string DefaultSchema
        {
            get { return DEFAULT_SCHEMA; }
        }

        public long Insert(DbCommand cmd, string autoIdentityColumn)
        {
            string oldText = string.Empty;
            long scopePrimaryKey = 0;
            bool hasIdentity = false;
            try
            {
                if (!String.IsNullOrEmpty(autoIdentityColumn))
                {
                    oldText = cmd.CommandText;
                    // For column "id", "INSERT … VALUES (…)" becomes "INSERT … VALUES (…)
                    // RETURNING id;".
                    cmd.CommandText += string.Format(SCOPE_SELECT, autoIdentityColumn);
                    hasIdentity = true;
                }

                // One call both performs the insert and returns the first column of the RETURNING
                // row.
                object result = cmd.ExecuteScalar();
                // Without an identity clause, any scalar result is ignored and 0 is returned.
                if (hasIdentity && result != null)
                {
                    long.TryParse(result.ToString(), out scopePrimaryKey);
                }
                return scopePrimaryKey;
            }
            finally
            {
                // Restores the caller's command text even on an exception, but only when it was
                // changed.
                if (hasIdentity)
                {
                    cmd.CommandText = oldText;
                }
            }
        }
    }
}
