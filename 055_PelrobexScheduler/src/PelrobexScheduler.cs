using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.Extensions.Hosting;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Implementation.Secrets;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Scheduler.Monitor;
using Pelrobex.Scheduler.FileWatch;
using System.Net.Http;
using Pelrobex.InternalServices.Client;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.RabbitMQ;
using Pelrobex.JobDefinition.Secrets;
using Pelrobex.Data.Transform.Listeners;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Scheduler
{
    /// <summary>
    /// Hosted service that runs the file watchers, the timed scheduler and the monitor,
    /// and shuts them down when the host stops.
    /// </summary>
    internal sealed class PelrobexScheduler : IHostedService
    {
        //loads the file watchers
        private FileWatchLoader _fileWatchLoader;

        //fires of IntegrationManager's at set times
        private TimedScheduler _scheduleTimer;

        //monitor used to raise files and events to those loaded from database
        private MonitorLoader _monitorSupervisor;

        //DI container for Monitor
        private static ContainerBuilder _monitorDIBuilder;
        /// <summary>
        /// Static, yet rebuilt on every StartAsync and disposed in StopAsync.
        /// </summary>
        private static IContainer _monitorDIContainer;

        //DI Container for File Watcher Agents 
        private static ContainerBuilder _fileWatchDIBuilder;
        private static IContainer _fileWatchDIContainer;

        private ConfigurationServices _configurationServices;

        private SchedulerTenantActiveTimes _activeTimes;
        private SchedulerTenantPause _tenantPause;

        /// <summary>
        /// Broker connection used by the message queue factory. Disposed when the host stops.
        /// </summary>
        private readonly RabbitMqConnection _brokerConnection;

        /// <summary>
        /// Message queue factory handed to the timed scheduler and to both DI containers.
        /// </summary>
        private readonly IMessageQueueFactory _messageQueueFactory;

        public PelrobexScheduler()
        {

            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();
            // The same configuration provider feeds the configuration services and the broker
            // settings.
            _configurationServices = new ConfigurationServices(new FileSystem(), configurationProvider);
            _brokerConnection = new RabbitMqConnection(() => RabbitMqSettings.FromConfiguration(configurationProvider));
            _messageQueueFactory = new RabbitMqMessageQueueFactory(_brokerConnection);
        }

        /// <summary>
        /// Starts the file watchers, the timed scheduler and the monitor in turn.
        /// </summary>
        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Must come first: a locked key hierarchy throws before any watcher, timer or monitor
            // exists, so nothing needs tearing down.
            RefuseToStartWhenKeyHierarchyIsLocked();

            // Created before either container is built, because the containers and the scheduler
            // all take these same instances.
            _activeTimes = new SchedulerTenantActiveTimes(LogInvalidActiveGrid);
            _tenantPause = new SchedulerTenantPause();
            // The file watch container must exist before RunFileWatchers resolves from it.
            BuildDependencyInjectionFileWatcherLoader();
            RunFileWatchers();
            // Scheduler startup errors are rethrown and stop the host; watcher and monitor
            // resolution errors are only logged.
            RunScheduler();
            BuildDependencyInjectionForMonitorLoader();
            RunMonitor();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Called by the host on service stop. Tears down the file watchers, the scheduler
        /// and the monitor, then disposes the broker connection.
        /// </summary>
        public Task StopAsync(CancellationToken cancellationToken)
        {
            // The watcher and monitor teardowns use null-conditional disposal, so stopping after a
            // partial start does not throw on them.
            TerminateFileWatcher();
            TerminateScheduler();
            ShutdownMonitor();
            // Disposed last, after the components given the message queue factory have been shut
            // down.
            _brokerConnection.Dispose();

            return Task.CompletedTask;
        }

        #region File Watcher

        private void RunFileWatchers()
        {
            try
            {
                // Failure is logged and swallowed, so the service runs on without file watchers.
                _fileWatchLoader = _fileWatchDIContainer.Resolve<FileWatchLoader>();
            }
            catch (Exception ex)
            {
                new EventLogWriter(_configurationServices)
                    .WriteErrorToEventLog(string.Format(SchedRes.FILE_WATCH_GENERAL_EXCEPTION, Environment.NewLine, ex.Message));

                TerminateFileWatcher();
            }
        }

        private void TerminateFileWatcher()
        {
            // Loader before container, so the loader is disposed while the objects it depends on
            // still exist.
            _fileWatchLoader?.Dispose();
            _fileWatchDIContainer?.Dispose();
        }

        private void BuildDependencyInjectionFileWatcherLoader()
        {
            _fileWatchDIBuilder = new ContainerBuilder();
            // Shared instances, so the watchers see the same active times and pause state as the
            // scheduler.
            _fileWatchDIBuilder.RegisterInstance(_activeTimes);
            _fileWatchDIBuilder.RegisterInstance(_tenantPause);

            // The file watch loader runs IntMan for each file event; logon passwords are
            // read through the registered secret protector.
            _fileWatchDIBuilder
                .RegisterNHibernate()
                .RegisterMessageQueueFactory(_messageQueueFactory)
                .RegisterFileSystem()
                .RegisterInstanceable()
                .RegisterType<FileWatchLoader>()
                .SingleInstance()
                .WithParameter(
                    (parameter, context) => parameter.Name == "eventToRaise",
                    (parameter, context) =>
                    FileEventProcessRunner(context.Resolve<ISecretProtector>()));

            //shared utility classes
            _fileWatchDIBuilder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>().InstancePerLifetimeScope();
            // The file systems the watchers watch (by FileEvent.FileSystemId), and the configuration services they log with.
            _fileWatchDIBuilder.RegisterType<FileSystemFactory>().As<IFileSystemFactory>();
            _fileWatchDIBuilder.RegisterInstance(_configurationServices);
            // RegisterSingleTenancy below registers this again; Autofac resolves the last
            // registration for IDurableDbProxy.
            _fileWatchDIBuilder.RegisterType<DurableNHibernateDbProxy>().As<IDurableDbProxy>().InstancePerLifetimeScope();

            //handles all cryptographic operations used by FileWatch and JobDefinitionFetcher when checking pki credential keys
            _fileWatchDIBuilder.RegisterMediatr();
            _fileWatchDIBuilder.RegisterType<WindowsEncryptProvider>().As<IAuthProxyKeyPair>().As<IEncryptProvider>().SingleInstance();
            // ResolveOptional would pass null if no IConfigurationProvider were registered; one is
            // registered above.
            _fileWatchDIBuilder.Register<ISecretProtector>(c => SecretProtectorFactory.Create(c.ResolveOptional<IConfigurationProvider>()))
                .As<ISecretProtector>().SingleInstance();

            _fileWatchDIBuilder.RegisterType<JobDefinitionSecrets>().InstancePerLifetimeScope();


            // Provides the local single tenancy.
            _fileWatchDIBuilder.RegisterSingleTenancy();

            // Registrations made after this Build are not seen by the container.
            _fileWatchDIContainer = _fileWatchDIBuilder.Build();
        }

        /// <summary>
        /// Builds the action that runs IntMan for a file event. Logon passwords are read
        /// through a reader created from the supplied <paramref name="protector"/>.
        /// </summary>
        private static Action<IJobScheduleEntity, ConfigurationServices> FileEventProcessRunner(
            ISecretProtector protector)
        {
            // The loader is SingleInstance, so this reader is created once when its eventToRaise
            // parameter is resolved and reused for every file event.
            var logonReader = ScheduledLogonReader.ForFileEvents(protector);
            return (jobScheduleEntity, configurationServices) =>
            {
                // Each file event starts the engine and returns at once; the engine is not
                // awaited.
                IntManProcessRunner.RunIntegrationManager(
                    jobScheduleEntity,
                    configurationServices,
                    logonReader);
            };
        }

        #endregion

        #region Scheduled Tasks

        /// <summary>
        /// Constructs and runs the timed scheduler. Startup errors are logged to the
        /// event log and rethrown.
        /// </summary>
        private void RunScheduler()
        {
            try
            {
                // Gets the same active times, pause state and message queue factory as the file
                // watchers.
                _scheduleTimer = new TimedScheduler(_activeTimes, _messageQueueFactory, null, _tenantPause);
                _scheduleTimer.RunScheduler();
            }
            catch (Exception ex)
            {
                new EventLogWriter(_configurationServices)
                    .WriteErrorToEventLog(string.Format(SchedRes.SCHEDULER_GENERAL_EXCEPTION, Environment.NewLine, ex.Message));

                TerminateScheduler();

                // Rethrown so the host fails to start, unlike watcher and monitor errors.
                throw;
            }
        }

        private void TerminateScheduler()
        {
        }

        #endregion

        #region Monitor

        /// <summary>
        /// Resolves the monitor out of its DI container. Failures are logged to the event
        /// log and the monitor is shut down rather than crashing the host.
        /// </summary>
        private void RunMonitor()
        {
            try
            {
                // Failure is logged and the monitor torn down; the service keeps running without
                // it.
                _monitorSupervisor = _monitorDIContainer.Resolve<MonitorLoader>();
            }
            catch (Exception ex)
            {
                new EventLogWriter(_configurationServices)
                    .WriteErrorToEventLog(string.Format(SchedRes.MONITOR_STARTUP_EXCEPTION, Environment.NewLine, ex.Message));

                ShutdownMonitor();
            }
        }

        /// <summary>
        /// Disposes the monitor loader and the monitor's DI container.
        /// Safe to call when the monitor was never started.
        /// </summary>
        private void ShutdownMonitor()
        {
            // Loader before container, so the loader is disposed while the objects it depends on
            // still exist.
            _monitorSupervisor?.Dispose();
            _monitorDIContainer?.Dispose();
        }

        /// <summary>
        /// Registers the dependencies used by the monitor.
        /// </summary>
        private void BuildDependencyInjectionForMonitorLoader()
        {
            _monitorDIBuilder = new ContainerBuilder();
            // The same pause instance the scheduler and file watchers hold, so all three share
            // pause state.
            _monitorDIBuilder.RegisterInstance(_tenantPause);
            _monitorDIBuilder.RegisterMessageQueueFactory(_messageQueueFactory);

            // The monitor loader gets a null eventToRaise, whereas the file watch loader gets the
            // engine runner.
            _monitorDIBuilder
                .RegisterNHibernate()
                .RegisterTransformControllers()
                .RegisterInstanceable()
                .RegisterFileSystem()
                .RegisterMetaData()
                .RegisterDataServiceClient()
                .RegisterSingleTenancy()
                .RegisterType<MonitorLoader>()
                .SingleInstance()
                .WithParameter("eventToRaise", null);

            //Needed by the healthcheck of the data service client
            _monitorDIBuilder.RegisterType<FakeClientAuthorisationProvider>().As<IClientAuthenticationHeaderProvider>().InstancePerLifetimeScope();
            // Any CreateClient call throws; dependents can be constructed but cannot obtain a
            // client.
            _monitorDIBuilder.RegisterType<HttpClientFakeFactory>().As<IHttpClientFactory>().InstancePerLifetimeScope();

            _monitorDIBuilder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>().InstancePerLifetimeScope();

            // Required as part of the RecordErrorState. Otherwise, raises a null pointer exception.
            _monitorDIBuilder.RegisterType<DurableNHibernateDbProxy>().As<IDurableDbProxy>().InstancePerLifetimeScope();

            //Used by the listener controller while raising Transforms
            _monitorDIBuilder.RegisterType<ListenerFactory>().As<IListenerFactory>().InstancePerLifetimeScope();

            _monitorDIContainer = _monitorDIBuilder.Build();
        }

        /// <summary>
        /// When the secret-protection key hierarchy is locked, logs an error to the event
        /// log and throws so the service does not start. If the check itself fails,
        /// startup carries on.
        /// </summary>
        private void RefuseToStartWhenKeyHierarchyIsLocked()
        {
            KeyHierarchyStatus status;
            try
            {
                // A new WindowsConfigurationProvider, separate from the one held by the
                // configuration services.
                var readinessValidator = new KeyHierarchyReadinessValidator(new WindowsConfigurationProvider());
                status = readinessValidator.Check();
            }
            catch (Exception)
            {
                // If the check itself throws, startup carries on as if unlocked; only a confirmed
                // lock stops the service.
                return;
            }

            if (!status.IsLocked)
            {
                return;
            }

            // Logged under the general scheduler message, with the status description as detail.
            new EventLogWriter(_configurationServices)
                .WriteErrorToEventLog(string.Format(SchedRes.SCHEDULER_GENERAL_EXCEPTION, Environment.NewLine, status.Describe()));

            throw new KeyHierarchyLockedException(status);
        }

        /// <summary>
        /// Logs an invalid active-times value to the event log and carries on.
        /// </summary>
        private void LogInvalidActiveGrid(string activeGrid)
        {
            // Called back by SchedulerTenantActiveTimes; it only logs and returns, so the value
            // does not stop startup from here.
            new EventLogWriter(_configurationServices)
                .WriteErrorToEventLog(string.Format(SchedRes.SCHEDULER_ACTIVE_GRID_INVALID, Environment.NewLine, activeGrid));
        }

        #endregion
    }
}
