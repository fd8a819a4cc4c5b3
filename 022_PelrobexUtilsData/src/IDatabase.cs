using System;
using System.Data;
using System.Data.Common;

namespace Pelrobex.Utils.Data
{
    /// <summary>
    /// Interface definition for Database access.
    /// </summary>
    public interface IDatabase: IDisposable
    {
        /// <summary>
        /// Current database connection.
        /// </summary>
        IDbConnection Connection { get; }
        /// <summary>
        /// Connect to the database. Must call the connect prior to execution of any query operations.
        /// </summary>
        /// <param name="connectionString">Connection string to database.</param>
        /// <returns>True: was able to connect, False: unable to connect.</returns>
        bool TryConnectDatabase(string connectionString);
        /// <summary>
        /// Returns a currently open database connection in case the user of the library wants to query further and then close/dispose. (detached from this object)
        /// </summary>
        /// <param name="connectionString">Connection string to database with parameters to be replaced.</param>
        /// <returns>Open database connection.</returns>
        IDbConnection OpenConnection(string connectionString);
        /// <summary>
        /// Executes an SQL query on the currently connected database and returns result set.
        /// 
        /// The query statement via ADO.NET as follows:
        /// @Parameter - use @paramName syntax - this is used by most databases besides oracle
        /// :Parameter - use :paramName syntax - this is only used by Oracle
        /// These are for where clauses
  
        /// $Parameter - use $paramName  - blind reference to a parameter to be used/replaced by calling functions - namely the ExecuteScalar attribute based utility
        /// @It$er - valid parameter only used in cases where we need to do replacements - namely the ExecuteScalar attribute based utility
        /// </summary>
        /// <param name="connectionString">Connection string to database with parameters to be replaced.</param>
        /// <param name="query">SQL query to execute.</param>
        /// <returns>Result set for the query.</returns>
        DataTable QueryDatabase(string connectionString, string query);
        /// <summary>
        /// Retrieve the schema associated with a datatable statement.
        /// </summary>
        /// <param name="connectionString">Connection string to database with parameters to be replaced.</param>
        /// <param name="query">SQL query to execute.</param>
        /// <returns>Schema for the datatable.</returns>
        DataTable GetSchema(string connectionString, string query);
        /// <summary>
        /// Executes an SQL query on the currently connected database and returns result set
        /// 
        /// The query statement via ADO.NET as follows:
        /// @Parameter - use @paramName syntax - this is used by most databases besides oracle
        /// :Parameter - use :paramName syntax - this is only used by Oracle
        /// These are for where clauses
  
        /// $Parameter - use $paramName  - blind reference to a parameter to be used/replaced by calling functions - namely the ExecuteScalar attribute based utility
        /// @It$er - valid parameter only used in cases where we need to do replacements - namely the ExecuteScalar attribute based utility
        /// </summary>
        /// <param name="connectionString">Connection string to database with parameters to be replaced.</param>
        /// <param name="query">SQL query to execute.</param>
        /// <returns>Execution reader</returns>
        DbDataReader ExecuteReader(string connectionString, string query);
        /// <summary>
        /// Executes an SQL query on the currently connected database and returns result set
        /// 
        /// The query statement via ADO.NET as follows:
        /// @Parameter - use @paramName syntax - this is used by most databases besides oracle
        /// :Parameter - use :paramName syntax - this is only used by Oracle
        /// These are for where clauses
  
