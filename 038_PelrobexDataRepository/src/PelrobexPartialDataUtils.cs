using Pelrobex.Utils;
using Pelrobex.Utils.Model;

using System.Data;
using System.Data.SqlClient;

namespace Pelrobex.Data.Repository;

/// <summary>
/// This class is intended to be extendable, so that client specific variants can share the same data util class.
/// </summary>
public class PelrobexPartialDataUtils
{
    private IConfigurationProvider _configurationProvider;

    #region Constructor

    public PelrobexPartialDataUtils(IConfigurationProvider configurationProvider)
    {
        _configurationProvider = configurationProvider;
    }

    #endregion

    #region Table Retrieval

    /// <summary>
    /// Retrieves a datatable copy from the database for 'selectAllLookupValues'
    /// Establishes a connection to a Database, retrieves a dataset of the table named in TableName and closes the connection.
    /// </summary>
    public DataTable RetrieveTable(string tableName)
    {
        using SqlConnection connection = this.IntegrationManagerDatabase();
        DataTable table = new DataTable();
        // The table name is bracket-quoted to stop it being read as SQL. For example, dbo.My]Tab
        // becomes [dbo].[My]]Tab].
        SqlDataAdapter adapter = new SqlDataAdapter("select * from " + QuoteTableName(tableName), connection);
        // Fill runs on the already-open connection; the using statement closes it when the method
        // returns.
        adapter.Fill(table);
        return table;
    }

    /// <summary>
    /// Quotes each part of a (possibly schema qualified) table name as a SQL Server identifier.
    /// </summary>
    private static string QuoteTableName(string tableName)
    {
        // A null name becomes empty and yields [], so the failure shows up as a SQL error rather
        // than a null reference.
        var parts = (tableName ?? string.Empty).Split('.');
        for (var i = 0; i < parts.Length; i++)
        {
            // Outer brackets are stripped before quoting, so names that are already quoted are not
            // double-wrapped; inner ] is doubled.
            parts[i] = "[" + parts[i].Trim().TrimStart('[').TrimEnd(']').Replace("]", "]]") + "]";
        }
        return string.Join(".", parts);
    }

    #endregion

    #region Connection Strings

    /// <summary>
    /// Creates a SQL Connection to the configured data source stored in configuration file.
    /// </summary>
    /// <returns>A SqlConnection connection object</returns>
    public SqlConnection IntegrationManagerDatabase()
    {
        // The caller owns the returned open connection and must dispose it.
        var connection = new SqlConnection(this.ConnectionString());

        try
        {
            connection.Open();
            return connection;

        }
        catch (SqlException)
        {
            throw;
        }
    }

    /// <summary>
    /// Returns the database source from the connection string stored in configuration file.
    /// </summary>
    /// <returns>A string connection source</returns>
    public string ConnectionString()
    {
        // The configured connection string is stored encrypted and is decrypted on every call.
        return Encryption.DecryptString(_configurationProvider.DBConnectionStringDotNet, string.Empty);
    }

    #endregion
}
