using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Pelrobex.Utils.Data.Dialect {
    /// <summary>
    /// Behavior modifier for Database engine deltas for Microsoft SQL.
    /// </summary>
    public class SqlServer : IDialect
    {
        /// <summary>
        /// List of drivers that are the Microsoft SQL engine. Any of the names can attribute to SQL.
        /// </summary>
        private static readonly string[] _sqlDrivers = { "sqlncli", "msodbcsql" };
        /// <summary>
        /// SQL Server defines apla;s default schema as 'dbo'
        /// </summary>
        private const string DEFAULT_SCHEMA = "dbo";
        /// <summary>
        /// Select statement to be added to the insert statement (append to an open semicolon).
        /// </summary>
        private const string SCOPE_SELECT = "; SELECT SCOPE_IDENTITY();";
        /// <summary>
        /// Determine from the connection attribute that the connection type is for a SQL Server Database.
        /// </summary>
        /// <param name="providerDriver">Connection string property value.</param>
        /// <returns>Driver (ODBC) or Provider (OleDb) property for the connection string.</returns>
        public bool IsDialect(string providerDriver)
        {
            // Lower-cased because DialectFactory hands over the upper-cased name and the list
            // entries are lower case.
            providerDriver = providerDriver.ToLowerInvariant();
            // Substring match, so any driver name containing "sqlncli" or "msodbcsql" counts as
            // SQL Server.
            return _sqlDrivers.Any(d => providerDriver.Contains(d));
        }
        /// <summary>
        /// Determines the engines default schema for SQL database objects.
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
            var firstQueryStatement = cmd.CommandText;
            var result = 0L;
            try {
                // Always appended, even with no identity column; SCOPE_IDENTITY() limits the key
                // to this batch, and it is NULL when no identity was created.
                cmd.CommandText = cmd.CommandText + SCOPE_SELECT;
                traceWrite.WriteTrace(cmd, "DB Writer Insert Command");
                var extScalar = cmd.ExecuteScalar();
                if(extScalar != null) {
                    // The scalar comes back as numeric text; an unparsable value or DBNull leaves
                    // 0.
                    long.TryParse(extScalar.ToString(), out result);
                }

                return result;
            } finally {
                // Reset the statement to the initial query.
                cmd.CommandText = firstQueryStatement;
            }
        }
    }
}
