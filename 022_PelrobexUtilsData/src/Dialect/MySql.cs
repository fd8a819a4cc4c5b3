using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect {
    /// <summary>
    /// Dialect to handle MySql Database engine differences for ODBC MySql.
    /// </summary>
    public class MySql : IDialect {
        // ReSharper disable once InconsistentNaming
        private const string DRIVER_PROVIDER = "MYODBC";

        // ReSharper disable once InconsistentNaming
        private const string SCOPE_SELECT = "select last_insert_id();";
        /// <summary>
        /// Work out if this is a driver by examining the attribute for the driver string.
        /// </summary>
        /// <param name="providerDriver">String containing spaces to represent any 'bad' charactrs removed from the driver string.</param>
        /// <returns>True if the driver contains the target value (MYODBC). Otherwise, false.</returns>
        public bool IsDialect(string providerDriver) {
            // Prefix test on the upper-cased name, so "MYODBC" must lead the driver name.
            return providerDriver.StartsWith(DRIVER_PROVIDER);
        }
        /// <summary>
        /// Default builder that does not support an engine schema definition.
        /// </summary>
        public string DefaultSchema { get { return string.Empty; } }
        /// <summary>
        /// Insert an auto field into the database and return the inserted ID
        /// </summary>
        /// <param name="cmd">The current insert command against the database that has not inserted an auto field (instanciated command).</param>
        /// <param name="traceWrite">Trace begin to log the query.</param>
        /// <param name="autoIdentityColumn">Identifier column for the newly inserted data.</param>
        /// <returns>The identifier column if supported and the row is inserted an auto key.</returns>
        public long Insert(DbCommand cmd, DbTraceWriter traceWrite, string autoIdentityColumn)
        {
            var firstQueryStatement = cmd.CommandText;
            var result = 0L;
            traceWrite.WriteTrace(cmd, "DB Writer Insert Command");
            // The insert runs separately; last_insert_id() reports the key for this connection's
            // last insert.
            cmd.ExecuteScalar();
            if (string.IsNullOrEmpty(autoIdentityColumn)) {
                return result;
            }

            var insertedKeyCommand = cmd.Connection.CreateCommand();
            // The follow-up query joins the insert's transaction so both run in the same scope.
            if(cmd.Transaction != null) {
                insertedKeyCommand.Transaction = cmd.Transaction;
            }
            insertedKeyCommand.CommandText = SCOPE_SELECT;

            traceWrite.WriteTrace(insertedKeyCommand, "DB Writer Insert Command");
            var insertedKey = insertedKeyCommand.ExecuteScalar();
            // ReSharper disable once InvertIf
            if(insertedKey != null) {
                // A missing or non-numeric key leaves 0.
                long.TryParse(insertedKey.ToString(), out result);
            }

            return result;
        }
    }
}
