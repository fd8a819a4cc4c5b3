/*
 * Registers the HTTP listener's services in an Autofac container when the module is loaded. The
 * host configuration comes in through the constructor and is read only to choose which
 * IConfigurationProvider implementation to register. Most services are single instances shared by
 * the whole process, the listener context builder lives per lifetime scope, and types registered
 * without a lifetime, such as the request handler and command dispatcher, get a new instance per
 * resolve. The throttling types are registered here next to one TimeProvider, so the counter store
 * and the throttling middleware read the same clock.
 */
using Autofac;
using Microsoft.Extensions.Configuration;
using Pelrobex.Authorization.OpenIdDict.Utils.Auth;
using Pelrobex.Authorization.OpenIdDict.Utils.Extensions;
using Pelrobex.Data.Access;
using Pelrobex.Data.Transform.HttpListener.Builders;
using Pelrobex.Data.Transform.HttpListener.Control;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Interpreter;
using Pelrobex.Data.Transform.HttpListener.Loggers;
using Pelrobex.Data.Transform.HttpListener.Metrics;
using Pelrobex.Data.Transform.HttpListener.Properties;
using Pelrobex.Data.Transform.HttpListener.Providers;
using Pelrobex.Data.Transform.HttpListener.Routing;
using Pelrobex.Data.Transform.HttpListener.Services;
using Pelrobex.Data.Transform.HttpListener.Throttling;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Data.Transform.Migrations.HttpListener;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Reflection;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Messaging;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection.AssemblyLoader;
using Pelrobex.Utils.Services;
using System;
using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.Data.Transform.HttpListener
{
    public class AutofacBusinessModule : Module
    {
        /// <summary>
        /// Kept from the constructor so RegisterConfigurationProvider can read the test-host
        /// settings while Load runs.
        /// </summary>
        private readonly IConfiguration _configuration;

        public AutofacBusinessModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterConfigurationServices();
            builder.RegisterSessionBuilder();
            builder.RegisterType<HttpListenerEndpointService>().As<IHttpListenerEndpointService>().SingleInstance();
            builder.RegisterType<WebUserService>().As<IWebUserService>().SingleInstance();
            builder.RegisterType<HttpRequestService>().As<IHttpRequestService>().SingleInstance();
            // Per lifetime scope, so every consumer inside one scope shares one builder, while the
            // services around it are process-wide singletons.
            builder.RegisterType<ListenerContextBuilder>().As<IListenerContextBuilder>().InstancePerLifetimeScope();
            builder.RegisterType<HttpListenerRequestHandler>();
            builder.RegisterType<HttpListenerEndpointDataSource>().SingleInstance();
            // Metrics go into Prometheus's default registry, the process-wide one, instead of a
            // registry owned by this container.
            builder.Register(_ => new ListenerMetrics(Prometheus.Metrics.DefaultRegistry)).As<IListenerMetrics>().SingleInstance();

            // The system clock is the single TimeProvider, so the window start in
            // ThrottleCounterStore and the reset seconds computed by the middleware use the same
            // time source.
            builder.RegisterInstance(TimeProvider.System).As<TimeProvider>();
            builder.RegisterType<ThrottlePolicyProvider>().As<IThrottlePolicyProvider>().SingleInstance();
            // One store for the process, so every request counts against the same per-key windows;
            // a per-dependency registration would hand each consumer its own empty counters.
            builder.RegisterType<ThrottleCounterStore>().SingleInstance();
            builder.RegisterType<HttpListenerLogger>().As<IThrottleLogger>().SingleInstance();

            builder.RegisterType<DummyClientAuthenticationHeaderProvider>().As<Pelrobex.InternalServices.Client.IClientAuthenticationHeaderProvider>().SingleInstance();
            builder.RegisterHttpClient();
            builder.RegisterDataServiceClient();
            builder.RegisterTransformControllers();
            builder.RegisterCacheableConnectorPool();
            builder.RegisterForWebAPI();
            builder.RegisterVBScript();
            // The message queue context factory is registered first, and the inline factory after it
            // is the one a job's listener reader and writer get.
            builder.RegisterMessageQueueHttpContextFactory().RegisterInlineHttpContextFactory();
            // The message queue factory that Program hands to the logging.
            builder.RegisterMessageQueueFactory();
            builder.RegisterType<MessageQueueHttpClient>();
            builder.RegisterType<LocalMessageQueueNameProvider>();
            builder.RegisterTypesToIndex<ITransformController, TransformCoordinatorProcessorModeAttribute>(x => x.DesignMode);
            builder.RegisterType<TransformCoordinatorProcessorFactory>().As<ITransformCoordinatorProcessorFactory>().SingleInstance();
            builder.RegisterType<AssemblyResolverFactory>().As<IAssemblyResolverFactory>().WithSecureFileSystem().SingleInstance();
            builder.RegisterType<ControlCommandDispatcher>();
            // Consumers take the DispatchCommandDelegate rather than the dispatcher. Each resolve
            // of the delegate resolves a ControlCommandDispatcher, which is a new instance under
            // the default lifetime, and binds its DispatchCommandAsync.
            builder.Register<DispatchCommandDelegate>(c => c.Resolve<ControlCommandDispatcher>().DispatchCommandAsync);
            builder.RegisterType<ControlQueueReceiver>().AsSelf().SingleInstance();

            builder.RegisterStaticMultiTenancy();

            RegisterConfigurationProvider(builder);

        }

        private void RegisterConfigurationProvider(ContainerBuilder builder)
        {
            // Only a value that bool.TryParse reads as true selects the test provider. For
            // example, "True" or "true" qualify. A missing setting, "false", or "1", which fails
            // to parse, falls to the Windows provider.
            if (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool appHostTest) &&
                appHostTest)
            {
                // The connection string is bound by the constructor parameter name dbConstring, so
                // renaming that parameter makes resolution fail at runtime, not at compile time.
                builder.RegisterType<AppHostWindowsConfigurationProvider>().As<IConfigurationProvider>()
                    .WithParameter("dbConstring", _configuration[UtilsRsrc.AppHostConnectionString]);
            }
            else
            {
                builder.RegisterType<Utils.Windows.Implementation.WindowsConfigurationProvider>().As<IConfigurationProvider>(); ;
            }
        }
    }
}
