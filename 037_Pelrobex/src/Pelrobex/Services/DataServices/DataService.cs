/*
 * Runs an ASP.NET Core web host for startup type T as a background service of an outer host.
 * ExecuteAsync first waits on the shared database readiness state and records success in the
 * Windows event log. It then hands BuildHost to a HostedWebServer, which binds the data service
 * port with retries, logs each retry through LogBindRetry, and runs until the outer host stops.
 * Each inner host it builds gets its own Autofac multitenant container, which picks tenants from
 * request claims. Failures other than shutdown are written to the event log and rethrown.
 */
using Microsoft.Extensions.Hosting;
using System;
using System.ComponentModel;
using Autofac.Multitenant;
using Serilog;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.InternalServices.DataService;
using Pelrobex.InternalServices.ServiceDefaults;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Pelrobex.Tenancy.Providers;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils.Data;
using Microsoft.AspNetCore.Hosting;

namespace Pelrobex.Services.DataServices
{
    public class DataService<T> : BackgroundService where T : class
    {
        private readonly string _url;
        private readonly IDatabaseReadinessState _databaseReadinessState;
        /// <summary>
        /// One server instance per DataService, created with the default port bind retry policy;
        /// ExecuteAsync calls RunAsync on it once.
        /// </summary>
        private readonly HostedWebServer _server = new(PortBindRetryPolicy.Default);

        /// <summary>
        /// Passed to the server as its stop timeout; at 10 seconds it is shorter than the 25-second
        /// host ShutdownTimeout set in Program.
        /// </summary>
        private static readonly TimeSpan STOP_TIMEOUT = TimeSpan.FromSeconds(10);

        public DataService(string url, IDatabaseReadinessState databaseReadinessState)
        {
            _url = url;
            _databaseReadinessState = databaseReadinessState;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Cancellation during the database wait or the server run counts as normal shutdown
            // only when stoppingToken caused it; an OperationCanceledException from any other
            // token is logged and rethrown like any other failure.
            try
            {
                // Block until DatabaseStartupHostedService confirms the configured database is reachable.
                await _databaseReadinessState.WaitUntilReadyAsync(stoppingToken);

                Serilog.Log.Information("Database connection successful and ready for use.");
                WriteSuccessToEventLog("Database connection successful. Data Service is starting.");

                // Only returns once the inner host ends or stoppingToken fires; the started
                // callback is left null.
                await _server.RunAsync(
                    BuildHost,
                    WebConstants.DataServicePort,
                    STOP_TIMEOUT,
                    LogBindRetry,
                    onStarted: null,
                    stoppingToken);
            }
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
            {
                // The host shut down while the DataService was still waiting for the database.
            }
            catch (Exception ex)
            {
                // The resource string gets a line break and the exception message as format items
                // 0 and 1, so the event log entry carries the message but not the stack trace.
                string errorMessage = string.Format(DataServicesRsrc.DATASERVICE_UNHANDLED_ERROR_CANNOT_RESTART,
                    Environment.NewLine,
                    ex.Message);

                WriteToEventLog(ex, errorMessage);

                // Rethrowing faults the ExecuteAsync task, so the outer host sees the failure
                // instead of a service that quietly finished.
                throw;
            }
        }

        /// <summary>
        /// Factory handed to HostedWebServer: each call builds a new, unstarted inner generic host
        /// with its own DI container, separate from the outer host's, so registrations made in
        /// Program are not visible to Startup unless T registers them again.
        /// </summary>
        private IHostHandle BuildHost()
        {
            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();

            IHostBuilder webHostBuilder = Host.CreateDefaultBuilder();
            // Trace mode is read again from a fresh WindowsConfigurationProvider; when it is on,
            // the inner host's logging also forwards to the static Serilog logger configured in
            // Program.
            if (configurationProvider.IsDataServiceTrace)
            {
                webHostBuilder.ConfigureLogging(logging => logging.AddSerilog(Serilog.Log.Logger));
            }

            webHostBuilder.UseServiceProviderFactory(new MultitenantServiceProviderFactory())
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseStartup<T>()
                        .ConfigureCustomKestrel(WebConstants.DataServicePort, useLocalHost: false);
                    // The listening address is the URL passed to the constructor.
                    webBuilder.UseUrls(_url)
                        .ConfigureServices(services =>
                        {
                            // Required for ClaimsBasedMultitenantStrategy
                            services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
                            // MultitenantServiceProviderFactory.CreateBuilder also registers
                            // IHttpContextAccessor and ITenantIdentificationStrategy, so these two
                            // service types end up registered twice.
                            services.AddSingleton<ITenantIdentificationStrategy, ClaimsBasedMultitenantStrategy>();
                            services.AddAutofacMultitenantRequestServices();
                        });
                });

            var host = webHostBuilder.Build();
            // Wrapped so HostedWebServer can drive the host through IHostHandle.
            return new GenericHostHandle(host);
        }

        /// <summary>
        /// Passed to RunAsync as the retry callback and written as an informational entry. The
        /// resource gets port, attempt number, maximum attempts and delay in seconds as format
        /// items 0 to 3, so a 1.5-second delay is passed as 1.5.
        /// </summary>
        private void LogBindRetry(PortBindRetryAttempt attempt)
        {
            WriteSuccessToEventLog(string.Format(ConfigurationsRsrc.HOST_PORT_BIND_RETRY,
                attempt.Port,
                attempt.Attempt,
                attempt.MaxAttempts,
                attempt.Delay.TotalSeconds));
        }


        /// <summary>
        /// Static helper that wraps an already built container in a MultitenantContainer with
        /// claims-based tenant selection; Resolve throws if the container has no
        /// IHttpContextAccessor registration.
        /// </summary>
        public static MultitenantContainer ConfigureMultitenantContainer(Autofac.IContainer container)
        {
            // A multitenant container is created as the root of the container hierarchy.
            var tenantStrategy = new ClaimsBasedMultitenantStrategy(container.Resolve<IHttpContextAccessor>());

            return new MultitenantContainer(tenantStrategy, container);
        }

        /// <summary>
        /// Builds a fresh FileSystem, configuration provider and ConfigurationServices on every
        /// call instead of keeping them, and writes a non-informational entry whose Source is the
        /// exception type name.
        /// </summary>
        private void WriteToEventLog(Exception ex, string message)
        {
            ErrorEntry errorEntry = new ErrorEntry
            {
                LogType = LogEntryType.Error,
                Source = ex.GetType().Name,
                ErrorReason = message
            };

            IFileSystem fileSystem = new FileSystem();
            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
            ConfigurationServices configurationServices = new ConfigurationServices(fileSystem, configurationProvider);
            EventLogWriter eventLogWriter = new EventLogWriter(configurationServices);
            eventLogWriter.WriteErrorToEventLog(errorEntry, false);
        }

        /// <summary>
        /// The entry type stays Error, and the isInfomational flag is what marks this entry as a success
        /// or informational message.
        /// </summary>
        private void WriteSuccessToEventLog(string message)
        {
            // nameof on the generic type yields just DataService, without the type argument.
            ErrorEntry errorEntry = new ErrorEntry
            {
                LogType = LogEntryType.Error,
                Source = nameof(DataService<T>),
                ErrorReason = message
            };

            IFileSystem fileSystem = new FileSystem();
            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
            ConfigurationServices configurationServices = new ConfigurationServices(fileSystem, configurationProvider);
            EventLogWriter eventLogWriter = new EventLogWriter(configurationServices);
            eventLogWriter.WriteErrorToEventLog(errorEntry, isInfomational: true);
        }
    }
}
