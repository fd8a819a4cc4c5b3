/*
 * Writes an exception to the Windows event log for the background services, building its own
 * configuration services and event log writer on each call rather than taking them from the
 * container.
 */
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.Services.LogServices
{
    internal class EventLogger
    {
        public static void WriteToEventLog(Exception ex, string message)
        {
            ErrorEntry errorEntry = new ErrorEntry()
            {
                LogType = LogEntryType.Error,
                Source = ex.GetType().Name,
                ErrorReason = message,
            };

            ConfigurationServices configurationServices = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            EventLogWriter eventLogWriter = new EventLogWriter(configurationServices);

            // false is the same flag HubService passes by name as isInfomational.
            eventLogWriter.WriteErrorToEventLog(errorEntry, false);
        }
    }
}
