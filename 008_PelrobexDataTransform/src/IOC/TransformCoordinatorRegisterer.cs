using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Transform.Audit;
using Pelrobex.Data.Transform.Connectors;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Transform.Interop;
using Pelrobex.Data.Transform.Listeners;
using Pelrobex.Data.Transform.Lookup;
using Pelrobex.Data.Transform.Parameters;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.Log;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Tenancy.Providers;
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;

using Pelrobex.Data.Repository.OM;

using Pelrobex.Scripting.Common.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Messaging.Windows;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.InternalServices.OAuthBff.Client;
using Pelrobex.Tenancy.Model;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Data.Repository;

namespace Pelrobex.Data.Transform.IOC
{
    /// <summary>
    /// Registration
    /// </summary>
    public static class TransformCoordinatorRegisterer
    {
        /// <summary>
        /// Registers one session builder per container and opens one NHibernate session per
        /// lifetime scope from it. The builder type chooses how sessions are tied to tenants; by
        /// default they are tied per tenant and thread. Sessions opened here get no release
        /// handler, so closing them is left to the scope's disposal.
        /// </summary>
        public static ContainerBuilder RegisterNHibernate(this ContainerBuilder containerBuilder, SessionBuilderType sessionBuilderType = SessionBuilderType.ThreadStatic)
        {
            // The tenant provider and configuration provider are resolved once, when the singleton
            // builder is first created. Their lifetimes in the container must allow that single
            // capture.
            containerBuilder.Register(c => SessionBuilderFactory.GetBuilder(sessionBuilderType, c.Resolve<Tenancy.Model.ITenantProvider>(), c.Resolve<Utils.Model.IConfigurationProvider>()))
                .As<ISessionBuilder>()
                .SingleInstance();

            // Every resolve of ISession within one lifetime scope returns this same session. Child
            // scopes each open their own session.
            containerBuilder.Register(c => c.Resolve<ISessionBuilder>().OpenSession())
                .As<NHibernate.ISession>()
                .InstancePerLifetimeScope();

            return containerBuilder;
        }

        /// <summary>
        /// Alternative to RegisterNHibernate. If both are called on one builder, the registration
        /// made last becomes the default ISessionBuilder and ISession.
        /// </summary>
        public static ContainerBuilder RegisterSessionBuilder(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<ThreadStaticSessionBuilder>()
                .As<ISessionBuilder>()
                .SingleInstance();

            // A single cache of tenant session builders is shared by the whole container.
            containerBuilder.RegisterType<TenantSessionBuilderCache>()
                .As<ISessionBuilderCache>()
                .SingleInstance();


            // Unlike RegisterNHibernate, this explicitly closes the session when its lifetime
            // scope is released.
            containerBuilder.Register(c => c.Resolve<ISessionBuilder>().OpenSession())
                .As<NHibernate.ISession>()
                .OnRelease(instance => instance.Close())
                .InstancePerLifetimeScope();

            return containerBuilder;
        }

        /// <summary>
        /// Shared by both connector pool registrations. Calling both pool methods on one builder
        /// runs this twice, and the later registrations become the defaults.
        /// </summary>
        private static void RegisterConnectorDelegates(ContainerBuilder containerBuilder)
        {
            // Generated factories turn a delegate call into a resolve of the named service.
            // Delegate arguments are passed as resolve parameters.
            containerBuilder.RegisterGeneratedFactory<ConnectorLoadDelegate<IConnectorReader>>(
                new TypedService(typeof(IConnectorReader)));
            containerBuilder.RegisterGeneratedFactory<ConnectorLoadDelegate<Pelrobex.Connectors.ITransformProcess>>(
                new TypedService(typeof(Pelrobex.Connectors.ITransformProcess)));

            containerBuilder.RegisterGeneratedFactory<Pelrobex.Data.Transform.Lookup.ConnectorLookupLoadDelegate>(
                new TypedService(typeof(ICustomLookup)));

            containerBuilder.RegisterType<WebserviceLookup>()
                .As<IWebserviceLookup>()
                .InstancePerLifetimeScope();

            containerBuilder.RegisterType<CustomConnectorLookup>()
                .As<ICustomConnectorLookup>()
                .InstancePerLifetimeScope();

            // These carry no lifetime, so each resolve creates a new instance.
            // RegisterConfigurationServices and RegisterFileSystem register the same services, and
            // whichever registration is made last is the one injected.
            containerBuilder.RegisterType<Utils.Windows.Implementation.WindowsConfigurationProvider>().As<Utils.Model.IConfigurationProvider>();
            containerBuilder.RegisterType<Utils.FileSystem.Windows.FileSystem>().As<Utils.FileSystem.Model.IFileSystem>();
            containerBuilder.RegisterType<Utils.Reflection.ObjectLoaderProvider>().As<Utils.Reflection.ObjectLoaderProvider>();
            containerBuilder.RegisterType<Utils.Cache.Windows.AssemblyModelCacheExpiration>().As<Utils.Model.ICacheExpiration>();
            // Each cache resolve gets a new wrapper. Only the CachedConnectorFactoryCache below is
            // shared as a singleton.
            containerBuilder.RegisterType<Utils.Cache.Windows.MemoryModelCache<JobDefinition.CachedConnectorFactory>>().As<Utils.Model.ICache<JobDefinition.CachedConnectorFactory>>();
            containerBuilder.RegisterType<JobDefinition.CachedConnectorFactoryCache>().AsSelf().SingleInstance();

            // Register Connector load services
            containerBuilder.RegisterType<ConnectorLoadLogger>().As<IConnectorLoadLogger>();
            containerBuilder.RegisterType<NullConnectorBitmapEncoder>().As<IConnectorBitmapEncoder>().SingleInstance();
            containerBuilder.RegisterType<Pelrobex.Connectors.Runtime.CustomConnectorLoader>().As<Pelrobex.Connectors.Runtime.ICustomMetaExtender>();
            containerBuilder.RegisterType<ConnectorByRuntimeLoaderFactory>().As<IConnectorByRuntimeLoaderFactory>();
            containerBuilder.RegisterType<DotNetMetaDataWrapperFactory>().As<IDotNetMetaDataWrapperFactory>();
            containerBuilder.RegisterType<ConnectorSettingsManager>().As<IConnectorSettingsManager>();

            // Lets Autofac supply connector types on demand through this source instead of
            // registering each one explicitly.
            containerBuilder.RegisterSource(new ConnectorRegistrationSource());
        }

