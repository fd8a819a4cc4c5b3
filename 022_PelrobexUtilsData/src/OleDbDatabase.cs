/*
 * Runs queries and handles identifiers over OLE DB. Some members take a connection string and open
 * a fresh connection for each call. Others rely on the connection opened by the string
 * constructor: quoting, the identifier pattern, the provider name and transactions. That
 * connection is owned by the instance and released by Dispose. A lazily created command builder
 * supplies quoting and the schema separator, and the quoted-identifier pattern is fetched from the
 * connection's metadata once and then cached.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.Data
{
    public class OleDbDatabase : IDatabase, IDisposable
	{
        /// <summary>
        /// Column name that OLE DB schema rowsets use for the owning schema.
        /// </summary>
        private const string TABLE_SCHEMA_IDENT = "TABLE_SCHEMA";
        private bool _hasDisposed = false;
        private string _quotedIdentifierPattern;
        OleDbConnection _connection;
        OleDbCommandBuilder _cmdBuilder;

		public OleDbDatabase ()
		{
		}

        public OleDbDatabase(string connectionString)
        {
            // The opened connection becomes the instance connection and is disposed with this
            // object.
            _connection = (OleDbConnection)OpenConnection(connectionString);
        }

        public IDbConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// A successful open is the only path that returns; an unreachable source throws, and the
        /// test connection is disposed in both cases.
        /// </summary>
        public bool TryConnectDatabase(string connectionString)
        {
            using (var connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                return true;
            }
        }

        /// <summary>
        /// The caller owns the returned connection and must dispose it.
        /// </summary>
        public IDbConnection OpenConnection(string connectionString)
        {
            var connection = new OleDbConnection(connectionString);
            connection.Open();

            return connection;
        }

        public DataTable QueryDatabase(string connectionString, string query)
        {
          var  dt = new DataTable();
            
              using (var cn = new OleDbConnection(connectionString))
            {
                var da = new OleDbDataAdapter(query, cn);
                // Fill opens the closed connection and closes it after loading, so no explicit
                // Open is needed before it.
                da.Fill(dt);
            }

            return dt;
        }

        public DataTable GetSchema(string connectionString, string query)
        {
            using (var connection = new OleDbConnection(connectionString))
            {
                using (var command = new OleDbCommand(query, connection))
                {
                    connection.Open();
                    var dataTable = new DataTable();
                    // SchemaOnly returns the result's column layout and no rows.
                    dataTable.Load(command.ExecuteReader(CommandBehavior.SchemaOnly));
                    return dataTable;
                }
            }
        }

        public DbDataReader ExecuteReader(string connectionString, string query)
        {
            // Create a connection
            var connection = new OleDbConnection(connectionString);

            // Create a command and prepare it for execution
            var cmd = new OleDbCommand (query, connection);

            // Open the connection and return the reader
            try
            {
                connection.Open();
                // Disposing the returned reader also closes this connection, which the caller
                // never sees.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // Without a reader there is nothing to close the connection later, so it is
                // disposed before the exception is rethrown.
                connection.Dispose();
                throw;
            }
        }

        public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query)
        {
            // Zero timeout and no transaction, which leaves the command's defaults in place.
            return ExecuteReader(databaseConnection, query, 0, null);
        }

        public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout)
        {
            return ExecuteReader(databaseConnection, query, queryTimeout, null);
        }

        public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout, DbTransaction dbTransaction) {
            OleDbConnection connection = databaseConnection as OleDbConnection;

            // Create a command and prepare it for execution
            var cmd = new OleDbCommand(query, connection);

            if (dbTransaction != null)
            {
                cmd.Transaction = dbTransaction as OleDbTransaction;
            }

            // Zero or a negative value keeps the provider's default timeout.
            if (queryTimeout > 0)
            {
                cmd.CommandTimeout = queryTimeout;
            }

            // The reader leaves the caller's connection open when it closes.
            return cmd.ExecuteReader();
        }

        public DbTransaction StartTransaction()
        {
            // Requires the string constructor; the transaction belongs to the instance connection.
            return _connection.BeginTransaction();
        }


        public DbCommand GetCommand()
        {
            return new OleDbCommand();
        }

        public DbParameter GetParameter()
        {
            return new OleDbParameter();
        }

        public string QuoteIdentifier(string identifier)
        {
            // The instance connection is passed along so quoting follows that data source.
            return GetCommandBuilder ().QuoteIdentifier(identifier, _connection);
        }

        public string UnquoteIdentifier(string identifier)
        {
            return GetCommandBuilder().UnquoteIdentifier(identifier, _connection);
        }

        public string GetDriver
        {
            // Provider name of the instance connection, or an empty string before one is opened or
            // after Dispose.
            get { return _connection == null ? String.Empty : _connection.Provider; }
        }

        public string SchemaSeparator
        {
            // Taken from the builder's setting, not asked of the data source.
            get { return GetCommandBuilder().SchemaSeparator; }
        }

        public string TableSchemaIdentifier
        {
            get { return TABLE_SCHEMA_IDENT; }
        }

        public string QuotedIdentifierPattern
        {
            get
            {
                if (_quotedIdentifierPattern == null)
                {
                    var schema = _connection.GetSchema("DataSourceInformation");
                    // Needs the open instance connection; later reads return the cached value
                    // without touching the connection.
                    _quotedIdentifierPattern = schema.Rows[0]["QuotedIdentifierPattern"].ToString();
                }

                return _quotedIdentifierPattern;
            }
        }

        OleDbCommandBuilder GetCommandBuilder ()
        {
            // One builder per instance, created on first use and kept.
            return _cmdBuilder ?? (_cmdBuilder = new OleDbCommandBuilder());
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag is set only on an explicit Dispose, so repeated calls release the
            // connection once.
            if (!_hasDisposed)
            {
                if (disposing)
                {
                    if (_connection != null)
                    {
                        _connection.Dispose();
                        _connection = null;
                    }

                    _hasDisposed = true;
                }
            }
        }

        ~OleDbDatabase()
        {
            // Finalizer path; with disposing false nothing is released here.
            Dispose(false);
        }
        #endregion
    }
}
