/*
 * Runs one self-hosted ASP.NET Core web host as a background service, with T as the startup class
 * the web host is built from. ExecuteAsync first waits on the shared database readiness state and
 * records success in the event log. It then builds a web host with Kestrel on the given port and
 * URL, and starts it. Serilog is attached to that host only when the log service trace setting is
 * on. Any failure along this path is formatted, written to the event log and rethrown to the
 * hosting layer.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Windows.Implementation;
using Serilog;


namespace Pelrobex.Services.LogServices
{
    public class HubService<T> : BackgroundService where T : class
    {
        private readonly string _url;
        private readonly int _port;
        private readonly IDatabaseReadinessState _databaseReadinessState;

        /// <summary>
        /// Program's factories supply the URL, port and shared readiness singleton through
        /// ActivatorUtilities.
        /// </summary>
        public HubService(string url, int port,
            IDatabaseReadinessState databaseReadinessState)
        {
            _url = url;
            _port = port;
            _databaseReadinessState = databaseReadinessState;
        }

        protected async override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            try
            {
                // stoppingToken is handed to the wait so that a service stop can reach it before
                // any web host is built.
                await _databaseReadinessState.WaitUntilReadyAsync(stoppingToken);

                Serilog.Log.Information("Database connection successful and ready for use.");

                
                WriteSuccessToEventLog("Database connection successful. Log Service is starting.");
                var configProvider = new WindowsConfigurationProvider();

                var builder = WebHost.CreateDefaultBuilder();

                if (configProvider.IsLogServiceTrace)
                {
                    builder.ConfigureLogging(logging =>
                    {
                        // dispose: false stops the web host from disposing the static Serilog
                        // logger that Program created and that other code keeps using.
                        logging.AddSerilog(Serilog.Log.Logger, dispose: false);
                    });
                }

                builder.ConfigureServices(services =>
                {
                    // Gives this web host Autofac as its service provider factory, apart from the
                    // outer generic host's container.
                    services.AddSingleton<IServiceProviderFactory<ContainerBuilder>>(new AutofacServiceProviderFactory());
                });


                builder.UseStartup<T>()
                    .ConfigureCustomKestrel(_port, useLocalHost: false);
                builder.UseUrls(_url);

                var webHost = builder.Build(); // Build Web Host...

                await webHost.StartAsync(stoppingToken); // We made it this far...
            }
            catch (Exception ex)
            {
                // Argument 0 is the newline and argument 1 the exception message for the resource
                // format string.
                string message = string.Format(LogServicesRsrc.LOGSERVICE_UNHANDLED_ERROR_CANNOT_RESTART, Environment.NewLine, ex.Message);

                EventLogger.WriteToEventLog(ex, message);


                // Rethrowing passes the failure on to the hosting layer after it has been logged.
                throw;
            }

        }

        private void WriteSuccessToEventLog(string message)
        {
            ErrorEntry errorEntry = new ErrorEntry()
            {
                LogType = LogEntryType.Error,
                Source = "HubService",
                ErrorReason = message,
            };

            var configurationServices = new Pelrobex.Utils.Services.ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(),
                                                                     new Pelrobex.Utils.Windows.Implementation.WindowsConfigurationProvider());

            var eventLogWriter = new Pelrobex.Utils.Windows.Implementation.EventLogWriter(configurationServices);

            eventLogWriter.WriteErrorToEventLog(errorEntry, isInfomational: true);
        }

    }
}