        public static ContainerBuilder RegisterTransformCordinatorPool(this ContainerBuilder containerBuilder)
        {
            RegisterTransformCordinatorDelegate(containerBuilder);

            return containerBuilder;
        }

        private static void RegisterTransformCordinatorDelegate(ContainerBuilder containerBuilder)
        {
            // ForwardParameters passes the delegate's arguments through to the coordinator's
            // constructor.
            containerBuilder.RegisterGeneratedFactory<LoadTransformCoordinator>(
                new TypedService(typeof(ITransformCoordinator)))
                .OnPreparing(AutofacExtensions.ForwardParameters);

        }

        public static ContainerBuilder RegisterEmailComponents(this ContainerBuilder containerBuilder)
        {
            // Listeners are keyed by the IOControllerType value from their attribute. This scans
            // only the assembly containing this class.
            AutoFacTypeRegister.RegisterTypesToIndex<IListener, JobDefinition.IOControllerTypeAttribute>(containerBuilder, typeof(TransformCoordinatorRegisterer).Assembly,
                i => i.IOControllerType);

            containerBuilder.RegisterType<ListenerFactory>();

            containerBuilder.RegisterType<Utils.Mail.EmailTemplateProvider>().As<Utils.Mail.IEmailTemplateProvider>();

            containerBuilder.RegisterType<Utils.Mail.EmailFactory>().As<Utils.Mail.IEmailFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<Utils.Mail.EmailServerControllerFactory>().As<Utils.Mail.IEmailServerControllerFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<Utils.Mail.SmtpServerFactory>().As<Utils.Mail.ISmtpServerFactory>().InstancePerLifetimeScope();

            containerBuilder.RegisterType<EmailAuditPersister>().InstancePerLifetimeScope();

            return containerBuilder;
        }

        public static ContainerBuilder RegisterFtpComponents(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<Utils.FTP.FTPServerControllerFactory>().As<Utils.FTP.IFTPServerControllerFactory>().InstancePerLifetimeScope();

            return containerBuilder;
        }

        /// <summary>
        /// Pool managers here are singletons, so pooled connectors are shared across all scopes and
        /// tenants that use this container.
        /// </summary>
        public static ContainerBuilder RegisterCacheableConnectorPool(this ContainerBuilder containerBuilder)
        {

            RegisterConnectorDelegates(containerBuilder);

            containerBuilder.RegisterType<ConcurrentConnectorPoolManager<IConnectorReader>>().As<IConnectorPoolManager<IConnectorReader>>().SingleInstance();
            containerBuilder.RegisterType<ConcurrentConnectorPoolManager<Pelrobex.Connectors.ITransformProcess>>().As<IConnectorPoolManager<Pelrobex.Connectors.ITransformProcess>>().SingleInstance();

            return containerBuilder;
        }

        /// <summary>
        /// Pool managers here have no lifetime, so each resolve gets a new manager and nothing is
        /// shared between consumers.
        /// </summary>
        public static ContainerBuilder RegisterNonCacheableConnectorPool(this ContainerBuilder containerBuilder)
        {
            RegisterConnectorDelegates(containerBuilder);

            containerBuilder.RegisterType<NoPolicyConnectorPoolManager<IConnectorReader>>().As<IConnectorPoolManager<IConnectorReader>>();
            containerBuilder.RegisterType<NoPolicyConnectorPoolManager<Pelrobex.Connectors.ITransformProcess>>().As<IConnectorPoolManager<Pelrobex.Connectors.ITransformProcess>>();

            return containerBuilder;
        }

        /// <summary>
        ///  Register types for web api that are Job Specific
        /// </summary>
        /// <param name="containerBuilder"></param>
        /// <returns></returns>
        public static ContainerBuilder RegisterForWebAPI(this ContainerBuilder containerBuilder)
        {
            // The instance provider is a singleton, yet it still forwards resolve parameters. Only
            // the parameters given on the first resolve reach its constructor.
            containerBuilder.RegisterType<BatchableInstanceProvider>()
                .As<IIntegrationInstanceProvider>()
                .SingleInstance()
                .OnPreparing(AutofacExtensions.ForwardParameters);

            containerBuilder.RegisterType<CacheableSessionProvider>()
                .As<ISessionProvider>()
                .SingleInstance();
            containerBuilder.RegisterType<LicenseService>().As<ILicenseService>().SingleInstance();

            // The web API wires in null, no-op implementations for logging, locking and audit.
            containerBuilder.RegisterType<NullLogger>().As<ILogPersister>().SingleInstance();

            containerBuilder.RegisterType<LogQueueNameProvider>().As<ILogQueueNameProvider>().InstancePerLifetimeScope();

            containerBuilder.RegisterType<NoLockProvider>().As<ILockProvider>().SingleInstance();

            containerBuilder.RegisterType<Audit.NullAuditReport>().As<IAuditReportManager>().SingleInstance();

            return containerBuilder;
        }

