using System;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    /// <summary>
    /// Define Database engine specifics for Access based driver dependencies.
    /// </summary>
    public class Access : IDialect {
        // ReSharper disable once InconsistentNaming
        private const string ODBC_DRIVER_PROVIDER = "ACEODBC";
        // ReSharper disable once InconsistentNaming
        private const string OLE_DB_DRIVER_PROVIDER = "MICROSOFT.ACE.OLEDB";

        private const string SCOPE_SELECT = "Select @@Identity";
        /// <summary>
        /// Determines if this is the dialect based on specific attributes of the database.
        /// </summary>
        /// <param name="providerDriver">Connection string property value.</param>
        /// <returns>Driver (ODBC) or Provider (OleDb) property for the connection string.</returns>
        public bool IsDialect(string providerDriver) {
            return providerDriver.StartsWith(OLE_DB_DRIVER_PROVIDER) 
                || providerDriver.StartsWith(ODBC_DRIVER_PROVIDER);
        }
        /// <summary>
        /// Access Engine does not support a scheme definition.
        /// </summary>
        public string DefaultSchema { get { return string.Empty; } }
        /// <summary>
        /// Insert an auto field into the database and return the inserted ID
        /// </summary>
        /// <param name="cmd">The current insert command against the database that has not inserted an auto field (instanciated command).</param>
        /// <param name="traceWrite">Trace begin to log the query.</param>
        /// <param name="autoIdentityColumn">Identifier column for the newly inserted data (not supported by Access so empty string is returned).</param>
        /// <returns>The identifier column if supported and the row is inserted an auto key.</returns>
        public long Insert(DbCommand cmd, DbTraceWriter traceWrite, string autoIdentityColumn)
        {
            var firstQueryStatement = cmd.CommandText;
            // The insert runs first; the key query must follow on the same connection for
            // @@Identity to see it.
            traceWrite.WriteTrace(cmd, "DB Writer Insert Command");
            var result = 0L;
            cmd.ExecuteScalar();
            // No identity column means 0 is returned and no second query is made.
            if (string.IsNullOrEmpty(autoIdentityColumn))
            {
                return result;
            }
            var insertedKeyCommand = cmd.Connection.CreateCommand();
            if (cmd.Transaction != null)
            {
                // The key query must join any open transaction or the provider refuses to run it
                // on the connection.
                insertedKeyCommand.Transaction = cmd.Transaction;
            }
            insertedKeyCommand.CommandText = SCOPE_SELECT;
            traceWrite.WriteTrace(insertedKeyCommand, "DB Writer Insert Command");
            var insertedKey = insertedKeyCommand.ExecuteScalar();
            // A value that does not parse as long leaves result at 0.
            if (insertedKey != null) { long.TryParse(insertedKey.ToString(), out result); }
            return result;
        }
    }
}
