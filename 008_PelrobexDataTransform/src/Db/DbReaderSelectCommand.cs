/*
 * Wraps one select command used to read from a database, with either fixed SQL text or text whose
 * field references DbReaderSelectClauseValueSetter turns into parameters. Each execution fills the
 * parameters from the transaction, attaches the database's current connection, adjusts OleDb
 * parameters for schema-only reads, traces the command and runs it. ExecuteQuery returns a reader
 * that closes the connection when the reader is closed. GetSchemaTable reads only column metadata.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Pelrobex.Data.Transform.Db
{
    class DbReaderSelectCommand
    {
        private readonly IDatabase _db;
        private readonly DbTraceWriter _dbTraceWriter;
        private DbCommand _command;
        private DbReaderSelectClauseValueSetter _valueSetter;

        /// <summary>
        /// The default timeout is ten seconds. A null record definition means the SQL is used
        /// exactly as given, with no parameter setters.
        /// </summary>
        public DbReaderSelectCommand(IDatabase db, DbTraceWriter dbTraceWriter, TransformRecordDefinition recDef, string sql, int queryTimeoutSeconds = 10)
        {
            _command = db.GetCommand();
            _command.CommandTimeout = queryTimeoutSeconds;

            // Only translate in a valid record definition, otherwise we are executing against meta-data of the tfm itself.
            if (recDef != null)
            {
                _valueSetter = new DbReaderSelectClauseValueSetter(recDef, _command, db, sql);
            }
            else
            {
                _command.CommandText = sql;
            }
            _db = db;
            _dbTraceWriter = dbTraceWriter;
        }

        public DbDataReader ExecuteQuery(Transaction transaction)
        {
            return ExecuteReader(transaction, CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Returns an empty table when the provider gives no schema, so callers need not check for
        /// null. The reader is disposed before the method returns.
        /// </summary>
        public DataTable GetSchemaTable(Transaction transaction)
        {
            using (DbDataReader reader = ExecuteReader(transaction, CommandBehavior.SchemaOnly))
            {
                return reader.GetSchemaTable() ?? new DataTable();
            }
        }

        private DbDataReader ExecuteReader(Transaction transaction, CommandBehavior commandBehavior)
        {
            // Any failure, including one raised while setting parameters, is rethrown as
            // DbParameterException carrying only the inner message text, not the inner exception
            // object.
            try
            {
                if (_valueSetter != null)
                {
                    _valueSetter.SetValue(transaction);
                }

                // The connection is read again on every call, so the command always uses whatever
                // connection the database object holds at that moment. If that connection is not a
                // DbConnection, the cast gives null.
                _command.Connection = _db.Connection as System.Data.Common.DbConnection;

                CastParametersForOleDb(commandBehavior);

                _dbTraceWriter.WriteTrace(_command, "DB Select Command");

                return _command.ExecuteReader(commandBehavior);
            }
            catch (Exception ex)
            {
                throw new DbParameterException(string.Format(TransformRsrc.DB_RDR_SELECT_PARAMETER_ERR, Environment.NewLine, ex.Message));
            }
        }

        /// <summary>
        /// Applies only to SchemaOnly reads on an OleDbCommand. Every parameter is retyped as a
        /// string of size 1000, and any value that is not IConvertible is replaced by its ToString
        /// text. Other behaviors and providers are left untouched.
        /// </summary>
        private void CastParametersForOleDb(CommandBehavior commandBehavior)
        {
            // Schema returns on OleDb provider don't like these fields. Use them as string for schema only
            if (commandBehavior == CommandBehavior.SchemaOnly)
            {
                OleDbCommand cmd = _command as OleDbCommand;
                if (cmd != null)
                {
                    foreach (OleDbParameter param in cmd.Parameters)
                    {
                        param.DbType = DbType.String;
                        param.Size = 1000;

                        if (!(param.Value is IConvertible))
                        {
                            param.Value = param.Value.ToString();
                        }
                    }
                }
            }
        }
    }
}