        /// <summary>
        /// Builds a VBScript engine and, for translated VBScript only, tries to load compiled stub
        /// assemblies. Stub load failures are written to trace as warnings and the engine is still
        /// returned, so callers must cope with an engine that has no stubs.
        /// </summary>
        private static Scripting.Eval.VbScript.IScriptEngine CreateScriptEngineWithStub(IComponentContext ctx)
        {
            // The session decides design mode and the job, so this factory can only run where an
            // ISession can be resolved.
            var session = ctx.Resolve<ISession>();
            var configProvider = ctx.Resolve<Utils.Model.IConfigurationProvider>();
            var fileSystem = ctx.Resolve<Utils.FileSystem.Model.IFileSystem>();

            // A missing TRANSLATEDVBSCRIPT key leaves this false. Only
            // MissingConfigSettingException is caught, so a value Convert.ToBoolean cannot parse
            // throws out of this method.
            bool isTranslated = false;
            try
            {
                isTranslated = Convert.ToBoolean(configProvider.ConfigurationSetting("TRANSLATEDVBSCRIPT"));
            }
            catch (Utils.MissingConfigSettingException)
            {
                // Key not present, default to false
            }

            // Design mode and the translated flag are fixed when the engine is created. Changing
            // either afterwards does not affect this engine.
            var engine = ScriptEngineFactory.Create(session.DesignMode, fileSystem, isTranslated);

            // Load the generated stubs only for translated VBScript
            if (isTranslated)
            {
                try
                {
                    // Load Common CustomScripts assembly
                    string commonCustomScriptsPath = CustomScriptStubBuilder.GetCurrentFile(configProvider.WorkPath, fileSystem);
                    // An empty path means no current common stub file exists, so nothing is
                    // loaded.
                    if (!string.IsNullOrEmpty(commonCustomScriptsPath))
                    {
                        engine.LoadCommonScriptsStub(commonCustomScriptsPath);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceWarning($"Failed to load Common CustomScripts stub: {ex.Message}");
                }

                // Load job-specific CustomScripts only at runtime (not design mode) and if available
                if (!session.DesignMode && session.JobDefinition != null)
                {
                    try
                    {
                        string jobAssemblyPath = new VBScriptPathHelper(fileSystem).GetCurrentFile(session.JobDefinition.JobId, configProvider.WorkPath);
                        // An empty path means no compiled stub exists yet for this job.
                        if (!string.IsNullOrEmpty(jobAssemblyPath))
                        {
                            engine.LoadStubAssembly(jobAssemblyPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Log but don't fail - script engine can work without the stub
                        System.Diagnostics.Trace.TraceWarning($"Failed to load VBScript stub for job {session.JobDefinition.JobId}: {ex.Message}");
                    }
                }
            }

            return engine;
        }

        /// <summary>
        /// Registers VBScript components common to both cacheable and non-cacheable VBScript modes.
        /// </summary>
        /// <param name="containerBuilder"></param>
        private static void RegisterCommonVbScript(ContainerBuilder containerBuilder)
        {
            RegisterConfigurationServices(containerBuilder);

            containerBuilder.RegisterType<StandardFunctionLoader>().SingleInstance();
            // Registered both as the interface and as its own type, on one shared singleton, so
            // either can be resolved.
            containerBuilder.RegisterType<CustomScriptStubBuilder>().As<ICustomScriptStubBuilder>().SingleInstance().AsSelf();
            containerBuilder.RegisterType<CustomScriptLoader>().SingleInstance();
            containerBuilder.RegisterType<ConnectorFunctionRuntimeLoader>().As<ConnectorFunctionLoader>().SingleInstance();
        }

        /// <summary>
        /// Builds a separate Microsoft.Extensions.DependencyInjection provider only to obtain
        /// IHttpClientFactory. The provider is built once, because the registration is a singleton,
        /// and it is never disposed by Autofac.
        /// </summary>
        public static ContainerBuilder RegisterHttpClient(this ContainerBuilder containerBuilder)
        {
            containerBuilder.Register(ctx =>
                    {
                        var services = new ServiceCollection();
                        services.AddHttpClient();
                        return services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>();
                    })
                    .As<IHttpClientFactory>()
                    .SingleInstance();

            return containerBuilder;
        }

        /// <summary>
        /// Registers the services required to send requests to the MetaData Service API.
        /// </summary>
        /// <param name="containerBuilder"></param>
        /// <returns></returns>
        public static ContainerBuilder RegisterMetaData(this ContainerBuilder containerBuilder)
        {
            // Register the ApiClient for OAuth authentication
            containerBuilder.RegisterType<ApiClient>();

            // Certificate factory
            containerBuilder.RegisterType<CertificateServiceFactory>().As<Utils.Model.IHostingCertificateServiceFactory>().SingleInstance();

            // BFF url to access MetaData proxy
            containerBuilder.Register(c =>
            {
                // The configuration provider is resolved but not used here. The address comes from
                // the reverse proxy settings built from the certificate factory.
                var configurationProvider = c.Resolve<Utils.Model.IConfigurationProvider>();
                var yrp = new YarpReverseProxySettings.Addresses(c.Resolve<Utils.Model.IHostingCertificateServiceFactory>());

                // This registration has no lifetime set, so each resolve builds new proxy
                // settings.
                return new MetaDataUrlProvider(yrp.MetadataAddress);
            });

            // Register MetaData cache
            containerBuilder.RegisterType<MetaDataCache>().SingleInstance();

            // Register MetaData client with all dependencies
            containerBuilder.RegisterType<MetaDataClient>().As<IMetaDataClient>();

            return containerBuilder;
        }

        public static ContainerBuilder RegisterDataServiceClient(this ContainerBuilder containerBuilder)
        {
            // Certificate factory
            containerBuilder.RegisterType<CertificateServiceFactory>().As<Utils.Model.IHostingCertificateServiceFactory>().SingleInstance();

            // BFF url to access DataService proxy
            containerBuilder.Register(c =>
            {
                var configurationProvider = c.Resolve<Utils.Model.IConfigurationProvider>();
                var yrp = new YarpReverseProxySettings.Addresses(c.Resolve<Utils.Model.IHostingCertificateServiceFactory>());

                // The DataService address is taken from the same reverse proxy settings as
                // MetaData, but from its DataService entry.
                return new DataServiceUrlProvider(yrp.DataServiceAddress);
            });

            // Message subscribers
            containerBuilder.RegisterType<DataServiceSubscribers>().SingleInstance();

            // Web socket
            containerBuilder.RegisterType<HubConnectionFactory>().As<IHubConnectionFactory>().SingleInstance();

            // Register the ApiClient for OAuth authentication
            containerBuilder.RegisterType<ApiClient>();

            // Register DataService client with all dependencies
            containerBuilder.RegisterType<DataServiceClient>().As<IDataServiceClient>();

            return containerBuilder;
        }

        public static ContainerBuilder RegisterVBScript(this ContainerBuilder containerBuilder)
        {
            // Per-scope variant. Function loaders, the function collection and the engine are
            // shared within a lifetime scope.
            RegisterCommonVbScript(containerBuilder);

            containerBuilder.RegisterType<InlineFunctionLoader>().InstancePerLifetimeScope();

            // Needs to be set-up this way so that a FunctionCollection only exists once per scope
            containerBuilder.RegisterType<FunctionCollections>()
                .As<IFunctionCollectionLoader>() //Interface to use when running the Eval in a job
                .WithParameter((pi, ctx) => pi.ParameterType.Equals(typeof(bool)), (pi, ctx) => ctx.Resolve<ISession>().DesignMode)
                .InstancePerLifetimeScope();

            // The script engine. This one has the stub loading built-in so you have the option
            // to create another without the stub
            containerBuilder.Register(ctx => CreateScriptEngineWithStub(ctx))
                .InstancePerLifetimeScope();

            // A new evaluator is created per resolve. Being externally owned, the container never
            // disposes it, so whoever resolves it must dispose it.
            containerBuilder.RegisterType<VBScriptEvaluator>()
                .WithParameter((pi, ctx) => pi.ParameterType.Equals(typeof(bool)), (pi, ctx) => ctx.Resolve<ISession>().DesignMode)
                .ExternallyOwned();

            // Transaction Iterator Interop
            containerBuilder.Register(c => new Interop.TransactionIteratorInterop(null)).InstancePerLifetimeScope();

            // Need this as the VBScriptEvaluator only supports "InstancePerDependency" and whitelisting assemblies needs to happen on the actual instance
            // Which exists per RecordTransform. This is replaced in RecordTransformControllers evaluator with calls to container.resolve and setting of
            // assembly whitelerting
            containerBuilder.RegisterType<VbScriptEvaluatorFactory>().As<Scripting.Eval.VbScript.IVbScriptEvaluatorFactory>().InstancePerLifetimeScope();
            //Used in file name evaluation
            containerBuilder.RegisterType<TransactionalFile>();
            return containerBuilder;
        }

        /// <summary>
        /// Registers VBScript components without caching.
        /// </summary>
        /// <param name="containerBuilder"></param>
        /// <returns></returns>
        public static ContainerBuilder RegisterNonCacheableVBScript(this ContainerBuilder containerBuilder)
        {
            // Non-cached variant. With no lifetime set, loaders, the function collection, the
            // engine and the evaluator are rebuilt on every resolve, and each engine repeats the
            // stub loading.
            RegisterCommonVbScript(containerBuilder);

            containerBuilder.RegisterType<InlineFunctionLoader>();

            containerBuilder.RegisterType<FunctionCollections>()
                .As<IFunctionCollectionLoader>() //Interface to use when running the Eval in a job
                .WithParameter((pi, ctx) => pi.ParameterType.Equals(typeof(bool)), (pi, ctx) => ctx.Resolve<ISession>().DesignMode);

            // The script engine. This one has the stub loading built-in so you have the option
            // to create another without the stub
            containerBuilder.Register(ctx => CreateScriptEngineWithStub(ctx));

            // This evaluator has no ExternallyOwned setting, so the container disposes it with its
            // scope if it is disposable.
            containerBuilder.RegisterType<VBScriptEvaluator>()
                .WithParameter((pi, ctx) => pi.ParameterType.Equals(typeof(bool)), (pi, ctx) => ctx.Resolve<ISession>().DesignMode);

            // Transaction Iterator Interop
            containerBuilder.Register(c => new TransactionIteratorInterop(null)).InstancePerLifetimeScope();

            // Need this as the VBScriptEvaluator only supports "InstancePerDependency" and whitelisting assemblies needs to happen on the actual instance
            // Which exists per RecordTransform. This is replaced in RecordTransformControllers evaluator with calls to container.resolve and setting of
            // assembly whitelerting
            containerBuilder.RegisterType<VbScriptEvaluatorFactory>().As<Scripting.Eval.VbScript.IVbScriptEvaluatorFactory>().InstancePerLifetimeScope();
            //Used in file name evaluation
            containerBuilder.RegisterType<TransactionalFile>();
            return containerBuilder;
        }

        /// <summary>
        /// Register most runtime types for job execution.
        /// </summary>
        /// <param name="containerBuilder"></param>
        /// <returns></returns>
        public static ContainerBuilder RegisterForWeb(this ContainerBuilder containerBuilder)
        {
            RegisterMediatr(containerBuilder);

            RegisterConfigurationServices(containerBuilder);
            RegisterHttpConnection(containerBuilder);
            containerBuilder.RegisterType<LicenseService>().As<ILicenseService>().SingleInstance();

            containerBuilder.RegisterType<ParameterService>().As<IParameterService>();
            containerBuilder.RegisterType<JobDefinition.JobDefinitionLoader>().As<JobDefinition.IJobDefinitionLoader>().AsSelf();
            // File systems by id (default, FTP, IMAP, the FileSystem table's cloud stores).
            containerBuilder.RegisterType<FileSystemFactory>().As<Utils.FileSystem.Model.IFileSystemFactory>();
            containerBuilder.RegisterType<JobDefinition.Update.JobDefinitionUpdater>();
            // Also registered as its own type, so it can be resolved directly as well as through
            // the stub builder interface.
            containerBuilder.RegisterType<VBScriptExpressionStubBuilder>().As<Pelrobex.JobDefinition.IJobDefinitionStubBuilder>().AsSelf();

            containerBuilder.RegisterType<VBScriptCompilationValidator>().As<Pelrobex.JobDefinition.IVBScriptCompilationValidator>().AsSelf();

            RegisterDataServiceClient(containerBuilder);

            containerBuilder.RegisterType<JobDefinition.TransactionProvider.TransactionResult>().As<JobDefinition.TransactionProvider.ITransactionResult>();

            // Job specific adaption/transformation wraps around transform engine
            containerBuilder.RegisterType<JobDefinition.TableTransformAdapter>();
            containerBuilder.RegisterType<JobDefinition.TableAdapterFactory>();

            // Connector Instance able to store loaded Reader/Writer assemblies as instances
            containerBuilder.RegisterType<ConnectorFactoryInstance>()
                .SingleInstance()
                .AsSelf()
                .UsingConstructor(typeof(Utils.Reflection.ObjectLoaderProvider));

            // For design mode loading of connectors
            containerBuilder.Register<GetConnector>(c =>
            {
                // Each GetConnector delegate closes over the singleton, so all delegates load
                // connectors through the same instance.
                var context = c.Resolve<ConnectorFactoryInstance>();

                return (assembly =>
                {
                    return context.GetConnector(assembly);
                });
            });

            // Input Transaction Provider
            containerBuilder.RegisterType<JobDefinition.TransactionProvider.DataServiceInputProviderFactory>().As<JobDefinition.TransactionProvider.IInputTransactionProviderFactory>();

            // Job Specific IOController Adapter Factory
            containerBuilder.Register<JobDefinition.LoadIOControllerAdapter>(ctx =>
            {
                // Binds the delegate to the Get method of one IOControllerFactory resolved when
                // the delegate is created.
                return new JobDefinition.LoadIOControllerAdapter(ctx.Resolve<IOControllerFactory>().Get);
            });

            // Autofac doesn't support registering Enum keyed types using
            // AsClosedTypesOf(typeof(IIndex<,>)) - See: https://github.com/autofac/Autofac/issues/962
            // So leaving it for now but in Autofac 5.2.0, still have to use this approach.

            ///////////// Register CRUD readers to be used with ReaderFactory
            AutoFacTypeRegister.RegisterTypesToIndex<IBaseReader, JobDefinition.ReaderTypeAttribute>(containerBuilder, typeof(TransformCoordinatorRegisterer).Assembly,
                i => i.ReaderType);

            // Registration Control
            containerBuilder.RegisterType<ReaderFactory>();

            ///////////// Register CRUD writers to be used with IOControllerFactory
            AutoFacTypeRegister.RegisterTypesToIndex<JobDefinition.IOControllerAdapter, JobDefinition.IOControllerTypeAttribute>(containerBuilder, typeof(TransformCoordinatorRegisterer).Assembly,
                i => i.IOControllerType);

            // Registration Control
            containerBuilder.RegisterType<IOControllerFactory>();

            ////////// Transformers
            AutoFacTypeRegister.RegisterTypesToIndex<ITransformController, JobDefinition.TransformTypeAttribute>(containerBuilder,
                i => i.TransformType);

            // Registration Control
            containerBuilder.RegisterType<TransformControllerFactory>()
                .As<ITransformControllerFactory>();

            RegisterEmailComponents(containerBuilder);

            return containerBuilder;

        }

        /// <summary>
        /// Registers the messaging system for cross process communication.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        /// <returns>The container builder for chaining.</returns>
        public static ContainerBuilder RegisterMessageSystem(this ContainerBuilder containerBuilder)
        {

            // Register the message system with dependency injection.
            containerBuilder.RegisterType<MessageSystem>().As<IMessageSystem>();


            return containerBuilder;
        }

        /// <summary>
        /// The message queue factory of the message system, for what sends to the queues by itself.
        /// </summary>
        public static ContainerBuilder RegisterMessageQueueFactory(this ContainerBuilder containerBuilder)
        {
            RegisterMessageSystem(containerBuilder);

            containerBuilder.Register(c => c.Resolve<IMessageSystem>().MessageQueueFactory).As<IMessageQueueFactory>();

            return containerBuilder;
        }

        /// <summary>
        /// The loader of add-in assemblies (connectors, functions) from the configured folders.
        /// </summary>
        public static ContainerBuilder RegisterObjectLoaderProvider(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<Utils.Reflection.ObjectLoaderProvider>().AsSelf();

            return containerBuilder;
        }

        /// <summary>
        /// Hands the registered type the secure file system (ISecureFileSystemFactory) wherever its constructor takes
        /// an IFileSystem.
        /// </summary>
        public static IRegistrationBuilder<TLimit, TActivatorData, TStyle> WithSecureFileSystem<TLimit, TActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration)
            where TActivatorData : ReflectionActivatorData
        {
            return registration.WithParameter((pi, ctx) => pi.ParameterType == typeof(Utils.FileSystem.Model.IFileSystem),
                (pi, ctx) => ctx.Resolve<ISecureFileSystemFactory>().Get());
        }

        public static ContainerBuilder RegisterDatabaseServices(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<Utils.Data.ManagedDatabaseConnectionFactory>().As<Utils.Data.IManagedDatabaseConnectionFactory>().SingleInstance();

            return containerBuilder;
        }

        public static ContainerBuilder RegisterFileSystem(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<Utils.FileSystem.Windows.FileSystem>().As<Utils.FileSystem.Model.IFileSystem>().SingleInstance();
            // The secure file system is the registered one.
            containerBuilder.RegisterType<SecureFileSystemFactory>().As<ISecureFileSystemFactory>().SingleInstance();

            return containerBuilder;
        }

        /// <summary>
        /// Re-registers the configuration provider and file system. Being the most recent
        /// registration, this singleton file system replaces the per-resolve one from the connector
        /// delegates.
        /// </summary>
        public static ContainerBuilder RegisterConfigurationServices(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<Utils.Windows.Implementation.WindowsConfigurationProvider>().As<Utils.Model.IConfigurationProvider>();

            RegisterFileSystem(containerBuilder);

            // Autofac gets confused. It wants an interface.
            containerBuilder.RegisterType<Utils.Services.ConfigurationServices>().AsSelf();
            return containerBuilder;
        }
        /// <summary>
        /// The handler factories are per scope, so handlers built within one scope share them.
        /// HttpConnection and HandlerFactoryFactory are created new on every resolve.
        /// </summary>
        public static void RegisterHttpConnection(this ContainerBuilder containerBuilder)
        {
            // register window factories - resource are tied to the interop assembly rather than transform
            containerBuilder.RegisterType<ConcreteHandlerFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<ErrorHandlerFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<TraceHandlerFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<ThrottleFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<RetryHandlerFactory>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<AuthorisationFactory>().InstancePerLifetimeScope();


            containerBuilder.RegisterType<OAuth2HandlerFactory>().As<IOAuth2HandlerFactory>().InstancePerLifetimeScope();
            // The URL provider and encryption provider are singletons shared by every scope.
            containerBuilder.RegisterType<ConnectorAuthRequestUrlProvider>().As<IConnectorAuthRequestUrlProvider>().SingleInstance();
            containerBuilder.RegisterType<ConnectorAuthRequester>().InstancePerLifetimeScope();

            containerBuilder.RegisterType<HandlerFactoryFactory>().InstancePerDependency();

            // Http Connection
            containerBuilder.RegisterType<HttpConnection>().InstancePerDependency();

            // Register Encrypt/Decrypt provider for Connector settings such as Connection Strings
            containerBuilder.RegisterType<WindowsEncryptProvider>().As<IEncryptProvider>().SingleInstance();

        }

        /// <summary>
        /// Registers MediatR with Static tenancy (for web portal)
        /// </summary>
        /// <param name="containerBuilder"></param>
        public static ContainerBuilder RegisterMediatrWithStaticMultiTenancy(this ContainerBuilder containerBuilder)
        {

            RegisterStaticMultiTenancy(containerBuilder);

            // Registers MediatR's own types, such as the mediator, under every interface they
            // implement.
            containerBuilder.RegisterAssemblyTypes(typeof(MediatR.IMediator).GetTypeInfo().Assembly)
                .AsImplementedInterfaces();

            //Create one of these for your assembly
            var mediatrOpenTypes = new[]
            {
                typeof(MediatR.IRequestHandler<,>),
                typeof(MediatR.Pipeline.IRequestExceptionHandler<,,>),
                typeof(MediatR.Pipeline.IRequestExceptionAction<,>),
                typeof(MediatR.INotificationHandler<>),
            };

            foreach (var mediatrOpenType in mediatrOpenTypes)
            {
                // Handlers are discovered only in the assembly containing GetAllRequest. Handlers
                // in other assemblies are not picked up.
                containerBuilder
                    .RegisterAssemblyTypes(typeof(Repository.HttpListenerEndpoints.GetAllRequest).GetTypeInfo().Assembly)
                    .AsClosedTypesOf(mediatrOpenType)
                    .AsImplementedInterfaces();
            }

            containerBuilder.RegisterType<NHibernateQueryModelCache>();
            containerBuilder.RegisterType<HibernateRepository>();
            containerBuilder.RegisterType<UserRolePermissionHelper>();
            // Request validators, for the validation pipeline of the hosts that add it (062).
            containerBuilder.RegisterAssemblyTypes(typeof(Repository.HttpListenerEndpoints.GetAllRequest).GetTypeInfo().Assembly)
                .AsClosedTypesOf(typeof(FluentValidation.IValidator<>))
                .AsImplementedInterfaces();

            //Pipeline
            containerBuilder.RegisterGeneric(typeof(MediatR.Pipeline.RequestPostProcessorBehavior<,>)).As(typeof(MediatR.IPipelineBehavior<,>));

            containerBuilder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(MediatR.IPipelineBehavior<,>));
            containerBuilder.RegisterGeneric(typeof(SerializableRequestPipeline<,>)).As(typeof(MediatR.IPipelineBehavior<,>));

            containerBuilder.Register<MediatR.ServiceFactory>(ctx =>
            {
                // IComponentContext is resolved again because the ctx passed to the lambda is
                // valid only during this registration call. Capturing ctx directly would fail when
                // the factory is invoked later.
                var c = ctx.Resolve<IComponentContext>();
                return t => c.Resolve(t);
            });

            return containerBuilder;
        }

        /// <summary>
        /// Per-request tenancy: the tenant comes from claims and is resolved once per lifetime
        /// scope.
        /// </summary>
        public static ContainerBuilder RegisterMediatr(this ContainerBuilder containerBuilder)
        {

            RegisterMultiTenancy(containerBuilder);

            containerBuilder.RegisterAssemblyTypes(typeof(MediatR.IMediator).GetTypeInfo().Assembly)
                .AsImplementedInterfaces();

            ////Create one of these for your assembly
            var mediatrOpenTypes = new[]
            {
                typeof(MediatR.IRequestHandler<,>),
                typeof(MediatR.Pipeline.IRequestExceptionHandler<,,>),
                typeof(MediatR.Pipeline.IRequestExceptionAction<,>),
                typeof(MediatR.INotificationHandler<>),
            };

            foreach (var mediatrOpenType in mediatrOpenTypes)
            {
                containerBuilder
                    .RegisterAssemblyTypes(typeof(Repository.HttpListenerEndpoints.GetAllRequest).GetTypeInfo().Assembly)
                    .AsClosedTypesOf(mediatrOpenType)
                    .AsImplementedInterfaces();
            }

            containerBuilder.RegisterType<NHibernateQueryModelCache>();

            containerBuilder.RegisterType<HibernateRepository>();
            containerBuilder.RegisterType<UserRolePermissionHelper>();
            // Request validators, for the validation pipeline of the hosts that add it (062).
            containerBuilder.RegisterAssemblyTypes(typeof(Repository.HttpListenerEndpoints.GetAllRequest).GetTypeInfo().Assembly)
                .AsClosedTypesOf(typeof(FluentValidation.IValidator<>))
                .AsImplementedInterfaces();

            //Pipeline
            containerBuilder.RegisterGeneric(typeof(MediatR.Pipeline.RequestPostProcessorBehavior<,>)).As(typeof(MediatR.IPipelineBehavior<,>));

            containerBuilder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(MediatR.IPipelineBehavior<,>));
            containerBuilder.RegisterGeneric(typeof(SerializableRequestPipeline<,>)).As(typeof(MediatR.IPipelineBehavior<,>));

            containerBuilder.Register<MediatR.ServiceFactory>(ctx =>
            {
                var c = ctx.Resolve<IComponentContext>();
                return t => c.Resolve(t);
            });

            return containerBuilder;
        }