        /// $Parameter - use $paramName  - blind reference to a parameter to be used/replaced by calling functions - namely the ExecuteScalar attribute based utility
        /// @It$er - valid parameter only used in cases where we need to do replacements - namely the ExecuteScalar attribute based utility
        /// </summary>
        /// <param name="databaseConnection">an open database connection, so that you can get access once and run many queries without opening and closing the database connection first </param>
        /// <param name="query">SQL query to execute</param>
        /// <returns>Execution reader</returns>
        DbDataReader ExecuteReader(IDbConnection databaseConnection, string query);
        /// <summary>
        /// Executes an SQL query on the currently connected database and returns result set
        /// 
        /// The query statement via ADO.NET as follows:
        /// @Parameter - use @paramName syntax - this is used by most databases besides oracle
        /// :Parameter - use :paramName syntax - this is only used by Oracle
        /// These are for where clauses
        ///  
        /// $Parameter - use $paramName  - blind reference to a parameter to be used/replaced by calling functions - namely the ExecuteScalar attribute based utility
        /// @It$er - valid parameter only used in cases where we need to do replacements - namely the ExecuteScalar attribute based utility
        /// </summary>
        /// <param name="databaseConnection">an open database connection, so that you can get access once and run many queries without opening and closing the database connection first</param>
        /// <param name="query">SQL query to execute</param>
        /// <param name="queryTimeout">The amount of time to wait in seconds before timeout on the query</param>
        /// <returns>Execution reader</returns>
        DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout);
        /// <summary>
        /// Executes an SQL query on the currently connected database and returns result set
        /// 
        /// The query statement via ADO.NET as follows:
        /// @Parameter - use @paramName syntax - this is used by most databases besides oracle
        /// :Parameter - use :paramName syntax - this is only used by Oracle
        /// These are for where clauses
        ///  
        /// $Parameter - use $paramName  - blind reference to a parameter to be used/replaced by calling functions - namely the ExecuteScalar attribute based utility
        /// @It$er - valid parameter only used in cases where we need to do replacements - namely the ExecuteScalar attribute based utility
        /// </summary>
        /// <param name="databaseConnection">an open database connection, so that you can get access once and run many queries without opening and closing the database connection first</param>
        /// <param name="query">SQL query to execute</param>
        /// <param name="queryTimeout">The amount of time to wait in seconds before timeout on the query</param>
        /// <param name="dbTransaction">the database transaction if there is one, null if there isnt one</param>
        /// <returns>Execution reader</returns>
        DbDataReader ExecuteReader(IDbConnection databaseConnection, string query, int queryTimeout, DbTransaction dbTransaction); 
        /// <summary>
        /// Start a transaction to the database. Start Transaction is to be used in conjunction with Open Connection since the connection attribute will be the one that beginst the transaction.
        /// 
        /// This is not currently supported for use with connect.
        /// </summary>
        /// <returns>Currently open transaction for the database connection.</returns>
        DbTransaction StartTransaction();
        /// <summary>
        /// Get a proper command object for the current IDbCommand.
        /// </summary>
        /// <returns>Command object for the connection type.</returns>
        DbCommand GetCommand();
        /// <summary>
        /// Get the parameter object for the connection type.
        /// </summary>
        /// <returns>Parameter used for the connection object.</returns>
        DbParameter GetParameter();
        /// <summary>
        /// Place a set of quotes around the name of the table or field as considered a delimited identifier for SQL.
        /// </summary>
        /// <param name="identifier">Field or table name to be placed in a quoted format.</param>
        /// <returns>Quoted representation of the field or table name.</returns>
        string QuoteIdentifier(string identifier);
        /// <summary>
        /// Remove quotations from a delimited table or field as in the case of ANSI style quotations in SQL.
        /// </summary>
        /// <param name="identifier">Field or table name to be removed from a quotedd format.</param>
        /// <returns>Unquoted representation of the field or table name.</returns>
        string UnquoteIdentifier(string identifier);
        /// <summary>
        /// Driver used in the connection stfor the database connection.
        /// </summary>
        string GetDriver { get; }
        /// <summary>
        /// Characters used in the SQL dialect to separate a database from a schema name when reference objects in a database engine.
        /// </summary>
        string SchemaSeparator { get; }
        /// <summary>
        /// Identify the pattern uded by the database engines SQL driver for fitting an identifier (quoted).
        /// </summary>
        string QuotedIdentifierPattern { get; }
        /// <summary>
        /// SQL Server Information Schema requires a schema name or be blank. 
        /// 
        /// This parameter returns the schema (if any) that support the internal framework SQL Injection requirements.
        /// </summary>
        string TableSchemaIdentifier { get; }
    }
}
