using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    class SqlServer : IDialect
    {
        /// <summary>
        /// Driver provider identifier
        /// </summary>
        private const string DRIVER_PROVIDER = "SQLNCLI";

        /// <summary>
        /// Default schema for DB
        /// </summary>
        private const string DEFAULT_SCHEMA = "dbo";

        /// <summary>
        /// Select operation to get the returned insert identifier
        /// </summary>
        private const string SCOPE_SELECT = "; SELECT SCOPE_IDENTITY();";

        /// <summary>
        /// Contains rather than StartsWith, so text before or after SQLNCLI in the provider name
        /// still matches.
        /// </summary>
        public bool IsDialect(string providerDriver)
        {
            return providerDriver.Contains(DRIVER_PROVIDER);
        }

        public string DefaultSchema
        {
            get { return DEFAULT_SCHEMA; }
        }

        /// <summary>
        /// autoIdentityColumn is ignored. For a table with no identity, SCOPE_IDENTITY() yields
        /// NULL, which parses to 0.
        /// </summary>
        public long Insert(DbCommand cmd, string autoIdentityColumn)
        {
            string oldText = cmd.CommandText;
            long scopePrimaryKey = 0;

            try
            {
                // SCOPE_IDENTITY() is limited to the current scope, so identities created by
                // triggers are not returned.
                cmd.CommandText += SCOPE_SELECT;
                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    long.TryParse(result.ToString(), out scopePrimaryKey);
                }

                return scopePrimaryKey;
            }
            finally
            {
                // Set the original text back in place
                cmd.CommandText = oldText;
            }
        }
    }
}
