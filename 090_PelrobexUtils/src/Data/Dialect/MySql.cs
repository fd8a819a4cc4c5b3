/*
 * MySQL dialect matched by the "MYODBC" driver prefix. It runs the insert, then asks the same
 * connection for last_insert_id().
 */
using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    class MySql : IDialect
    {
        /// <summary>
        /// Driver provider identifier
        /// </summary>
        private const string DRIVER_PROVIDER = "MYODBC";

        /// <summary>
        /// Select operation to get the returned insert identifier
        /// </summary>
        private const string SCOPE_SELECT = "select last_insert_id();";

        /// <summary>
        /// Receives the upper-cased driver name from DialectFactory, so any name beginning "MYODBC"
        /// matches.
        /// </summary>
        public bool IsDialect(string providerDriver)
        {
            return providerDriver.StartsWith(DRIVER_PROVIDER);
        }

        public string DefaultSchema
        {
            get { return String.Empty; }
        }

        public long Insert(DbCommand cmd, string autoIdentityColumn)
        {
            long scopePrimaryKey = 0;
            cmd.ExecuteScalar();

            // Without an identity column, the insert still runs but no id is fetched and 0 is
            // returned.
            if (String.IsNullOrEmpty(autoIdentityColumn))
            {
                return 0;
            }

            // last_insert_id() is tracked per connection, so the follow-up must be created on the
            // insert's own connection, and in its transaction if one is set.
            DbCommand newCmd = cmd.Connection.CreateCommand();
            if (cmd.Transaction != null)
            {
                newCmd.Transaction = cmd.Transaction;
            }
            newCmd.CommandText = SCOPE_SELECT;

            object result = newCmd.ExecuteScalar();
            if (result != null)
            {
                // A null or unparsable result leaves 0.
                long.TryParse(result.ToString(), out scopePrimaryKey);
            }

            return scopePrimaryKey;
        }
    }
}
