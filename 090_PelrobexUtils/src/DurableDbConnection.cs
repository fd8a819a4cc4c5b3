using Pelrobex.Utils.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace Pelrobex.Utils
{
    /// <summary>
    /// The product database (the configuration's DB_NET connection string) for the log committer.
    /// Each command runs on a connection of its own. A command that fails because the database
    /// cannot be reached returns false and starts a reconnect: the database is probed every 15 s,
    /// then 30 s, then 60 s until it opens, and Connected is reported. A command that fails on an
    /// open connection is rethrown.
    /// </summary>
    public class DurableDbConnection : IDurableDbConnection, IDisposable
    {
        private static readonly int[] _dbReconnectFallback = new int[] { 15, 30, 60 };

        private readonly string _connectionString;
        private readonly Timer _dbReconnectTimer;
        private readonly object _sync = new object();
        private int _dbReconnectCnt;
        private bool _reconnecting;
        private DurableDbReconnectEventEnum? _lastStatus;

        public DurableDbConnection(IConfigurationProvider configurationProvider)
        {
            _connectionString = Encryption.DecryptString(configurationProvider.DBConnectionStringDotNet, string.Empty);
            _dbReconnectTimer = new Timer(_dbReconnectTimer_Elapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        public event DbReconnectEventHandler DbReconnectEvent;

        public bool ExecuteNonQuery(SqlCommand cmd)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                try
                {
                    connection.Open();
                    cmd.Connection = connection;
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (SqlException ex)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.CommandFailure, ex);
                        throw;
                    }
                    StartDbReconnect();
                    return false;
                }
            }
        }

        public DataTable GetTable(string tableName)
        {
            using (var connection = new SqlConnection(_connectionString))
            using (var adapter = new SqlDataAdapter("SELECT * FROM " + new SqlCommandBuilder().QuoteIdentifier(tableName), connection))
            {
                var table = new DataTable(tableName);
                adapter.Fill(table);
                return table;
            }
        }

        public void StartDbReconnect()
        {
            RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Disconnected, null);
            lock (_sync)
            {
                if (_reconnecting)
                    return;
                _reconnecting = true;
                ScheduleProbe();
            }
        }

        private void ScheduleProbe()
        {
            int seconds = _dbReconnectFallback[Math.Min(_dbReconnectCnt, _dbReconnectFallback.Length - 1)];
            _dbReconnectCnt++;
            _dbReconnectTimer.Change(seconds * 1000, Timeout.Infinite);
        }

        private void _dbReconnectTimer_Elapsed(object state)
        {
            try
            {
                using (var connection = new SqlConnection(_connectionString))
                    connection.Open();
            }
            catch (SqlException)
            {
                lock (_sync)
                    ScheduleProbe();
                return;
            }
            lock (_sync)
            {
                _reconnecting = false;
                _dbReconnectCnt = 0;
            }
            RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Connected, null);
        }

        /// <summary>
        /// Reports a change of state; a repeat of the last state is not reported again.
        /// </summary>
        private void RaiseConnectionChangeStatus(DurableDbReconnectEventEnum connectionState, Exception ex)
        {
            lock (_sync)
            {
                if (_lastStatus == connectionState)
                    return;
                _lastStatus = connectionState;
            }
            DbReconnectEvent?.Invoke(this, new DurableDbReconnectEventArgs(connectionState, ex));
        }

        public void Dispose()
        {
            _dbReconnectTimer.Dispose();
        }
    }
}
