using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect {
    /// <summary>
    /// Defines the database engine specific behaviour for a SQL dialect.
    /// </summary>
    public interface IDialect {
        /// <summary>
        /// Determines if this dialect applies to the driver or provider.
        /// </summary>
        /// <param name="providerDriver">Driver (ODBC) or Provider (OleDb) property for the connection string.</param>
        /// <returns>True if the dialect applies. Otherwise, false.</returns>
        bool IsDialect(string providerDriver);
        /// <summary>
        /// Insert a row into the database and return the inserted identity value.
        /// </summary>
        /// <param name="cmd">The insert command.</param>
        /// <param name="traceWrite">Trace writer to log the query.</param>
        /// <param name="autoIdentityColumn">Identifier column for the newly inserted data.</param>
        /// <returns>The inserted identity value, or 0.</returns>
        long Insert(DbCommand cmd, DbTraceWriter traceWrite, string autoIdentityColumn);
        /// <summary>
        /// Default schema of the database engine.
        /// </summary>
        string DefaultSchema { get; }
    }
}
