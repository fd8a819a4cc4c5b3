/*
 * Runs queries and handles identifiers over ODBC. Members that take a connection string open a
 * connection of their own for each call. Quoting, the identifier pattern, the driver name and
 * transactions work through the single connection opened by the string constructor and released by
 * Dispose. A command builder created on first use supplies quoting and the schema separator.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace Pelrobex.Utils.Data {
	public class OdbcDatabase : IDatabase, IDisposable {
		/// <summary>
		/// ODBC catalog results name the schema column TABLE_SCHEM, unlike the OLE DB form.
		/// </summary>
		const string TABLE_SCHEMA_IDENT = "TABLE_SCHEM";
		string _quotedIdentifierPattern;
		bool _hasDisposed;
		OdbcConnection _connection;
		OdbcCommandBuilder _cmdBuilder;

		public OdbcDatabase () { }

		public OdbcDatabase (string connectionString) {
			this._connection = (OdbcConnection) OpenConnection (connectionString);
		}

		public IDbConnection Connection {
			get { return this._connection; }
		}

		/// <summary>
		/// Returns true only when Open succeeds; a failed open throws instead of returning false,
		/// and the test connection is disposed either way.
		/// </summary>
		public bool TryConnectDatabase (string connectionString) {
			using (var connection = new OdbcConnection (connectionString)) {
				connection.Open ();
				return true;
			}
		}

		public IDbConnection OpenConnection (string connectionString) {
			var connection = new OdbcConnection (connectionString);
			connection.Open ();

			return connection;
		}

		/// <summary>
		/// Executes the query and returns the result in a datatable.
		/// </summary>
		/// <param name="connectionString">
		/// The connection string.
		/// </param>
		/// <param name="query">
		/// The query.
		/// </param>
		/// <returns>
		/// A populated data table.
		/// </returns>
		public DataTable QueryDatabase (string connectionString, string query) {
			// Fill opens the closed connection itself and closes it after loading, so the table is
			// complete before the connection is disposed.
			var dt = new DataTable ();

			using (var cn = new OdbcConnection (connectionString)) {
				var da = new OdbcDataAdapter (query, cn);
				da.Fill (dt);
			}

			return dt;
		}

		public DataTable GetSchema (string connectionString, string query) {
			using (var connection = new OdbcConnection (connectionString)) {
				using (var command = new OdbcCommand (query, connection)) {
					connection.Open ();
					var dataTable = new DataTable ();
					// SchemaOnly yields column metadata without rows, so the table gets the
					// result's columns and no data.
					dataTable.Load (command.ExecuteReader (CommandBehavior.SchemaOnly));
					return dataTable;
				}
			}
		}

		public DbDataReader ExecuteReader (string connectionString, string query) {
			// Create a connection
			var connection = new OdbcConnection (connectionString);

			// Create a command and prepare it for execution
			var cmd = new OdbcCommand (query, connection);

			try {
				// Open the connection and return the reader
				connection.Open ();
				// CloseConnection ties the connection to the reader, so disposing the reader also
				// closes the connection.
				return cmd.ExecuteReader (CommandBehavior.CloseConnection);
			} catch {
				// When Open or execution fails, no reader exists to close the connection, so both
				// objects are released here.
				cmd.Dispose ();
				connection.Dispose ();
				throw;
			}
		}

		public DbDataReader ExecuteReader (IDbConnection databaseConnection, string query) {
			return ExecuteReader (databaseConnection, query, 0);
		}

		public DbDataReader ExecuteReader (IDbConnection databaseConnection, string query, int queryTimeout) {
			return ExecuteReader (databaseConnection, query, queryTimeout, null);
		}

		public DbDataReader ExecuteReader (IDbConnection databaseConnection, string query, int queryTimeout, DbTransaction dbTransaction) {
			OdbcConnection connection = databaseConnection as OdbcConnection;

			// Create a command and prepare it for execution
			var cmd = new OdbcCommand (query, connection);

			if (dbTransaction != null) {
				cmd.Transaction = dbTransaction as OdbcTransaction;
			}

			// Only a positive timeout is applied; the zero passed by the shorter overloads keeps
			// the command's default.
			if (queryTimeout > 0) {
				cmd.CommandTimeout = queryTimeout;
			}

			// Without CloseConnection the caller's connection stays open after the reader closes.
			return cmd.ExecuteReader ();
		}

		public DbTransaction StartTransaction () {
			// Uses the instance connection, so it needs the string constructor.
			return this._connection.BeginTransaction ();
		}


		public DbCommand GetCommand () {
			return new OdbcCommand ();
		}

		public DbParameter GetParameter () {
			return new OdbcParameter ();
		}

		public string QuoteIdentifier (string identifier) {
			return GetCommandBuilder ().QuoteIdentifier (identifier, _connection);
		}

		public string GetDriver {
			get { return _connection == null ? String.Empty : _connection.Driver; }
		}

		public string SchemaSeparator {
			get { return GetCommandBuilder ().SchemaSeparator; }
		}

		public string QuotedIdentifierPattern {
			get {
				if (_quotedIdentifierPattern == null) {
					// Needs the open instance connection. The first row of the
					// DataSourceInformation metadata supplies the regex that NamespacedTable.Parse
					// uses to find quoted identifiers.
					var schema = _connection.GetSchema ("DataSourceInformation");
					_quotedIdentifierPattern = schema.Rows[0]["QuotedIdentifierPattern"].ToString ();
				}

				return _quotedIdentifierPattern;
			}
		}

		public string TableSchemaIdentifier {
			get { return TABLE_SCHEMA_IDENT; }
		}

		public string UnquoteIdentifier (string identifier) {
			return GetCommandBuilder ().UnquoteIdentifier (identifier, _connection);
		}

		OdbcCommandBuilder GetCommandBuilder () {
			// Created lazily and reused; with no adapter attached, it serves only for quoting and
			// the separator.
			return _cmdBuilder ?? (_cmdBuilder = new OdbcCommandBuilder ());
		}

		#region IDisposable Members

		public void Dispose () {
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing) {
			// Dispose(false) from the finalizer changes nothing, so only an explicit Dispose
			// releases the connection and sets the flag.
			if (!_hasDisposed) {
				if (disposing) {
					if (_connection != null) {
						_connection.Dispose ();
						_connection = null;
					}

					_hasDisposed = true;
				}
			}
		}

		~OdbcDatabase () {
			Dispose (false);
		}

		#endregion
	}
}
