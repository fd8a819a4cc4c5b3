/*
 * Raises the current database's compatibility level to the highest one PelrobexDatabaseUtilities
 * allows for the detected SQL Server version, and reports the change through the status callback.
 */
using System;
using System.Data.SqlClient;
using Pelrobex.Utils.Data;

namespace Pelrobex.Utils.DBEvolution
{
    internal class RaiseCompatibilityLevel : IDbUpdate
    {
        private readonly SqlConnection _connection;

        public RaiseCompatibilityLevel(SqlConnection connection)
        {
            _connection = connection;
        }

        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
            int currentCompatibilityLevel = PelrobexDatabaseUtilities.DetermineCompatibilityLevel(_connection);
            int highestCompatibilityLevel = PelrobexDatabaseUtilities.HighestCompatibilityLevel(PelrobexDatabaseUtilities.DetermineSQLVersion(_connection));
            // If the current level is already equal or higher, the method returns without any
            // status message.
            if (currentCompatibilityLevel >= highestCompatibilityLevel)
            {
                return;
            }
            statusDelegate?.Invoke(this, new MessagingEventArgs(string.Format(DBEvolutionRsrc.COMPAT_LEVEL_RAISING, currentCompatibilityLevel, highestCompatibilityLevel)));
            try
            {
                PelrobexDatabaseUtilities.SetCompatibilityLevel(_connection, highestCompatibilityLevel);
            }
            catch (SqlException ex)
            {
                // Doubles ']' as in a bracket-quoted T-SQL identifier, so a database named "a]b"
                // appears as "a]]b" in the message.
                string currentDbName = _connection.Database.Replace("]", "]]");
                string message = string.Format(DBEvolutionRsrc.COMPAT_LEVEL_NOT_RAISED, currentDbName, currentCompatibilityLevel, highestCompatibilityLevel, Environment.NewLine, ex.Message);
                // A failed raise is fatal only when the old level is not supported. Otherwise the
                // message goes to the status callback, and the update carries on at the old level.
                if (!PelrobexDatabaseUtilities.IsSupportedCompatibilityLevel(currentCompatibilityLevel))
                {
                    throw new IManDatabaseVersionException(message, ex);
                }
                statusDelegate?.Invoke(this, new MessagingEventArgs(message));
            }
        }
    }
}
