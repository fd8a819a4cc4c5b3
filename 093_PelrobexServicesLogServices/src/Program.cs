/*
 * Entry point of the log Windows service. Main optionally configures Serilog, then builds and runs
 * a generic host whose container is Autofac. Any failure while building or running the host ends
 * in an event log entry carrying the full exception text. CreateLogServiceHost registers the
 * shared singletons, a database startup hosted service, two HubService instances serving the log
 * dequeue and audit log web apps on their own URLs and ports, and the committer that runs
 * LogQueueReceive. Both hubs get one readiness state singleton, so they wait on the same signal.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Messaging.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Serilog;
using System.Reflection;
using Microsoft.Extensions.Hosting.WindowsServices;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.InternalServices.ServiceDefaults;
// 088 also holds an ErrorEntry and an EventLogWriter; the host writes 049's entry through 009's writer
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using EventLogWriter = Pelrobex.Utils.Windows.Implementation.EventLogWriter;

namespace Pelrobex.Services.LogServices
{
    public class Program
    {

        public static void Main(string[] args)
        {

            try
            {
                IConfigurationProvider configProvider = new WindowsConfigurationProvider();
                // The assembly name is the debug file's prefix, giving
                // <DebugPath>/<name>DebugLog.txt, and RollingInterval.Day adds the date to each
                // day's file name.
                string executingAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                // Without the trace setting, Serilog.Log.Logger keeps Serilog's default silent
                // logger, so HubService's Serilog.Log calls write nowhere.
                if (configProvider.IsLogServiceTrace)
                {
                    Serilog.Log.Logger = new LoggerConfiguration()
                       .MinimumLevel.Debug() // 👈 ensure minimum level
                       .WriteTo.Console()
                       .WriteTo.File($"{configProvider.DebugPath}/{executingAssemblyName}DebugLog.txt", rollingInterval: RollingInterval.Day)
                       .CreateLogger();
                }

                var host = CreateLogServiceHost(args);

                // Run blocks until the host shuts down, and disposing it afterwards releases the
                // container and its singletons.
                using (host)
                {
                    host.Run();
                }
            }
            catch (Exception ex)
            {

                // ErrorReason takes the full ToString text, stack trace included, unlike the
                // formatted message used by HubService and LogCommitterService.
                ErrorEntry errorEntry = new ErrorEntry()
                {
                    LogType = LogEntryType.Error,
                    Source = ex.GetType().Name,
                    ErrorReason = ex?.ToString(),

                };

                // The writer is built by hand here because the container may never have been built
                // when this runs.
                var configurationServices = new ConfigurationServices(new FileSystem(),
                                                                         new WindowsConfigurationProvider());

                var eventLogWriter = new EventLogWriter(configurationServices);

                eventLogWriter.WriteErrorToEventLog(errorEntry, false);
            }

        }

        internal static IHost CreateLogServiceHost(string[] args)
        {
            
            // Autofac replaces the default provider, so the ConfigureServices registrations and
            // the ConfigureContainer registrations below end up in one container.
            return Host.CreateDefaultBuilder(args)
                      .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                      .ConfigureServices((hostContext, services) =>
                      {
                          // AddWindowsService lets the host run under the Windows service control
                          // manager and has no effect when the process is not started as a
                          // service.
                          services.AddWindowsService();
                          services.AddSingleton<IConfigurationProvider, WindowsConfigurationProvider>();
                          services.AddSingleton<IDatabaseReadinessState, DatabaseReadinessState>();
                          services.AddSingleton<IDatabaseReadinessValidator, SqlDatabaseReadinessValidator>();
                          services.AddSingleton<IStartupRetry, StartupRetry>();
                          // Hosted services are started in registration order, so this one starts
                          // before both hubs and the committer.
                          services.AddHostedService<DatabaseStartupHostedService>();
                          services.AddSingleton<IMessageSystem, Pelrobex.Utils.Messaging.Windows.MessageSystem>();
                          services.AddSingleton<IFileSystem, Pelrobex.Utils.FileSystem.Windows.FileSystem>();
                          services.AddSingleton<IDurableDbConnection, DurableDbConnection>();
                          services.AddSingleton<ConfigurationServices>();
                          services.AddSingleton<LogQueueReceive>();
                          services.AddSingleton<ILogQueueNameProvider, LogQueueNameProvider>();

                          // ActivatorUtilities matches the explicit url, port and readiness state
                          // to the HubService constructor by type; the constructor takes nothing
                          // else, so nothing more is resolved.
                          services.AddHostedService<HubService<Pelrobex.LogService.Dequeue.Startup>>(provider =>
                          {
                              var readinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                              // ServiceUrlBuilder comes from the Autofac registration in
                              // ConfigureContainer below; GetRequiredService throws if it cannot
                              // be resolved.
                              var urlBuilder = provider.GetRequiredService<Pelrobex.Authorization.OpenIdDict.Utils.ServiceUrlBuilder>();
                              var url = urlBuilder.LoggingServiceUrl;

                              return ActivatorUtilities.CreateInstance<HubService<Pelrobex.LogService.Dequeue.Startup>>(
                                  provider,
                                  url,
                                  Pelrobex.Authorization.OpenIdDict.Utils.WebConstants.LoggingServicePort,
                                  readinessState); // your injected state
                          });

                          // The audit log web app follows the same pattern, with its own URL and
                          // port and the same readiness singleton.
                          services.AddHostedService<HubService<Pelrobex.InternalServices.AuditLog.Startup>>(provider =>
                          {
                              var readinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                              var urlBuilder = provider.GetRequiredService<Pelrobex.Authorization.OpenIdDict.Utils.ServiceUrlBuilder>();
                              var url = urlBuilder.AuditLogServiceUrl;

                              return ActivatorUtilities.CreateInstance<HubService<Pelrobex.InternalServices.AuditLog.Startup>>(
                                  provider,
                                  url,
                                  Pelrobex.Authorization.OpenIdDict.Utils.WebConstants.AuditLogServicePort,
                                  readinessState); // your injected state
                          });
                          // ActivatorUtilities fills the constructor's LogQueueReceive from the
                          // singleton registered above.
                          services.AddHostedService<LogCommitterService>(provider =>
                              ActivatorUtilities.CreateInstance<LogCommitterService>(provider));

                      })
                      .ConfigureContainer<ContainerBuilder>(builder =>
                      {
                          builder.RegisterType<CertificateServiceFactory>()
                                 .As<IHostingCertificateServiceFactory>()
                                 .SingleInstance();

                          // AsSelf lets the hub factories resolve the concrete ServiceUrlBuilder
                          // type, and SingleInstance gives both of them the same builder.
                          builder.RegisterType<ServiceUrlBuilder>()
                                 .AsSelf()
                                 .SingleInstance();
                      })
                      .Build();
        }

    }
}