        /// <summary>
        /// ITenantInfo is read from the provider once per scope, so a scope keeps one tenant even
        /// if the request claims change later.
        /// </summary>
        public static ContainerBuilder RegisterMultiTenancy(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<HttpContextAccessor>().AsImplementedInterfaces();
            containerBuilder.RegisterType<ClaimsBasedMultitenantStrategy>().As<ITenantIdentificationStrategy>().SingleInstance();
            containerBuilder.RegisterType<TenantProvider>().As<ITenantProvider>().InstancePerLifetimeScope();
            containerBuilder.Register(c => c.Resolve<ITenantProvider>().GetTenant())
                .As<ITenantInfo>()
                .InstancePerLifetimeScope();

            return containerBuilder;
        }

        /// <summary>
        /// Registers deterministic multi-tenancy (for Host processes)
        /// </summary>
        /// <param name="containerBuilder"></param>
        public static ContainerBuilder RegisterStaticMultiTenancy(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<HttpContextAccessor>().AsImplementedInterfaces();
            containerBuilder.RegisterType<StaticMultitenantStrategy>().As<ITenantIdentificationStrategy>().SingleInstance();
            // The provider and tenant info are both singletons, so the first tenant resolved is
            // used for the whole container lifetime.
            containerBuilder.RegisterType<TenantProvider>().As<ITenantProvider>().SingleInstance();
            containerBuilder.Register(c => c.Resolve<ITenantProvider>().GetTenant())
                .As<ITenantInfo>()
                .SingleInstance();

            return containerBuilder;
        }

