using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Raw SQL against the product database, whose connection string is read from the application
    /// configuration, and against other databases by connection string. The SQL is the caller's.
    /// </summary>
    public class PelrobexDataUtils
    {
        private const string SELECT_ALL_FROM = "select * from ";
        private const int SHORT_CONNECT_TIMEOUT_SECONDS = 5;

        /// <summary>
        /// Every row of <paramref name="tableName"/>; the text may carry its own where clause.
        /// </summary>
        public DataTable RetrieveTable(string tableName)
        {
            using (SqlConnection connection = IntegrationManagerDatabase())
            {
                DataTable table = new DataTable();
                new SqlDataAdapter(SELECT_ALL_FROM + tableName, connection).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// An open connection to the product database; the caller disposes it.
        /// </summary>
        public SqlConnection IntegrationManagerDatabase()
        {
            SqlConnection connection = new SqlConnection(ConnectionString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The product database connection string, decrypted from the application configuration.
        /// </summary>
        public static string ConnectionString()
        {
            return Encryption.DecryptString(ConfigurationUtil.DBConnectionStringDotNet(), string.Empty);
        }

        /// <summary>Runs a command against the product database.</summary>
        public static void ExecuteCommand(string sqlCommand)
        {
            using (SqlConnection connection = new PelrobexDataUtils().IntegrationManagerDatabase())
            {
                ExecuteCommand(connection, sqlCommand);
            }
        }

        /// <summary>Runs a command on an open connection, which stays open.</summary>
        public static void ExecuteCommand(DbConnection connection, string sqlCommand)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sqlCommand;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens the database of <paramref name="connectionString"/> (OLE DB, ODBC or SQL Server, by
        /// the string's form) and runs the query. With <paramref name="closeConnection"/> the
        /// connection closes with the reader.
        /// </summary>
        public static IDataReader ExecuteReader(string connectionString, string query, bool closeConnection)
        {
            DbConnection connection = CreateConnection(connectionString);
            try
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = query;
                return command.ExecuteReader(closeConnection ? CommandBehavior.CloseConnection : CommandBehavior.Default);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Opens and closes a connection to prove the database can be reached; failures throw.
        /// </summary>
        public static bool TryConnectDatabase(string connectionString, bool useShortTimeout = false)
        {
            using (DbConnection connection = CreateConnection(connectionString, useShortTimeout))
            {
                connection.Open();
                return true;
            }
        }

        private static DbConnection CreateConnection(string connectionString, bool useShortTimeout = false)
        {
            string lowered = (connectionString ?? string.Empty).ToLowerInvariant();

            if (lowered.Contains("provider"))
                return new OleDbConnection(connectionString);

            if (lowered.Contains("driver"))
                return new OdbcConnection(connectionString);

            if (!useShortTimeout)
                return new SqlConnection(connectionString);

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString) { ConnectTimeout = SHORT_CONNECT_TIMEOUT_SECONDS };
            return new SqlConnection(builder.ConnectionString);
        }
    }
}
