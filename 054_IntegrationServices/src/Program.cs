/*
 * Hosts several internal web services in one process that can run as a Windows service. Main sets
 * up Serilog file and console logging only when integration tracing is on. It then registers
 * shared singletons, a database startup hosted service and one IntegrationService per internal
 * service, each with its own startup class, URL and port. The chat orchestrator is added only when
 * its feature flag is on. The MetaData and Integration instances share one MetaDataReadinessGate,
 * which links their startup. Any exception escaping build or run is written to the event log, and
 * the host is always disposed.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Serilog;
using Pelrobex.Services.IntegrationServices;
using System.Reflection;
using Pelrobex.Utils.Data;
using Pelrobex.InternalServices.ServiceDefaults;
using Microsoft.Extensions.Options;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Log.Model;
using Pelrobex.InternalServices.OAuthBff;
using Pelrobex.InternalServices.Integration;
using Pelrobex.InternalServices.MetaData;
using Pelrobex.InternalServices.EntityPersistence;

class Program
{
    private static void Main(string[] args)
    {
        // Declared outside the try so the finally block can dispose it; it stays null if building
        // fails.
        IHost host = null;

        try
        {
            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

            // Without tracing, Log.Logger stays Serilog's default silent logger, so Log calls
            // elsewhere write nothing.
            if (configurationProvider.IsIntegrationServiceTrace)
            {
                // The file path is built from the configured debug folder and this assembly's
                // name, with a new file each day.
                Log.Logger = new LoggerConfiguration().MinimumLevel.Debug()
                                                      .WriteTo.Console()
                                                      .WriteTo.File($@"{configurationProvider.DebugPath}/{assemblyName}DebugLog.txt",
                                                                    rollingInterval: RollingInterval.Day)
                                                      .CreateLogger();
            }
                                   
            // Each IntegrationService passes a 10-second stop timeout to its inner web host, which
            // is below this host-wide limit.
            TimeSpan shutdownTimeout = TimeSpan.FromSeconds(25);

            // The Autofac factory is what makes the ConfigureContainer registrations below
            // resolvable through provider.GetRequiredService.
            host = Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureServices((hostContext, services) =>
                {
                    // Lets the process run under the Windows service manager; when started from a
                    // console it runs as a normal console host.
                    services.AddWindowsService(c =>
                    {
                        c.ServiceName = "Pelrobex.IntegrationServices";
                    });

                    services.Configure<HostOptions>(options =>
                    {
                        options.ShutdownTimeout = shutdownTimeout;
                        // Stops the hosted services in parallel rather than one after another, so
                        // the web hosts share the shutdown window instead of adding up their stop
                        // times.
                        options.ServicesStopConcurrently = true;
                    });

                    services.AddSingleton<IConfigurationProvider, WindowsConfigurationProvider>();
                    // One readiness state is shared by every IntegrationService; each one awaits
                    // it before building its web host.
                    services.AddSingleton<IDatabaseReadinessState, DatabaseReadinessState>();
                    services.AddSingleton<IDatabaseReadinessValidator, SqlDatabaseReadinessValidator>();
                    services.AddSingleton<IStartupRetry, StartupRetry>();
                    // Registered before the web-host services, so the host starts it first; each
                    // web host still waits on the readiness state itself.
                    services.AddHostedService<DatabaseStartupHostedService>();
                    // A singleton, so the MetaData and Integration factories below receive the
                    // same gate instance.
                    services.AddSingleton<MetaDataReadinessGate>();

                    // Each factory resolves its URL from ServiceUrlBuilder and passes the values
                    // explicitly; ActivatorUtilities matches them to the constructor parameters by
                    // type, and anything not supplied would come from the provider.
                    services.AddHostedService(provider =>
                    {
                        IDatabaseReadinessState databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                        ServiceUrlBuilder builder = provider.GetRequiredService<ServiceUrlBuilder>();
                        string url = builder.EntityCheckServiceUrl;
                        return ActivatorUtilities.CreateInstance<IntegrationService<Pelrobex.InternalServices.EntityCheck.Startup>>(
                            provider,
                            url,
                            WebConstants.EntityCheckServicePort,
                            databaseReadinessState,
                            HostStartupDependencies.None);
                    });

                    services.AddHostedService(provider =>
                    {
                        IDatabaseReadinessState databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                        ServiceUrlBuilder builder = provider.GetRequiredService<ServiceUrlBuilder>();
                        string url = builder.MetaDataServiceUrl;
                        // The gate goes in the second constructor position here and in the first
                        // for the Integration host, so the two hosts share one gate from opposite
                        // sides.
                        HostStartupDependencies dependencies = new HostStartupDependencies(
                            null,
                            provider.GetRequiredService<MetaDataReadinessGate>());
                        return ActivatorUtilities.CreateInstance<IntegrationService<Pelrobex.InternalServices.MetaData.Startup>>(
                            provider,
                            url,
                            WebConstants.MetaDataServicePort,
                            databaseReadinessState,
                            dependencies);
                    });

                    services.AddHostedService(provider =>
                    {
                        IDatabaseReadinessState databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                        ServiceUrlBuilder builder = provider.GetRequiredService<ServiceUrlBuilder>();
                        string url = builder.EntityPersistenceServiceUrl;
                        return ActivatorUtilities.CreateInstance<IntegrationService<Pelrobex.InternalServices.EntityPersistence.Startup>>(
                            provider,
                            url,
                            WebConstants.EntityPersistenceServicePort,
                            databaseReadinessState,
                            HostStartupDependencies.None);
                    });

                    services.AddHostedService(provider =>
                    {
                        IDatabaseReadinessState databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                        ServiceUrlBuilder builder = provider.GetRequiredService<ServiceUrlBuilder>();
                        string url = builder.IntegrationServiceUrl;
                        // This host receives the same MetaDataReadinessGate as the MetaData host,
                        // in the first position.
                        HostStartupDependencies dependencies = new HostStartupDependencies(
                            provider.GetRequiredService<MetaDataReadinessGate>(),
                            null);
                        return ActivatorUtilities.CreateInstance<IntegrationService<Pelrobex.InternalServices.Integration.Startup>>(
                            provider,
                            url,
                            WebConstants.IntegrationServicePort,
                            databaseReadinessState,
                            dependencies);
                    });

                    services.AddHostedService(provider =>
                    {
                        IDatabaseReadinessState databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                        ServiceUrlBuilder builder = provider.GetRequiredService<ServiceUrlBuilder>();
                        string url = builder.OAuthBffServiceUrl;
                        return ActivatorUtilities.CreateInstance<IntegrationService<Pelrobex.InternalServices.OAuthBff.Startup>>(
                            provider,
                            url,
                            WebConstants.OAuthBffServicePort,
                            databaseReadinessState,
                            HostStartupDependencies.None);
                    });

                    // The flag is read once while services are configured; changing it takes
                    // effect only on the next start.
                    if (ChatFeatureFlag.IsEnabled())
                    {
                        services.AddHostedService(provider =>
                        {
                            IDatabaseReadinessState databaseReadinessState = provider.GetRequiredService<IDatabaseReadinessState>();
                            ServiceUrlBuilder builder = provider.GetRequiredService<ServiceUrlBuilder>();
                            string url = builder.ChatOrchestratorServiceUrl;
                            return ActivatorUtilities.CreateInstance<IntegrationService<Pelrobex.InternalServices.ChatOrchestrator.Startup>>(
                                provider,
                                url,
                                WebConstants.ChatOrchestratorServicePort,
                                databaseReadinessState,
                                HostStartupDependencies.None);
                        });
                    }
                })
                .ConfigureContainer<ContainerBuilder>((builder) =>
                {
                    // Autofac registrations are made in ConfigureContainer; the hosted-service
                    // factories above resolve ServiceUrlBuilder from here.
                    builder.RegisterType<CertificateServiceFactory>()
                           .As<IHostingCertificateServiceFactory>()
                           .SingleInstance();

                    // A single instance, so every factory reads its URL from the same builder.
                    builder.RegisterType<ServiceUrlBuilder>()
                           .AsSelf()
                           .SingleInstance();
                })
                .Build();
                         
            // Blocks until shutdown; with the Windows service lifetime the service manager's stop
            // request ends it.
            host.Run();
        }
        catch (Exception ex)
        {
            // ErrorReason holds the full exception text, including its stack trace, while Source
            // holds only the exception type name.
            ErrorEntry errorEntry = new ErrorEntry() { LogType = Pelrobex.Resources.LogEntryType.Error,
                                                       Source = ex.GetType().Name,
                                                       ErrorReason = ex?.ToString() };



            // Builds its own configuration and writer because nothing from the failed host can be
            // relied on here.
            ConfigurationServices configurationServices = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            EventLogWriter eventLog = new EventLogWriter(configurationServices);
            eventLog.WriteErrorToEventLog(errorEntry, false);           
        }
        finally
        {
            // The null-conditional covers failures that happen before Build returns.
            host?.Dispose();
        }
    }
}
