/*
 * Hosts the log queue receiver as a background service: ExecuteAsync awaits its Run loop with the
 * stopping token, and any exception escaping it is formatted, written to the event log and
 * rethrown.
 */
using Microsoft.Extensions.Hosting;
using Pelrobex.Log;
using Pelrobex.Resources;



namespace Pelrobex.Services.LogServices
{
    public class LogCommitterService : BackgroundService
    {
        private readonly LogQueueReceive _logQueueReceiver;

        public LogCommitterService(LogQueueReceive logQueueReceiver)
        {
            _logQueueReceiver = logQueueReceiver;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {

            try
            {
                await _logQueueReceiver.Run(stoppingToken);
            }
            catch (Exception ex)
            {

                string message = string.Format(LogServicesRsrc.LOGSERVICE_UNHANDLED_ERROR_CANNOT_RESTART, Environment.NewLine, ex.Message);
                EventLogger.WriteToEventLog(ex, message);
                // Rethrowing lets the host see the failure after logging.
                throw;



            }
        }
    }
}
