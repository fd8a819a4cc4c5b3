/*
 * Runs one ASP.NET Core web host in the background once the database, and optionally another host,
 * report ready, using T as its startup class. ExecuteAsync first waits on the shared database
 * readiness state, then on the optional WaitFor dependency, and then gives HostedWebServer the
 * BuildHost factory, the port, a stop timeout and two callbacks. One callback logs port-bind
 * retries and the other reports readiness through the optional Signal. Shutdown cancellation ends
 * quietly; any other failure is passed to Signal, written to the event log and rethrown to the
 * host.
 */
using Autofac;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Serilog;
using System;
using Pelrobex.InternalServices.ServiceDefaults;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.Services.IntegrationServices
{
    public class IntegrationService<T> : BackgroundService
        where T : class
    {
        private readonly string _url;
        private readonly int _port;
        private readonly IDatabaseReadinessState _databaseReadinessState;
        private readonly HostStartupDependencies _dependencies;
        /// <summary>
        /// Built with the default port-bind retry policy; LogBindRetry reports each retry attempt.
        /// </summary>
        private readonly HostedWebServer _server = new(PortBindRetryPolicy.Default);
        /// <summary>
        /// Passed to the web server runner as the stop timeout for the inner web host.
        /// </summary>
        private static readonly TimeSpan STOP_TIMEOUT = TimeSpan.FromSeconds(10);

        public IntegrationService(string url,
                                  int port,
                                  IDatabaseReadinessState databaseReadinessState,
                                  HostStartupDependencies dependencies)
        {
            _url = url;
            _port = port;
            _databaseReadinessState = databaseReadinessState;
            // A null dependencies argument becomes None, so ExecuteAsync can read WaitFor and
            // Signal without first checking the object itself.
            _dependencies = dependencies ?? HostStartupDependencies.None;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            try
            {
                // The database comes first for every instance; the extra dependency wait below is
                // added only where one is configured.
                await _databaseReadinessState.WaitUntilReadyAsync(stoppingToken);

                if (_dependencies.WaitFor is not null)
                {
                    await _dependencies.WaitFor.WaitUntilReadyAsync(stoppingToken);
                }

                Serilog.Log.Information("Database connection successful and ready for use.");
                // This message goes through the same event-log path as port-bind retries.
                WriteSuccessToEventLog("Database connection successful. Integration Service is starting.");

                // BuildHost is passed as a factory rather than a built host, so the runner decides
                // when to build it; MarkReady is the readiness callback.
                await _server.RunAsync(
                    BuildHost,
                    _port,
                    STOP_TIMEOUT,
                    attempt => LogBindRetry(attempt),
                    MarkReady,
                    stoppingToken);
            }
            catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
            {
            }
            catch (Exception ex)
            {
                // Lets a host waiting on this Signal learn of the failure instead of waiting on.
                _dependencies.Signal?.MarkFailed(ex);
                var msg = string.Format(IntegrationServicesRsrc.INTEGRATIONSERVICE_UNHANDLED_ERROR_CANNOT_RESTART, Environment.NewLine, ex.Message);
                WriteToEventLog(ex, msg);
                // Rethrows so the hosting layer sees this service fail.
                throw;
            }
        }

        /// <summary>
        /// Builds a fresh web host on each call, reading the trace setting again each time through
        /// a new configuration provider.
        /// </summary>
        private IHostHandle BuildHost()
        {
            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();

            var webHostBuilder = WebHost.CreateDefaultBuilder();

            if(configurationProvider.IsIntegrationServiceTrace)
            {
                webHostBuilder.ConfigureLogging(logging =>
                {
                    // dispose: false keeps the process-wide Serilog logger alive when this web
                    // host is disposed.
                    logging.AddSerilog(Serilog.Log.Logger, dispose: false);
                });
            }

            webHostBuilder.ConfigureServices(services =>
                {
                    // Uses Autofac's multitenant factory, so the container built from the startup
                    // class's registrations is wrapped by ConfigureMultitenantContainer.
                    services.AddSingleton<IServiceProviderFactory<ContainerBuilder>>(
                        new Microsoft.AspNetCore.Hosting.AutofacMultitenantServiceProviderFactory(
                            container => ConfigureMultitenantContainer(container)));
                })
                .UseStartup<T>()
                .ConfigureCustomKestrel(_port, false);
            webHostBuilder.UseUrls(_url);

            // Wraps the built web host in the handle type the runner works with.
            return new WebHostHandle(webHostBuilder.Build());
        }

        private void MarkReady()
        {
            // Has no effect when no Signal is configured.
            _dependencies.Signal?.MarkReady();
        }

        private void LogBindRetry(PortBindRetryAttempt attempt)
        {
            WriteSuccessToEventLog(string.Format(
                ConfigurationsRsrc.HOST_PORT_BIND_RETRY,
                attempt.Port,
                attempt.Attempt,
                attempt.MaxAttempts,
                attempt.Delay.TotalSeconds));
        }

        public static Autofac.Multitenant.MultitenantContainer ConfigureMultitenantContainer(IContainer container)
        {
            // Tenants are chosen from the current request's claims; the container must resolve
            // IHttpContextAccessor, or Resolve throws here.
            var tenantStrategy = new ClaimsBasedMultitenantStrategy(container.Resolve<Microsoft.AspNetCore.Http.IHttpContextAccessor>());

            return new Autofac.Multitenant.MultitenantContainer(tenantStrategy, container);
        }

        private void WriteToEventLog(Exception ex, string message)
        {
            ErrorEntry errorEntry = new ErrorEntry() { LogType = Resources.LogEntryType.Error,
                                                       Source = ex.GetType().Name,
                                                       ErrorReason = message };

            // Builds a new configuration and writer on every call rather than keeping them in
            // fields.
            ConfigurationServices configurationServices = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            EventLogWriter eventLog = new EventLogWriter(configurationServices);
            eventLog.WriteErrorToEventLog(errorEntry, false);
        }

        private void WriteSuccessToEventLog(string message)
        {
            // The message is stored in ErrorReason under the fixed source "IntegrationService",
            // and the writer is called with true where WriteToEventLog passes false.
            ErrorEntry entry = new ErrorEntry { LogType = Resources.LogEntryType.Error, Source = "IntegrationService", ErrorReason = message };
            ConfigurationServices config = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            EventLogWriter eventWriter = new EventLogWriter(config);
            eventWriter.WriteErrorToEventLog(entry, true);
        }
    }
}