        /// <summary>
        /// Same registrations as RegisterMediatr without the tenant argument, except
        /// NHibernateQueryModelCache and UserRolePermissionHelper are not registered.
        /// </summary>
        public static ContainerBuilder RegisterMediatr(this ContainerBuilder containerBuilder, ITenantInfo tenantInfo)
        {
            RegisterMultiTenancy(containerBuilder);

            containerBuilder.RegisterAssemblyTypes(typeof(MediatR.IMediator).GetTypeInfo().Assembly)
                .AsImplementedInterfaces();

            ////Create one of these for your assembly
            var mediatrOpenTypes = new[]
            {
                typeof(MediatR.IRequestHandler<,>),
                typeof(MediatR.Pipeline.IRequestExceptionHandler<,,>),
                typeof(MediatR.Pipeline.IRequestExceptionAction<,>),
                typeof(MediatR.INotificationHandler<>),
            };

            foreach (var mediatrOpenType in mediatrOpenTypes)
            {
                containerBuilder
                    .RegisterAssemblyTypes(typeof(Repository.HttpListenerEndpoints.GetAllRequest).GetTypeInfo().Assembly)
                    .AsClosedTypesOf(mediatrOpenType)
                    .AsImplementedInterfaces();
            }

            containerBuilder.RegisterType<HibernateRepository>();

            //Pipeline
            containerBuilder.RegisterGeneric(typeof(MediatR.Pipeline.RequestPostProcessorBehavior<,>)).As(typeof(MediatR.IPipelineBehavior<,>));

            containerBuilder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(MediatR.IPipelineBehavior<,>));
            containerBuilder.RegisterGeneric(typeof(SerializableRequestPipeline<,>)).As(typeof(MediatR.IPipelineBehavior<,>));

