/*
 * Entry point that builds and runs a generic host as a Windows service, with Autofac as the
 * service provider. Serilog console and daily rolling file output is set up only when the
 * configuration enables proxy tracing. The container holds singleton configuration, database
 * readiness state, readiness validator and startup retry, plus two hosted services: a database
 * startup service and the reverse-proxy service. A factory builds the proxy service and passes it
 * the proxy URL and the shared readiness state. Any exception from setup or the run is written to
 * the Windows event log, and the host is then disposed.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Log.Model;
using Pelrobex.ReverseProxy.Yarp;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Serilog;
using Serilog.Events;
using System.Reflection;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Services.YarpServices;
using Pelrobex.Utils.Data;

internal class Program
{
    private static void Main(string[] args)
    {
        IHost? host = null;
        try
        {
            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();


            string executingAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            //Logger configuration
            if (configurationProvider.IsYarpServiceTrace)
            {
                // The file path joins the configured debug folder, the assembly name and
                // DebugLog.txt, so an assembly named X writes to XDebugLog.txt, and the daily roll
                // adds the date to the file name.
                Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Debug()
                    .WriteTo.Console()
                    .WriteTo.File(configurationProvider.DebugPath + "/" + executingAssemblyName + "DebugLog.txt",
                                    LogEventLevel.Verbose,
                                    "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                                    rollingInterval: RollingInterval.Day)
                    .CreateLogger();
            }

            host = Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureServices((hostContext, services) =>
                {
                    services.AddWindowsService();
                    services.AddSingleton<IConfigurationProvider, WindowsConfigurationProvider>();
                    services.AddSingleton<IDatabaseReadinessState, DatabaseReadinessState>();
                    services.AddSingleton<IDatabaseReadinessValidator, SqlDatabaseReadinessValidator>();
                    services.AddSingleton<IStartupRetry, StartupRetry>();
                    // Hosted services start in registration order, so this one starts before the
                    // proxy service registered next.
                    services.AddHostedService<DatabaseStartupHostedService>();

                    services.AddHostedService(provider =>
                    {
                        var readinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                        // ServiceUrlBuilder is registered only in the Autofac container below, and
                        // it resolves here because Autofac backs this provider.
                        var serviceUrlBuilder = provider.GetRequiredService<ServiceUrlBuilder>();

                        var yarpServiceUrl = serviceUrlBuilder.YarpServiceUrl;
                       
                        // The URL and readiness state are passed explicitly and matched to the
                        // constructor parameters, and any other parameter would be resolved from
                        // the provider.
                        return ActivatorUtilities.CreateInstance<YarpService<Pelrobex.ReverseProxy.Yarp.Program>>(provider, yarpServiceUrl, readinessState);


                    });
                })
                .ConfigureContainer<ContainerBuilder>(builder =>
                {
                    builder.RegisterType<CertificateServiceFactory>().As<IHostingCertificateServiceFactory>().SingleInstance();
                    builder.RegisterType<ServiceUrlBuilder>().AsSelf().SingleInstance();
                })
                .Build();

            host.Run();
        }
        catch (Exception ex)
        {
            // A new writer is built here because the host's container may not exist at this point,
            // and the exception is not rethrown, so Main returns normally.
            ErrorEntry error = new ErrorEntry() { LogType = Pelrobex.Resources.LogEntryType.Error, Source = ex.GetType().Name, ErrorReason = ex.ToString() };
            IFileSystem _fileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();
            IConfigurationProvider _configurationProvider = new WindowsConfigurationProvider();
            ConfigurationServices _configurationServices = new ConfigurationServices(_fileSystem, _configurationProvider);
            var eventLog = new EventLogWriter(_configurationServices);
            eventLog.WriteErrorToEventLog(error, false);
        }
        finally
        {
            // The host stays null if the failure happened before Build returned.
            host?.Dispose();
        }
    }
}
