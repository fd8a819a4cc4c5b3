/*
 * Implements IDatabase over OLE DB in two styles. Methods that take a connection string open and
 * close their own connection after passing the string through
 * PelrobexDataUtils.GetConnectionString. The transaction, quoting, driver and pattern members use
 * the connection opened by the string constructor, which Dispose releases. The parameterless
 * constructor leaves that connection null, so only the connection-string and explicit-connection
 * members work on such an instance.
 */
using System;
using System.Data.OleDb;
using System.Data.Common;
using Pelrobex.Resources;
using System.Data;
using Pelrobex.Utils.Data.Schema;
using Pelrobex.Utils.Data.Dialect;

namespace Pelrobex.Utils.Data 
{
    public class OleDbDatabase : IDatabase
    {
#region CLASS_VARIABLES

        /// <summary>
		/// Default schema identification from the ODBC schema
		/// </summary>
        private const string TABLE_SCHEMA_IDENT = "TABLE_SCHEMA";

#endregion
#region OBJECT_VARIABLES

		/// <summary>
		/// Set once the owned connection has been released, so repeat Dispose calls do nothing.
		/// </summary>
		private bool _hasDisposed;
		/// <summary>
		/// Cached after the first read from the provider's DataSourceInformation schema.
		/// </summary>
		private string _quotedIdentifierPattern;
		/// <summary>
		/// Owned connection: opened by the string constructor, disposed and nulled by Dispose.
		/// </summary>
		private OleDbConnection _connection;
		/// <summary>
		/// Created lazily and used only for its quoting services, never as an adapter's builder.
		/// </summary>
		private OleDbCommandBuilder _cmdBuilder;
#endregion
#region LIFE CYCLE

        public OleDbDatabase()
        {
        }

        public OleDbDatabase(string connectionString)
		{
            // OpenConnection returns an already opened connection, so the instance holds a live
            // connection from construction on.
            this._connection = OpenConnection(connectionString) as OleDbConnection;
		}

#endregion
#region INTERFACE

		public IDbConnection Connection
		{
			get
			{
				return this._connection;
			}
		}

        /// <summary>
        /// A connection that fails to open surfaces as an exception. Otherwise the test connection
        /// is closed at once and true is returned.
        /// </summary>
        public bool TryConnectDatabase(string connectionString)
        {
            using(var connection = new OleDbConnection(PelrobexDataUtils.GetConnectionString(connectionString)))
            {
                connection.Open();
            }
            return true;
        }

		public IDbConnection OpenConnection(string connectionString)
		{
			// The caller owns the returned open connection and must dispose it.
			OleDbConnection connection = new OleDbConnection(PelrobexDataUtils.GetConnectionString(connectionString));
			connection.Open();
			return connection;
		}

		public DataTable QueryDatabase(string connectionString, string query)
		{
			var table = new DataTable();
			using(OleDbConnection connection = new OleDbConnection(PelrobexDataUtils.GetConnectionString(connectionString)))
			{
				OleDbDataAdapter adapter = new OleDbDataAdapter(query, connection);
				// Fill opens the closed connection itself and closes it again afterwards.
				adapter.Fill(table);
			}
			return table;
		}

		/// <summary>
        /// Gets the schema table
        /// </summary>
        /// <param name="connectionString">The connection string of the database</param>
        /// <param name="query">The query whose schema is loaded</param>
        /// <returns>our schema table</returns>
		public DataTable GetSchema(string connectionString, string query)
		{
			using(OleDbConnection connection = new OleDbConnection(PelrobexDataUtils.GetConnectionString(connectionString)))
			{
				using(OleDbCommand cmd = new OleDbCommand(query, connection))
				{
					connection.Open();
					DataTable table = new DataTable();
					// SchemaOnly returns column metadata without rows, so the table gets columns
					// but no data.
					table.Load(cmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly));
					return table;
				}
			}
		}
		public DbDataReader ExecuteReader(string connectionString, string query)
		{
			OleDbConnection connection = new OleDbConnection(PelrobexDataUtils.GetConnectionString(connectionString));
			OleDbCommand cmd = new OleDbCommand(query, connection);
			connection.Open();
			// CloseConnection makes closing the reader close the connection opened here; nothing
			// else refers to it.
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query)
		{
			// Runs with the provider's default timeout and no transaction.
			return ExecuteReader(databaseConnection, query, 0, null);
		}