            containerBuilder.Register<MediatR.ServiceFactory>(ctx =>
            {
                var c = ctx.Resolve<IComponentContext>();
                return t => c.Resolve(t);
            });

            return containerBuilder;
        }

        public static ContainerBuilder RegisterInlineHttpContextFactory(this ContainerBuilder containerBuilder)
        {
            // Forwarded constructor parameters let callers supply request data when resolving the
            // context.
            containerBuilder.RegisterType<ConcreteHttpListenerContext>().As<IHttpListenerContext<string>>().InstancePerLifetimeScope()
                .OnPreparing(AutofacExtensions.ForwardParameters); // Forward constructor params to middle-stage container

            containerBuilder.RegisterType<InlineRequestHttpContextFactory>().As<IHttpListenerContextFactory>().InstancePerLifetimeScope()
                .OnPreparing(AutofacExtensions.ForwardParameters);

            return containerBuilder;
        }

        public static ContainerBuilder RegisterMessageQueueHttpContextFactory(this ContainerBuilder containerBuilder)
        {
            RegisterMessageSystem(containerBuilder);

            containerBuilder.RegisterType<InMemoryMesssageQueueHttpContextStore>().As<IMesssageQueueHttpContextStore>().SingleInstance();

            containerBuilder.RegisterType<ConcreteHttpListenerContext>().As<IHttpListenerContext<string>>();

            containerBuilder.RegisterType<LocalMessageQueueNameProvider>().As<IMessageQueueNameProvider>();

            // One factory per scope. Every string constructor parameter receives the job id, and
            // this requires a session with a job definition, so resolving with no job definition
            // throws a NullReferenceException.
            containerBuilder.RegisterType<MesssageQueueHttpContextFactory>().As<IHttpListenerContextFactory>().InstancePerLifetimeScope()
                .WithParameter((pi, ctx) => pi.ParameterType.Equals(typeof(string)),
                    (pi, ctx) => ctx.Resolve<ISession>().JobDefinition.JobId)
                .WithParameter("receiveMode", Pelrobex.Data.Transform.HttpListener.Interchange.ReceiveMode.Pop)
                .WithParameter((pi, ctx) => pi.ParameterType.Equals(typeof(Utils.Messaging.Model.IMessageQueue)),
                    (pi, ctx) => ctx.Resolve<Utils.Messaging.Model.IMessageSystem>().MessageQueueFactory
                        .Create(ctx.Resolve<IMessageQueueNameProvider>().SendQueueName, HttpListenerContextJsonSerializerOptions.Default));

            // MediatR Command Handling
            containerBuilder.RegisterType<ControlQueueSender>();
            // Registered as a MediatR post-processor, so it runs through the
            // RequestPostProcessorBehavior added by the MediatR registrations. Those must also be
            // registered for it to take effect.
            containerBuilder.RegisterGeneric(typeof(MessageQueueCommandDispatcher<,>)).As(typeof(MediatR.Pipeline.IRequestPostProcessor<,>));

            return containerBuilder;
        }

