using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using Pelrobex.Resources;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.Data {
    /// <summary>
    /// Define an Inteface for a Pelrobex Connection Factory for the IMan Database.
    /// </summary>
    public interface IManagedDatabaseConnectionFactory
    {
        /// <summary>
        /// Get a Managed Database Connection to the Database.
        /// </summary>
        /// <param name="connectionString">The connection string for database operations.</param>
        /// <returns>Valid Managed Database Connection</returns>
        ManagedDatabaseConnection GetDatabaseConnection(string connectionString);
        /// <summary>
        /// Gets a managed database connection for a ManagedDatabaseId
        /// </summary>
        /// <param name="managedDbId">The managed database id.</param>
        /// <returns>A Managed Database connection (IDatabase)</returns>
        ManagedDatabaseConnection GetManagedDatabaseConnection(string managedDbId);
    }
}
