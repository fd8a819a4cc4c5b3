using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using Pelrobex.Resources;
using Pelrobex.Utils.Model;
namespace Pelrobex.Utils.Data {
    /// <summary>
    /// Database utilities for non Integration Manager database environment.
    /// </summary>
    public class PelrobexDatabaseUtilities  {
        /// <summary>
        /// Only the instance methods read this provider; the static methods work from the
        /// connection or string passed in.
        /// </summary>
        private readonly IConfigurationProvider _configurationProvider;

        #region Property Values
        /// <summary>
        /// SERVERPROPERTY returns the product version as dotted text such as "13.0.5026.0", whose
        /// leading number is the major version.
        /// </summary>
        private const string SQL_SVR_VER_SELECT = "select SERVERPROPERTY('productversion')";
        /// <summary>
        /// DB_NAME() is the database the connection is currently in, so the level reported is for
        /// that catalog, not for the server default.
        /// </summary>
        private const string SQL_COMPAT_LEVEL_SELECT = "SELECT compatibility_level FROM sys.databases WHERE name = DB_NAME()";
        /// <summary>
        /// Filled with an int by SetCompatibilityLevel, so only digits can enter the statement
        /// text.
        /// </summary>
        private const string SQL_COMPAT_LEVEL_ALTER = "ALTER DATABASE CURRENT SET COMPATIBILITY_LEVEL = {0}";
        private const string SQL_CLIENT_11 = "SQL Server Native Client 11.0";
        private const string SQL_CLIENT_17 = "ODBC Driver 17 for SQL Server";
        private const string SQL_CLIENT_18 = "ODBC Driver 18 for SQL Server";
        /// <summary>
        /// Backend Database Information
        /// </summary>
        private static readonly string[] _driverProbeList =  { SQL_CLIENT_18, SQL_CLIENT_17, SQL_CLIENT_11 };
        /// <summary>
        /// Both .NET templates force encryption but accept the server certificate without
        /// validation; the ODBC templates below do the same.
        /// </summary>
        private const string DOT_NET_DB_PASS_CONNECT = "Data Source={0};Initial Catalog={1};User Id={2};Password={3};Encrypt=Yes;TrustServerCertificate=Yes;";
        private const string DOT_NET_DB_NO_PASS_CONNECT = "Data Source={0};Initial Catalog={1};Integrated Security=SSPI;Encrypt=Yes;TrustServerCertificate=Yes;";
        /// <summary>
        /// The tripled braces give literal braces around the driver name after string.Format, e.g.
        /// "Driver={ODBC Driver 18 for SQL Server};".
        /// </summary>
        private const string ODBC_DB_PASS_CONNECT = "Driver={{{0}}};Server={1};Database={2};Uid={3};Pwd={4};Encrypt=Yes;TrustServerCertificate=Yes;";
        private const string ODBC_DB_NO_PASS_CONNECT = "Driver={{{0}}};Server={1};Database={2};Trusted_Connection=yes;Encrypt=Yes;TrustServerCertificate=Yes;";
        /// <summary>
        /// Provider names matched by ConvertProviderStringToSQLVersion; the match is exact and case
        /// sensitive.
        /// </summary>
        private const string SQL_SVR_PRVDR_2005 = "SQLNCLI";
        private const string SQL_SVR_PRVDR_2008 = "SQLNCLI10";
        private const string SQL_SVR_PRVDR_2012 = "SQLNCLI11";
        public const SQLServerVersionEnum MINIMUM_SUPPORTED_SQL_VERSION = SQLServerVersionEnum.SQLServer2016;
        /// <summary>
        /// 130 is the level that matches SQL Server 2016 (13 * 10), keeping it in step with
        /// MINIMUM_SUPPORTED_SQL_VERSION.
        /// </summary>
        public const int MINIMUM_SUPPORTED_COMPATIBILITY_LEVEL = 130;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for RealisiableDatabaseUtilities
        /// </summary>
        /// <param name="configurationProvider">IMAN scope configuration for non-similation execution.</param>
        public PelrobexDatabaseUtilities(IConfigurationProvider configurationProvider) {
            _configurationProvider = configurationProvider;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Determine from the open database connection the version of SQL Server being used.
        /// </summary>
        /// <param name="connection">Valid SQL connection</param>
        /// <returns>Version enumerated value.</returns>
                public static SQLServerVersionEnum DetermineSQLVersion(SqlConnection connection) {
            // The cast assumes the scalar is a string; a null result passes the cast and is
            // rejected just below.
            string version = (string)new SqlCommand(SQL_SVR_VER_SELECT, connection).ExecuteScalar();
            if (string.IsNullOrEmpty(version)) {
                throw new ArgumentException(string.Format(UtilsRsrc.INVALID_SQL_VERSION_RESULT, version));
            }

            // A version with no dot is rejected rather than parsed whole.
            int dotIndex = version.IndexOf('.');
            if (dotIndex < 0) {
                throw new ArgumentException(string.Format(UtilsRsrc.INVALID_SQL_VERSION_RESULT, version));
            }
            // Keeps only the major part: "13.0.5026.0" becomes "13", which maps to SQLServer2016.
            version = version.Substring(0, dotIndex);
            // A parsable major number missing from the enum, such as a newer engine, ends in
            // NotSupportedException instead of an unnamed enum value.
            if (int.TryParse(version, out var versionNumber) && Enum.IsDefined(typeof(SQLServerVersionEnum), versionNumber)) {
                return (SQLServerVersionEnum)versionNumber;
            }

            throw new NotSupportedException(string.Format(UtilsRsrc.SQL_SERVER_NOT_SUPPORTED, version));
        }
        /// <summary>
        /// Determines if the version is valid based on the contract of minimum SQL Server version.
        /// </summary>
        /// <param name="version">SQL Version enumerated value.</param>
        /// <returns>True if version is greater than or equal to the minimum. Otherwise, false.</returns>
                public static bool IsSupportedSQLVersion(SQLServerVersionEnum version) {
            // Relies on the enum values rising with each release, since the comparison is numeric.
            return version >= MINIMUM_SUPPORTED_SQL_VERSION;
        }
        /// <summary>
        /// Ensure that the version of SQL Server being used meets the minimum requirement.
        /// </summary>
        /// <param name="connection">Valid SQL connection</param>
        public static void EnsureSupportedSQLVersion(SqlConnection connection) {
            // Throws NotSupportedException first if the engine major version is not a known enum
            // value.
            SQLServerVersionEnum version = DetermineSQLVersion(connection);
            if (!IsSupportedSQLVersion(version)) {
                throw new IManDatabaseVersionException(string.Format(UtilsRsrc.SQL_SERVER_VERSION_UNSUPPORTED, ResourceEnumConverter.ConvertToString(version)));
            }
        }
        /// <summary>
        /// Determine from the open database connection the seqeunce level for the database.
        /// </summary>
        /// <param name="connection">Valid SQL Connection</param>
        /// <returns>Sequence level for the SQL Server Database</returns>
                public static int DetermineCompatibilityLevel(SqlConnection connection) {
            object result = new SqlCommand(SQL_COMPAT_LEVEL_SELECT, connection).ExecuteScalar();
            // ExecuteScalar yields null when no row matches and DBNull for a null column; both are
            // reported against the connection's database.
            if (result == null || result == DBNull.Value) {
                throw new ArgumentException(string.Format(UtilsRsrc.INVALID_SQL_COMPAT_LEVEL_RESULT, connection.Database));
            }

            return Convert.ToInt32(result);
        }
        /// <summary>
        /// Determines if the compatablity level of the database is greater than or equal to the minimum
        /// IMan supported compatibility level.
        /// </summary>
        /// <param name="compatibilityLevel">The database compatibility level to be compared.</param>
        /// <returns>True if the compatibility level is greater-than-or-equal-to that of the integration manager system.</returns>
                public static bool IsSupportedCompatibilityLevel(int compatibilityLevel) {
            return compatibilityLevel >= MINIMUM_SUPPORTED_COMPATIBILITY_LEVEL;
        }
        /// <summary>
        /// Determines the highest compatibility level of the database based on the serasion level support.
        /// </summary>
        /// <param name="version">The version of the SQL Server engine.</param>
        /// <returns>Highest compatability level of the database based on the version of the engine.</returns>
                public static int HighestCompatibilityLevel(SQLServerVersionEnum version) {
            // Major version times ten, e.g. SQLServer2019 (15) gives 150 and SQLServer2016 (13)
            // gives 130.
            return (int)version * 10;
        }
        /// <summary>
        /// Execute the sql command using the specified connection to update the comptability level of the
        /// database.
        /// </summary>
        /// <param name="connection">Connection to database with level compatibility modification priviliges.</param>
        /// <param name="compatibilityLevel">Higher compatibility level</param>
        public static void SetCompatibilityLevel(SqlConnection connection, int compatibilityLevel) {
            //  Compatibility level parameter is not a target of SQL Injection vulernability.
            using (SqlCommand cmd = new SqlCommand(string.Format(SQL_COMPAT_LEVEL_ALTER, compatibilityLevel), connection)){
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Determines if the IMan database (SQL Server only) is valid against the required engine version
        /// and compatibilty level.
        /// </summary>
        /// <param name="connection">Connection to the database.</param>
        public static void EnsureSupportedDatabase(SqlConnection connection) {
            // Engine version is checked before compatibility level, so an old engine is reported
            // even when its level would also fail.
            EnsureSupportedSQLVersion(connection);
            int compatLevel = DetermineCompatibilityLevel(connection);
            if (!IsSupportedCompatibilityLevel(compatLevel)) {
                throw new IManDatabaseVersionException(string.Format(UtilsRsrc.SQL_COMPATIBILITY_LEVEL_UNSUPPORTED,
                    compatLevel, MINIMUM_SUPPORTED_COMPATIBILITY_LEVEL));
            }
        }
        #endregion

        #region Class Methods (Integration Manager Specific)
        /// <summary>
        /// Check that the provided database connection string is valid.
        /// </summary>
        /// <param name="connectionString">Connection string to the 'dotNet' database.</param>
        /// <returns>True if the connection is valid. False if the connection is invalid.</returns>
        public bool CheckSqlDriver(string connectionString) {
            using (SqlConnection connection = new SqlConnection(connectionString)) {
                try {
                    // Returns true only after a successful open; other exception types, such as
                    // SqlException, are not caught here.
                    connection.Open();
                    return true;
                } catch (InvalidOperationException) {
                    // On InvalidOperationException the result falls back to whether any listed
                    // driver is found, so true here does not mean the connection opened.
                    if (!string.IsNullOrEmpty(_configurationProvider.DatabaseDriverProvider.DetermineSqlDriver(_driverProbeList))) {
                        return true;
                    }
                    return false;
                }
            }
        }
        #endregion

        #region Class Methods
        /// <summary>
        /// Generates connection string from the given parameters
        /// </summary>
        /// <param name="sqlInstance">the sql instance name</param>
        /// <param name="database">the database name</param>
        /// <param name="userName">the user name</param>
        /// <param name="password">the password</param>
        /// <returns>the connection string</returns>
        public string GenerateDotNetDB(string sqlInstance, string database, string userName, string password) {
            // The driver found is not passed on; the .NET string built below has no driver part.
            string sqlDriver = _configurationProvider.DatabaseDriverProvider.DetermineSqlDriver(_driverProbeList);
            return GenerateDotNetConnectionStringPrivate(sqlInstance, database, userName, password);
        }
        /// <summary>
        /// Generates the ODBC connection string
        /// </summary>
        /// <param name="sqlInstance">the sql instance name</param>
        /// <param name="database">the database name</param>
        /// <param name="userName">the user name</param>
        /// <param name="password">the password</param>
        /// <returns>the connection string</returns>
        public string GenerateODBCConnectionString(string sqlInstance, string database, string userName, string password) {
            // Probes drivers newest first (18, 17, then Native Client 11), so the first one
            // present is written into the string.
            string driver = _configurationProvider.DatabaseDriverProvider.DetermineSqlDriver(_driverProbeList);
            return GenerateODBCConnectionStringPrivate(sqlInstance, database, userName, password, driver);
        }
        /// <summary>
        /// Concert Provider decription from the connection string to a SQL Version Enumerated Value.
        /// </summary>
        /// <param name="provider">Connection Provider value.</param>
        /// <returns>Enumerated SQL version for the connection provider.</returns>
                public SQLServerVersionEnum ConvertProviderStringToSQLVersion(string provider) {
            // Only the three Native Client provider names map to a version; anything else,
            // including null, throws.
            switch (provider) {
                case SQL_SVR_PRVDR_2005:
                    return SQLServerVersionEnum.SQLServer2005;
                case SQL_SVR_PRVDR_2008:
                    return SQLServerVersionEnum.SQLServer2008;
                case SQL_SVR_PRVDR_2012:
                    return SQLServerVersionEnum.SQLServer2012;
                default:
                    // SQL Client provider that does not support the new SQL Server Providers
                    throw new NotSupportedException(string.Format(UtilsRsrc.SQL_SERVER_NOT_SUPPORTED, provider));
            }
        }
        /// <summary>
        /// Determines the connection string type for a connection string.
        /// </summary>
        /// <param name="connectionString">Connection string to be checked.</param>
        /// <returns>The connection type of the connection string.</returns>
                public static ConnectionStringType DetermineConnectionStringType(string connectionString) {
            // Lower-cased so keyword matching ignores case. The test is a plain substring, so
            // "provider" anywhere, even inside a value, wins over "driver".
            connectionString = connectionString.ToLower();
            if (connectionString.Contains("provider")) {
                return ConnectionStringType.ProviderBased;
            }
            if (connectionString.Contains("driver")) {
                return ConnectionStringType.DriverBased;
            }

            return ConnectionStringType.Unknown;
        }
        /// <summary>
        /// Determines the appropriate database provider (driver/provider) for the connection string
        /// type and attempts to connect to the database. Allows the caller to th specific type of
        /// connection method (OleDb / Odbc).
        /// </summary>
        /// <param name="connectionString">Connection string for a database provider.</param>
        /// <param name="tryDifferentConnections">Try connecting to the database using the alternate connections.</param>
        /// <returns>True if connected to the database.</returns>
                public static bool TryConnectDatabase(string connectionString, bool tryDifferentConnections) {
            // An Unknown string throws here, before any connection is attempted and regardless of
            // tryDifferentConnections.
            ConnectionStringType checkConnectionStringType = GetCheckConnectionType(connectionString);

            try {
                if (checkConnectionStringType == ConnectionStringType.ProviderBased) {
                    using OleDbConnection connection = new OleDbConnection(connectionString);
                    connection.Open();
                    return true;
                }

                using OdbcConnection odbcConnection = new OdbcConnection(connectionString);
                odbcConnection.Open();
                return true;
            } catch (Exception ex) {
                // Without the fallback flag the first failure propagates with its original stack.
                if (!tryDifferentConnections) {
                    throw;
                }
                // Try the alternate type of connection.
                try {
                    // Tries the opposite technology to the first attempt: OleDb for driver
                    // strings, ODBC for provider strings.
                    if (checkConnectionStringType == ConnectionStringType.DriverBased) {
                        using var connection = new OleDbConnection(connectionString);
                        connection.Open();
                        return true;
                    }

                    using var odbcConnection = new OdbcConnection(connectionString);
                    odbcConnection.Open();
                    return true;

                } catch (Exception) {
                    // If failure on the alternative connection, rethrow the original error.
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Retrieve the entire table from the data repository.
        /// </summary>
        /// <param name="tableName">Table containing the find criteria.</param>
        /// <returns>All rows in the table.</returns>
		/// <!-- CodeQuality IgnoreFile[S2078]: The tableName is verified against the IMan tables. -->		
        public DataTable RetrieveTable(string tableName) {
            // Since the table name cannot be parameterized for SQL Injection protection, check that the
            // table is valid for the database.
            using (SqlConnection connection = IntegrationManagerDatabase()) {
                // Must run before the string concatenation below, which is the only guard on the
                // table name in the query.
                VerifyTable(connection, tableName);
                DataTable results = new DataTable();
                new SqlDataAdapter(@"select * from " + tableName, connection).Fill(results);

                return results;
            }
        }
        /// <summary>
        /// Create a new connection (the connection needs be manually closed when the task is completed)
        /// for the Integration Manager SQL database interface.
        /// </summary>
        /// <returns>new connection</returns>
        public SqlConnection IntegrationManagerDatabase() {
            // Ownership of the open connection passes to the caller, who must dispose it; a failed
            // open leaves it undisposed here.
            SqlConnection sqlConnection = new SqlConnection(ConnectionString());
            try {
                sqlConnection.Open();
                return sqlConnection;
            } catch (SqlException) {
                throw;
            }
        }
        /// <summary>
        /// Retrieve the connection string for making connections to the Integration Manager SQL Server database.
        /// </summary>
        /// <returns> connection string</returns>
        public string ConnectionString() {
            // The stored .NET connection string is encrypted; it is decrypted with an empty second
            // argument.
            return Encryption.DecryptString(_configurationProvider.DBConnectionStringDotNet, string.Empty);
        }
        /// <summary>
        /// Retrieve the connection string for the ODBC based database communication.
        /// </summary>
        /// <returns>Connection string for the ODBC definition of the .NET SQL connection string</returns>
        public string ConnectionStringODBC() {
            var dotNetConnect = Encryption.DecryptString(_configurationProvider.DBConnectionStringDotNet, string.Empty);

            return ConnectionStringODBC(dotNetConnect);
        }
        /// <summary>
        /// Reformat a .NET connection string into an ODBC connection string.
        /// </summary>
        /// <param name="sqlConnectionString">.NET Connection String</param>
        /// <returns>ODBC Connection String equivalent.</returns>
        public string ConnectionStringODBC(string sqlConnectionString) {

            // Missing keys leave the matching value null; a null or empty user id then yields a
            // trusted-connection string without credentials.
            Dictionary<string, string> connectionParts = ConnectionStringParser.ParseStringIntoTokens(sqlConnectionString);
            connectionParts.TryGetValue("Data Source", out var sqlInstance);
            connectionParts.TryGetValue("Initial Catalog", out var dotNetDatabase);
            connectionParts.TryGetValue("User Id", out var dotNetUser);
            connectionParts.TryGetValue("Password", out var dotNetPass);

            return GenerateODBCConnectionString(sqlInstance, dotNetDatabase, dotNetUser, dotNetPass);
        }
        /// <summary>
        /// Reformat an ODBC connection string into a .NET SQL connection string.
        /// </summary>
        /// <param name="odbcConnectionString">ODBC connection string</param>
        /// <returns>.NET SQL connection string equivalent.</returns>
                public static string ConnectionStringSql(string odbcConnectionString) {

            // Reads only Server, Database, Uid and Pwd; any other ODBC options, including the
            // driver, are dropped from the result.
            Dictionary<string, string> connectionParts = ConnectionStringParser.ParseStringIntoTokens(odbcConnectionString);
            connectionParts.TryGetValue("Server", out var sqlInstance);
            connectionParts.TryGetValue("Database", out var dotNetDatabase);
            connectionParts.TryGetValue("Uid", out var dotNetUser);
            connectionParts.TryGetValue("Pwd", out var dotNetPass);

            return GenerateDotNetConnectionStringPrivate(sqlInstance, dotNetDatabase, dotNetUser, dotNetPass);
        }
        /// <summary>
        /// Execute a command against the managed IMan database.
        /// </summary>
        /// <param name="sqlCommand">Command to be executed</param>
		/// <!-- CodeQuality IgnoreFile[S2077]: S2077 The connection is from the internal database connection factory. -->		
		public void ExecuteCommand(string sqlCommand) {
            using (SqlConnection connection = IntegrationManagerDatabase()) {
                using (SqlCommand command = connection.CreateCommand()) {
                    // The text runs as given, with no parameters, over a fresh connection that is
                    // closed when done.
                    command.CommandText = sqlCommand;
                    command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// Executes the <paramref name="sqlCommand"/> using the given <paramref name="connection"/>.
        /// </summary>
        /// <param name="connection">The open database connection to be used by the <paramref name="sqlCommand"/>,</param>
        /// <param name="sqlCommand">The sql command to execute.</param>
		public static void ExecuteCommand(DbConnection connection, string sqlCommand) {
            // The connection must already be open; it is not opened or closed here.
            using (DbCommand command = connection.CreateCommand()) {
                command.CommandText = sqlCommand;
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Ensure that the Table being accessed through the sql injection protected framework is valid for the Integration Manager Database.
        /// </summary>
        /// <param name="connection">Valid SQL Connection to a valid Integration Manager Database.</param>
        /// <param name="tableName">Intended table for query (need at least part of the Table schema if there are other tables of the same name in other schemas.</param>
		/// <!-- CodeQuality IgnoreFile[S2077]: The connection is from the internal database connection factory. -->		
        private void VerifyTable(SqlConnection connection, string tableName) {
            // Determine that the tableName is the name refers to a valid table.
            using (SqlCommand check = new SqlCommand(@"SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE [TABLE_NAME] = @table", connection)) {
                check.CommandType = CommandType.Text;
                // The check matches TABLE_NAME only, so a schema-qualified name such as
                // "dbo.Orders" finds no row and is rejected.
                check.Parameters.Add(new SqlParameter("@table", tableName));
                // Validate Table exists in scema or schemas
                if (((int?)check.ExecuteScalar()).GetValueOrDefault() == 0) {
                    throw new ArgumentException(string.Format(UtilDataRsrc.RETRIEVE_TABLE_INVALID_TABLE, tableName));
                }
            }
        }
        /// <summary>
        /// Generate the connection string for again an ODBC driver.
        /// </summary>
        /// <param name="sqlInstance">the sql instance name</param>
        /// <param name="database">the database name</param>
        /// <param name="userName">the user name</param>
        /// <param name="password">the password</param>
        /// <param name="driver">Currently assigned ODBC driver.</param>
        /// <returns>the connection string</returns>
        private static string GenerateODBCConnectionStringPrivate(string sqlInstance, string database, string userName, string password,
            string driver) {
            // A user id selects SQL login credentials; with none, the password is ignored and
            // Windows authentication is used.
            if (!string.IsNullOrEmpty(userName)) {
                return string.Format(ODBC_DB_PASS_CONNECT, driver,
                    sqlInstance, database, userName, password);
            } else {
                return string.Format(ODBC_DB_NO_PASS_CONNECT, driver,
                    sqlInstance, database);
            }
        }
        /// <summary>
        /// Generate the connection string based on the database parameters.
        /// </summary>
        /// <param name="sqlInstance">the sql instance name</param>
        /// <param name="database">the database name</param>
        /// <param name="userName">the user name</param>
        /// <param name="password">the password</param>
        /// <returns>the connection string</returns>
        private static string GenerateDotNetConnectionStringPrivate(string sqlInstance, string database, string userName, string password) {
            // Same rule as the ODBC builder: an empty user id produces an SSPI string and the
            // password is dropped.
            if (!string.IsNullOrEmpty(userName)) {
                return string.Format(DOT_NET_DB_PASS_CONNECT,
                    sqlInstance, database, userName, password);
            } else {
                return string.Format(DOT_NET_DB_NO_PASS_CONNECT,
                    sqlInstance, database);
            }
        }
        /// <summary>
        /// Ensure that the connection type is a supported value. Throw an exception if the connection type is an unsupported provider.
        /// </summary>
        /// <param name="connectionString">The connection string to be validated.</param>
        /// <returns>Connection type if valid.</returns>
        private static ConnectionStringType GetCheckConnectionType(string connectionString) {
            // Unknown means the string mentions neither "provider" nor "driver", so no connection
            // class can be chosen.
            ConnectionStringType checkConnectionStringType = DetermineConnectionStringType(connectionString);
            if (checkConnectionStringType == ConnectionStringType.Unknown) {
                throw new ConnectionTypeNotSupportedException(UtilsRsrc.CONNECT_STRING_UNDETERMINED_TYPE);
            }
            return checkConnectionStringType;
        }
        #endregion
    }
}
