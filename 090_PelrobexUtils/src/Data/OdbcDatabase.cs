/*
 * Implements IDatabase over ODBC. An instance built with a connection string holds an open
 * OdbcConnection, which StartTransaction, QuoteIdentifier, UnquoteIdentifier,
 * QuotedIdentifierPattern and GetDriver use. Methods that take a connection string create their
 * own connection per call instead. Identifier quoting and the schema separator come from one
 * lazily created OdbcCommandBuilder, and Dispose releases the held connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace Pelrobex.Utils.Data
{
    public class OdbcDatabase : IDatabase, IDisposable
    {
        /// <summary>
        /// Schema column name used in ODBC catalog results, returned by TableSchemaIdentifier.
        /// </summary>
        private const string TABLE_SCHEMA_IDENT = "TABLE_SCHEM";

        /// <summary>
        /// Cached on the first read of QuotedIdentifierPattern; null means it has not been fetched
        /// yet.
        /// </summary>
        private string _quotedIdentifierPattern;

        #region Constructors

        public OdbcDatabase()
        {
        }

        public OdbcDatabase(string connectionString)
        {
            // The connection opens here, so connection failures surface from the constructor.
            _connection = (OdbcConnection)OpenConnection(connectionString);
        }

        #endregion

        #region IDatabase Members

        public IDbConnection Connection
        {
            get { return _connection; }
        }

        public bool TryConnectDatabase(string connectionString)
        {
            // Returns true only when Open succeeds. A failure surfaces as the exception from Open,
            // and the connection is disposed either way.
            using (OdbcConnection connection = new OdbcConnection(PelrobexDataUtils.GetConnectionString(connectionString)))
            {
                connection.Open();
                return true;
            }
        }

        public IDbConnection OpenConnection(string connectionString)
        {
            OdbcConnection connection = new OdbcConnection(PelrobexDataUtils.GetConnectionString(connectionString));
            connection.Open();

            return connection;
        }

        public DataTable QueryDatabase(string connectionString, string query)
        {
            DataTable tabl = new DataTable();

            using (OdbcConnection connection = new OdbcConnection(PelrobexDataUtils.GetConnectionString(connectionString)))
            {
                OdbcDataAdapter adpt = new OdbcDataAdapter(query, connection);
                // Fill opens and closes the connection itself, which is why it is not opened here.
                adpt.Fill(tabl);
            }

            return tabl;
        }

        public DataTable GetSchema(string connectionString, string query)
        {
            using (OdbcConnection connection = new OdbcConnection(PelrobexDataUtils.GetConnectionString(connectionString)))
            {
                using (OdbcCommand command = new OdbcCommand(query, connection))
                {
                    connection.Open();

                    DataTable dbSchema = new DataTable();
                    // SchemaOnly fetches column metadata without rows, so the table has columns
                    // but no data.
                    dbSchema.Load(command.ExecuteReader(CommandBehavior.SchemaOnly));

                    return dbSchema;
                }
            }
        }

        public DbDataReader ExecuteReader(string connectionString, string query)
        {
            OdbcConnection connection = new OdbcConnection(PelrobexDataUtils.GetConnectionString(connectionString));
            OdbcCommand command = new OdbcCommand(query, connection);
            connection.Open();
            // CloseConnection ties the connection to the reader, so the caller must close the
            // reader to release the connection.
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }


        public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query)
        {
            // A timeout of 0 leaves the command's default timeout in place.
            return ExecuteReader(databaseConnection, query, 0);
        }

        public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout)
        {
            return ExecuteReader(databaseConnection, query, queryTimeout, null);
        }

        public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout, DbTransaction dbTransaction)
        {
            // The connection must already be an open OdbcConnection. This overload neither opens
            // nor closes it, and the caller owns the returned reader.
            OdbcConnection connection = databaseConnection as OdbcConnection;
            OdbcCommand command = new OdbcCommand(query, connection);

            // Apply transaction to command if one has been set
            if (dbTransaction != null)
            {
                command.Transaction = dbTransaction as OdbcTransaction;
            }

            // If a timeout is set, apply to command
            if (queryTimeout > 0)
            {
                command.CommandTimeout = queryTimeout;
            }
            return command.ExecuteReader();
        }
        public DbTransaction StartTransaction()
        {
            // Needs the connection opened by the connection-string constructor.
            return _connection.BeginTransaction();
        }
        public DbCommand GetCommand()
        {
            // Returned without a connection or command text; the caller sets both.
            return new OdbcCommand();
        }
        public DbParameter GetParameter()
        {
            return new OdbcParameter();
        }
        public string QuoteIdentifier(string identifier)
        {
            return GetCommandBuilder().QuoteIdentifier(identifier, _connection);
        }

        public string GetDriver
        {
            get
            {
                if (_connection != null)
                {
                    return _connection.Driver;
                }
                // Returns an empty string rather than null when no connection is held.
                return string.Empty;
            }
        }

        public string SchemaSeparator
        {
            get { return GetCommandBuilder().SchemaSeparator; }
        }

        public string QuotedIdentifierPattern
        {
            get
            {
                if (_quotedIdentifierPattern == null)
                {
                    // Read once from the open connection's DataSourceInformation metadata and
                    // cached, so later reads do not query the driver.
                    DataTable metadata = _connection.GetSchema("DataSourceInformation");
                    _quotedIdentifierPattern = metadata.Rows[0]["QuotedIdentifierPattern"].ToString();
                }

                return _quotedIdentifierPattern;
            }
        }

        public string TableSchemaIdentifier
        {
            get { return TABLE_SCHEMA_IDENT; }
        }

        public string UnquoteIdentifier(string identifier)
        {
            return GetCommandBuilder().UnquoteIdentifier(identifier, _connection);
        }
        #endregion

        #region Private methods

        private OdbcCommandBuilder GetCommandBuilder()
        {
            // One builder is created on first use and reused by QuoteIdentifier, UnquoteIdentifier
            // and SchemaSeparator.
            if (_cmdBuilder == null)
            {
                _cmdBuilder = new OdbcCommandBuilder();
            }

            return _cmdBuilder;
        }
        #endregion

        #region IDisposable 

        public void Dispose()
        {
            // SuppressFinalize skips the finalizer once the connection has been released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_hasDisposed)
            {
                if (disposing)
                {
                    // The connection is set to null after disposal, so GetDriver then returns an
                    // empty string.
                    if (_connection != null)
                    {
                        _connection.Dispose();
                        _connection = null;
                    }

                    _hasDisposed = true;
                }
            }
        }
        ~OdbcDatabase()
        {
            // The finalizer passes false, so only an explicit Dispose call releases the
            // connection.
            Dispose(false);
        }
        #endregion

        #region Private fields
        
        private bool _hasDisposed;
        private OdbcConnection _connection;
        private OdbcCommandBuilder _cmdBuilder;
        #endregion
    }
}
