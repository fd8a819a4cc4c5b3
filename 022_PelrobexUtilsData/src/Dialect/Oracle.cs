using System;
using System.Data;
using System.Data.Common;

namespace Pelrobex.Utils.Data.Dialect
{
    /// <summary>
    /// Define the Database deltas for an Oracle Engine.
    /// </summary>
    public class Oracle : IDialect {
        // ReSharper disable once InconsistentNaming
        private const string DRIVER_PROVIDER = "SQORA";
        private const string OUTPUT_PARAMETER_NAME = "imanOutputParameter";
        /// <summary>
        /// Appended to the insert so Oracle returns the new key through the named bind parameter.
        /// </summary>
        private const string SCOPE_SELECT = " RETURNING {0} INTO :imanOutputParameter";

        /// <summary>
        /// Yields true if this is an Oracle database.
        /// </summary>
        /// <param name="providerDriver">Connection string property value.</param>
        /// <returns>Driver (ODBC) or Provider (OleDb) property for the connection string.</returns>
        public bool IsDialect(string providerDriver) {
            return providerDriver.StartsWith(DRIVER_PROVIDER);
        }
        /// <summary>
        /// Oracle does not support a scheme definition.
        /// </summary>
        public string DefaultSchema { get { return string.Empty; } }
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
            DbParameter imanOutputParameter = null;
            bool outputParameter = false;
            try {
                if(!string.IsNullOrEmpty(autoIdentityColumn)) {
                    firstQueryStatement = cmd.CommandText;
                    // The command text is changed in place and restored in the finally block, so
                    // the caller's command is reusable afterwards.
                    cmd.CommandText += string.Format(SCOPE_SELECT, autoIdentityColumn);
                    imanOutputParameter = cmd.CreateParameter();
                    imanOutputParameter.ParameterName = OUTPUT_PARAMETER_NAME;
                    // The key is read as Int32 here, although the method returns long.
                    imanOutputParameter.DbType = DbType.Int32;
                    imanOutputParameter.Direction = ParameterDirection.ReturnValue;
                    cmd.Parameters.Add(imanOutputParameter);
                    outputParameter = true;
                }
                traceWrite.WriteTrace(cmd, "DB Writer Insert Command");
                cmd.ExecuteNonQuery();
                if(outputParameter) {
                    // A null or DBNull value becomes an empty string, which fails to parse and
                    // leaves 0.
                    long.TryParse(Converter.ConvertNullDBNull<string>(cmd.Parameters[OUTPUT_PARAMETER_NAME].Value, string.Empty), out result);
                }

                return result;
            } finally {
                // Remove the outbound parameter if it has been added and reset the command text.
                if(outputParameter) {
                    // Removes only the parameter added here, leaving the caller's own parameters.
                    if(imanOutputParameter != null) {
                        cmd.Parameters.Remove(imanOutputParameter);
                    }

                    cmd.CommandText = firstQueryStatement;
                }
            }
        }
    }
}
