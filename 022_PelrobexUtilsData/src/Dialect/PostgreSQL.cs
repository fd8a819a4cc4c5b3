using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    /// <summary>
    /// Define the Database deltas for an PostgreSQL Engine.
    /// </summary>
    public class PostgreSQL : IDialect
    {
        /// <summary>
        /// Driver Provider identifier for the connection string.
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private const string DRIVER_PROVIDER = "PSQL";
        /// <summary>
        /// PostgreSQL defines the defalut schema to be: 'public'.
        /// </summary>
        private const string DEFAULT_SCHEMA = "public";
        /// <summary>
        /// Addition command to perform to insert the record and returns the identity value.
        /// </summary>
        private const string SCOPE_SELECT = " RETURNING {0};";

        /// <summary>
        /// Yields true if this is an PostgreSQL database.
        /// </summary>
        /// <param name="providerDriver">Connection string property value.</param>
        /// <returns>Driver (ODBC) or Provider (OleDb) property for the connection string.</returns>
        public bool IsDialect(string providerDriver)
        {
            // Prefix test on the upper-cased driver name.
            return providerDriver.StartsWith(DRIVER_PROVIDER);
        }
        /// <summary>
        /// Determnes the default database schema for the engine type.
        /// </summary>
        public string DefaultSchema { get { return DEFAULT_SCHEMA; } }
        /// <summary>
        /// Insert an auto field into the database and return the inserted ID
        /// </summary>
        /// <param name="cmd">The current insert command against the database that has not inserted an auto field (instanciated command).</param>
        /// <param name="traceWrite">Trace begin to log the query.</param>
        /// <param name="autoIdentityColumn">Identifier column for the newly inserted data.</param>
        /// <returns>The identifier column and the row is inserted an auto key.</returns>
        public long Insert(DbCommand cmd, DbTraceWriter traceWrite, string autoIdentityColumn)
        {
            var firstQueryStatement = string.Empty;
            var result = 0L;
            var executeInsertedKeyQuery = false;
            try {
                if(!string.IsNullOrEmpty(autoIdentityColumn)) {
                    firstQueryStatement = cmd.CommandText;
                    // RETURNING makes the insert itself yield the key, so ExecuteScalar reads it
                    // without a second query.
                    cmd.CommandText = cmd.CommandText + string.Format(SCOPE_SELECT, autoIdentityColumn);
                    executeInsertedKeyQuery = true;
                }

                traceWrite.WriteTrace(cmd, "DB Writer Insert Command");
                var extScalar = cmd.ExecuteScalar();
                // Without an identity column the scalar is ignored and 0 is returned.
                if(executeInsertedKeyQuery && extScalar != null) {
                    long.TryParse(extScalar.ToString(), out result);
                }

                return result;
            } finally {
                // Reset the statement to the initial query.
                if(executeInsertedKeyQuery) {
                    // Restored even when execution throws, so a retry does not append RETURNING
                    // twice.
                    cmd.CommandText = firstQueryStatement;
                }
            }
        }
    }
}