        /// <summary>
        /// Registers what runs a whole job in a host process (105, the scheduler): the runtime types of RegisterForWeb with
        /// the one fixed tenant of a host, the job's session from the session provider, its audit (to the log queue), its
        /// audit report and the coordinator, one per lifetime scope, resolved with the job id and design mode.
        /// </summary>
        public static ContainerBuilder RegisterTransformControllers(this ContainerBuilder containerBuilder)
        {
            RegisterForWeb(containerBuilder);
            RegisterStaticMultiTenancy(containerBuilder);
            RegisterDatabaseServices(containerBuilder);
            RegisterMessageSystem(containerBuilder);

            containerBuilder.RegisterType<NoLockProvider>().As<ILockProvider>().SingleInstance();
            containerBuilder.RegisterType<SystemConnectorFactory>();
#if NETFRAMEWORK
            // .NET Framework has no AssemblyLoadContext: connectors load into the default context
            containerBuilder.RegisterType<Utils.Reflection.AssemblyLoader.DotNetAssemblyResolverFactory>().As<Utils.Reflection.AssemblyLoader.IAssemblyResolverFactory>().SingleInstance();
#else
            containerBuilder.RegisterType<Utils.Reflection.AssemblyLoader.AssemblyResolverFactory>().As<Utils.Reflection.AssemblyLoader.IAssemblyResolverFactory>().SingleInstance();
#endif
            containerBuilder.RegisterType<LogQueueNameProvider>().As<ILogQueueNameProvider>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<QueueSend>().As<ILogPersister>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<JobDefinition.Data.RunTimeTraceWriter>().As<JobDefinition.Data.ITraceWriter>().SingleInstance();

            // The job id and design mode given to the coordinator's resolve reach the session provider factory.
            containerBuilder.RegisterType<SessionProviderFactory>().OnPreparing(AutofacExtensions.ForwardParameters);
            // The session is opened on this thread (AsyncContext), which holds the scope while the job opens: an older
            // job's upgrade resolves its updater from the container, which a pool thread would wait on for ever.
            containerBuilder.Register(c =>
                {
                    SessionProviderFactory factory = c.Resolve<SessionProviderFactory>();
                    return Nito.AsyncEx.AsyncContext.Run(() => factory.GetSession());
                })
                .As<ISession>()
                .InstancePerLifetimeScope();

            containerBuilder.RegisterType<TransformAuditController>().As<ITransformAuditController>()
                .WithParameter((pi, ctx) => pi.Name == "jobId", (pi, ctx) => ctx.Resolve<ISession>().JobDefinition.JobId)
                .WithParameter((pi, ctx) => pi.Name == "instanceId", (pi, ctx) => ctx.Resolve<ISession>().Instance)
                .WithParameter((pi, ctx) => pi.Name == "uniqueClientId", (pi, ctx) => string.Empty)
                .WithParameter((pi, ctx) => pi.Name == "designMode", (pi, ctx) => ctx.Resolve<ISession>().DesignMode)
                .InstancePerLifetimeScope();
            containerBuilder.Register(c => new Audit.AuditReportManager(c.Resolve<ISession>().JobDefinition, c.Resolve<ISession>().Instance,
                    c.Resolve<EmailAuditPersister>(), c.Resolve<HibernateRepository>()))
                .As<IAuditReportManager>()
                .InstancePerLifetimeScope();

            containerBuilder.RegisterType<TransformCoordinator>().AsSelf().As<ITransformCoordinator>()
                .InstancePerLifetimeScope();
            // The run's events go to the transform event queue (read by the audit log service), through the host's
            // message queue factory where it registers one.
            containerBuilder.Register(c => new TransformEventQueue(c.ResolveOptional<IMessageQueueFactory>() ?? c.Resolve<IMessageSystem>().MessageQueueFactory))
                .As<ITransformEventQueue>().SingleInstance();
            containerBuilder.Register(c => new TransformEventSignaller(c.Resolve<ITransformEventQueue>(), c.Resolve<ITenantInfo>().Id.ToString()))
                .As<ITransformEventSignaller>().InstancePerLifetimeScope();

            return containerBuilder;
        }

