/*
 * Runs the reverse proxy as a hosted background task that first waits on a shared
 * database-readiness signal, then writes a start entry to the Windows event log and hands control
 * to the proxy's own RunAsync with the host's stopping token. Any exception along that path is
 * written to the event log with a formatted resource message and then rethrown. Both logging
 * helpers build their own file system, configuration provider and configuration services on each
 * call instead of taking them from the container.
 */
using Microsoft.Extensions.Hosting;
using Pelrobex.Log.Model;
using Pelrobex.ReverseProxy.Yarp;
using Pelrobex.Resources;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Serilog;

namespace Pelrobex.Services.YarpServices
{
    public class YarpService<T> : BackgroundService where T : class
    {
        private string _url;
        private readonly IDatabaseReadinessState _databaseReadinessState;

        public YarpService(string url, IDatabaseReadinessState databaseReadinessState)
        {
            _url = url;
            _databaseReadinessState = databaseReadinessState;
        }

        /// <summary>
        /// The stopping token is passed to both the readiness wait and the proxy run, so a host
        /// shutdown reaches whichever stage is active.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            try
            {
                // Wait until database is ready before accepting requests
                await _databaseReadinessState.WaitUntilReadyAsync(stoppingToken);

                Serilog.Log.Information("Database connection successful and ready for use.");
                WriteSuccessToEventLog("Database connection successful. Yarp Service is starting.");

                await Pelrobex.ReverseProxy.Yarp.Program.RunAsync(stoppingToken);
            }
            catch (Exception ex)
            {
                // The resource format receives a newline as argument 0 and the exception message
                // as argument 1.
                string specificMessage = string.Format(YarpServicesRsrc.YARPSERVICE_UNHANDLED_ERROR_CANNOT_RESTART, Environment.NewLine, ex.Message);
                WriteToEventLog(ex, specificMessage);
                // A bare throw keeps the original stack trace and lets the host observe the failed
                // task after it has been logged.
                throw;
            }
        }

        private void WriteToEventLog(Exception ex, string message)
        {
            ErrorEntry error = new ErrorEntry() { LogType = Pelrobex.Resources.LogEntryType.Error, Source = ex.GetType().Name, ErrorReason = message };
            IFileSystem _fileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();
            IConfigurationProvider _configurationProvider = new WindowsConfigurationProvider();
            ConfigurationServices _configurationServices = new ConfigurationServices(_fileSystem, _configurationProvider);
            var eventLog = new EventLogWriter(_configurationServices);
            eventLog.WriteErrorToEventLog(error, false);
        }

        private void WriteSuccessToEventLog(string message)
        {
            ErrorEntry success = new ErrorEntry() { LogType = Pelrobex.Resources.LogEntryType.Error, Source = "YarpService", ErrorReason = message };
            IFileSystem _fileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();
            IConfigurationProvider _configurationProvider = new WindowsConfigurationProvider();
            ConfigurationServices _configurationServices = new ConfigurationServices(_fileSystem, _configurationProvider);
            var eventLog = new EventLogWriter(_configurationServices);
            eventLog.WriteErrorToEventLog(success, true);
        }
    }
}
