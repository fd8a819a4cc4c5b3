/*
 * Starts the data service process: when tracing is enabled it sets up a Serilog debug logger, then
 * builds a generic host on an Autofac multitenant container and runs it until shutdown. The host
 * registers the database readiness services and DatabaseStartupHostedService ahead of the
 * DataService background service. The DataService shares the readiness state singleton and waits
 * on it for the database before starting its own web host. Any exception thrown while building or
 * running the host is written to the Windows event log, and the host is disposed if it was built.
 */
using Autofac.Multitenant;
using Microsoft.AspNetCore.Hosting;
using Serilog;

using System;
using System.Reflection;
using System.Runtime.Versioning;

using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.InternalServices.DataService;

using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Autofac;
using Microsoft.AspNetCore;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Services.DataServices;
using Pelrobex.Utils.Data;
using Pelrobex.InternalServices.ServiceDefaults;

namespace DD.DataService.VisualStudio._2022
{
    internal class Program
    {
        static void Main(string[] args)
        {
            // Declared outside the try so the finally block can dispose it; it stays null if
            // building fails, which the null-conditional dispose in finally allows for.
            IHost host = null;
            try
            {
                IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
                string appName = Assembly.GetExecutingAssembly().GetName().Name;
                // Without trace mode, Log.Logger stays Serilog's default, which discards events,
                // so the Serilog calls in DataService produce nothing. With it, output goes to the
                // console and to a file under DebugPath named after the assembly, rolled daily and
                // whenever it reaches the size limit.
                if (configurationProvider.IsDataServiceTrace)
                {
                    Log.Logger = new LoggerConfiguration()
                          .MinimumLevel.Debug()
                          .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                          .WriteTo.File(configurationProvider.DebugPath + "/" + appName + "DebugLog.txt",
                          rollingInterval: RollingInterval.Day,
                          rollOnFileSizeLimit: true,
                          outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}")
                          .CreateLogger();
                }

                // Host shutdown timeout value.
                var shutdownTimeout = TimeSpan.FromSeconds(25);

                // Entry point for Visual Studio so this can be debugged.
                host = Host.CreateDefaultBuilder(args)
                    .UseServiceProviderFactory(new MultitenantServiceProviderFactory())
                    .ConfigureServices((hostContext, services) =>
                    {
                        // Always install as a Windows service.
                        services.AddWindowsService();
                        // During the stop phase, hosted services get 25 seconds in total and are
                        // stopped in parallel rather than one after another, so a slow DataService
                        // stop does not hold up the others.
                        services.Configure<HostOptions>(options =>
                        {
                            options.ShutdownTimeout = shutdownTimeout;
                            options.ServicesStopConcurrently = true;
                        });
                        services.AddSingleton<IConfigurationProvider, WindowsConfigurationProvider>();

                        // Database readiness infrastructure: the DataService waits until the database is ready.
                        services.AddSingleton<IDatabaseReadinessState, DatabaseReadinessState>();
                        services.AddSingleton<IDatabaseReadinessValidator, SqlDatabaseReadinessValidator>();
                        services.AddSingleton<IStartupRetry, StartupRetry>();
                        // Registered before the DataService factory below, so the host starts it
                        // first; the DataService waits on it through the shared
                        // IDatabaseReadinessState singleton.
                        services.AddHostedService<DatabaseStartupHostedService>();

                        // Register the DataService as a BackgroundService. It waits for the database
                        // inside ExecuteAsync before starting its web host.
                        services.AddHostedService(provider =>
                        {
                            // Resolves the single registered instance, so readiness signalled
                            // through it by any other consumer releases the wait in
                            // DataService.ExecuteAsync.
                            var databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                            // ServiceUrlBuilder is registered only in the Autofac
                            // ConfigureContainer callback below; it resolves here because
                            // MultitenantServiceProviderFactory builds the provider from that
                            // container.
                            var urlBuilder = provider.GetRequiredService<ServiceUrlBuilder>();
                            string serviceUrl = urlBuilder.DataServiceUrl;
                            // The URL and readiness state are passed explicitly to fill the
                            // DataService constructor's string and IDatabaseReadinessState
                            // parameters.
                            return ActivatorUtilities.CreateInstance<DataService<Startup>>(provider, serviceUrl, databaseReadinessState);
                        });
                    })
                    .ConfigureContainer<ContainerBuilder>(builder =>
                    {
                        builder.RegisterType<CertificateServiceFactory>().As<IHostingCertificateServiceFactory>().SingleInstance();

                        // Self-register the URL builder so it is always resolvable.
                        builder.RegisterType<ServiceUrlBuilder>().AsSelf().SingleInstance();
                    })
                    .Build();

                // Blocks until the host stops, for example on a service stop request or Ctrl+C
                // when run from a console.
                host.Run();
            }
            catch (Exception ex)
            {
                ErrorEntry errorEntry = new ErrorEntry
                {
                    LogType = LogEntryType.Error,
                    Source = ex.GetType().Name,
                    ErrorReason = ex?.ToString()
                };

                // The logging objects are built by hand instead of being taken from the host's
                // container, because the host may never have been built when this runs.
                IFileSystem fileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();
                IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
                ConfigurationServices configurationServices = new ConfigurationServices(fileSystem, configurationProvider);
                EventLogWriter eventLogWriter = new EventLogWriter(configurationServices);
                eventLogWriter.WriteErrorToEventLog(errorEntry, false);
            }
            finally
            {
                host?.Dispose();
            }
        }
    }
}