        /// <summary>
        /// As RegisterTransformControllers, with the sessions of the given builder type (RegisterNHibernate).
        /// </summary>
        public static ContainerBuilder RegisterTransformControllers(this ContainerBuilder containerBuilder, SessionBuilderType sessionBuilderType)
        {
            RegisterNHibernate(containerBuilder, sessionBuilderType);

            return RegisterTransformControllers(containerBuilder);
        }

        /// <summary>
        /// One instance number taken from the job's row per run, and the job definition opened for it.
        /// </summary>
        public static ContainerBuilder RegisterInstanceable(this ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterType<SimpleInstanceProvider>().As<IIntegrationInstanceProvider>();
            containerBuilder.RegisterType<SimpleSessionProvider>().As<ISessionProvider>();

            return containerBuilder;
        }

        public static ContainerBuilder RegisterLicenseProvider(this ContainerBuilder containerBuilder)
        {
            RegisterConfigurationServices(containerBuilder);

            // The licence provider is a singleton and is returned even when Initialise throws.
            // Callers get a provider whose initialisation may not have completed.
            containerBuilder.Register(c =>
            {
                var lp = new Utils.Lic.LicenseProvider(c.Resolve<Utils.Services.ConfigurationServices>());
                try
                {
                    lp.Initialise();
                }
                catch (Exception)
                {

                }
                return lp;
            }).SingleInstance();

            return containerBuilder;
        }
    }
}
