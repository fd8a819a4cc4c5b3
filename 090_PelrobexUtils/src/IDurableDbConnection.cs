/*
 * Contract for a database connection that runs SqlCommands, loads tables by name and restarts
 * reconnection with an event.
 */
using System.Data.SqlClient;
using System.Data;

namespace Pelrobex.Utils
{
    public interface IDurableDbConnection
    {
        event DbReconnectEventHandler DbReconnectEvent;

        bool ExecuteNonQuery(SqlCommand cmd);

        DataTable GetTable(string tableName);

        void StartDbReconnect();
    }
}