		public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout)
		{
			return ExecuteReader(databaseConnection, query, queryTimeout, null);
		}

		/// <summary>
		/// Provides a data reader using the OLEDB data provider
		/// </summary>
		/// <param name="databaseConnection">A live database connection</param>
		/// <param name="query">The query to execute</param>
		/// <param name="queryTimeout">The time the query has to execute</param>
		/// <param name="dbTransaction">An optional transaction the query runs in</param>
		/// <returns>A list of read only records from the database</returns>
		public DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout, DbTransaction dbTransaction)
		{
            OleDbConnection connection = databaseConnection as OleDbConnection;
            OleDbCommand cmd = new OleDbCommand(query, connection);

            if (dbTransaction != null)
            {
                // Cast with as, so a transaction of any other provider type becomes null.
                cmd.Transaction = dbTransaction as OleDbTransaction;
            }
            // Zero or a negative value keeps the command's default timeout.
            if (queryTimeout > 0)
            {
                cmd.CommandTimeout = queryTimeout;
            }
            // The reader leaves the caller's connection open when closed.
            return cmd.ExecuteReader();
		}

		public DbTransaction StartTransaction()
		{
			// Needs the connection from the string constructor; after Dispose or with the
			// parameterless constructor it is null.
			return this._connection.BeginTransaction();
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
			// The connection lets the builder look up this provider's quote prefix and suffix.
			return GetCommandBuilder().QuoteIdentifier(identifier, this._connection);
		}

		public string UnquoteIdentifier(string identifier)
		{
			return GetCommandBuilder().UnquoteIdentifier(identifier, this._connection);
		}

		public string GetDriver
		{
			get
			{
				// Returns an empty string when there is no owned connection, such as after
				// Dispose.
				if(this._connection != null)
				{
					return this._connection.Provider;
				}
				return string.Empty;
			}
		}

		public string SchemaSeparator
		{
			get
			{
				return GetCommandBuilder().SchemaSeparator;
			}
		}

		public string TableSchemaIdentifier 
		{
			get { return TABLE_SCHEMA_IDENT; }
		}

		public string QuotedIdentifierPattern
		{
			get
			{
				// The first read queries the connection; later reads reuse the cached value.
				if(this._quotedIdentifierPattern == null)
				{
					DataTable tbl = this._connection.GetSchema("DataSourceInformation");
					this._quotedIdentifierPattern = tbl.Rows[0]["QuotedIdentifierPattern"].ToString();
				}
				return this._quotedIdentifierPattern;
			}
		}

#endregion

		#region HELPER METHODS

		private OleDbCommandBuilder GetCommandBuilder()
		{
			if(this._cmdBuilder == null)
			{
				this._cmdBuilder = new OleDbCommandBuilder();
			}
			return this._cmdBuilder;
		}
		#endregion
		#region INTERFACE

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

#endregion
#region HELPER METHODS

		/// <summary>
		/// Only the explicit Dispose path releases the connection. The finaliser path does nothing,
		/// because the connection is a managed object with its own finaliser.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_hasDisposed)
			{
				if (disposing)
				{
					if (this._connection != null)
					{
						this._connection.Dispose();
						this._connection = null;
					}
					this._hasDisposed = true;
				}
			}
		}

#endregion
#region FINALISERS

        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalisation.
        /// </summary>
        ~OleDbDatabase()
		{
			Dispose(false);
		}
        #endregion
    }

}
