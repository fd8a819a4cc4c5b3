/*
 * Builds the application's Autofac container and makes it the Web API dependency resolver.
 * RegisterServices registers messaging, NHibernate sessions, per-request context builders,
 * endpoint, user and route services, authentication filters, transform coordinators and the
 * control queue receiver. It then copies in any IServiceCollection entries and stores the built
 * container in the static Container field. Other startup code reads that field directly, so
 * Initialize must run before them. Building the container also creates the endpoint service and
 * starts the control queue receiver.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Extensions.DependencyInjection;
using Autofac.Integration.WebApi;
using Autofac.Integration.Owin;
using Microsoft.Extensions.DependencyInjection;
using NHibernate;
using NHibernate.Context;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform.HttpListener.Authentication;
using Pelrobex.Data.Transform.HttpListener.Authentication.Basic;
using Pelrobex.Data.Transform.HttpListener.Authentication.Bearer;
using Pelrobex.Data.Transform.HttpListener.Builders;
using Pelrobex.Data.Transform.HttpListener.Control;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interchange.Control;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using Pelrobex.Data.Transform.HttpListener.Providers;
using Pelrobex.Data.Transform.HttpListener.Services;
using Pelrobex.Data.Transform.HttpListener.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection.AssemblyLoader;
using Pelrobex.Utils.Windows.Implementation;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Http;

namespace Pelrobex.Data.Transform.HttpListener
{
    public static class AutofacConfig
    {
        /// <summary>
        /// Set only by RegisterServices; stays null until an Initialize overload that builds a
        /// container has run.
        /// </summary>
        public static IContainer Container;
        public static void Initialize(HttpConfiguration config)
        {
            // Passing no service collection means the Populate step in RegisterServices is
            // skipped.
            Initialize(config, (IServiceCollection)null);
        }

        public static void Initialize(HttpConfiguration config, IServiceCollection services)
        {
            Initialize(config, RegisterServices(config, new ContainerBuilder(), services));
        }

        public static void Initialize(HttpConfiguration config, IContainer container)
        {
            // This overload only installs the resolver and leaves the static Container field
            // untouched.
            config.DependencyResolver = new AutofacWebApiDependencyResolver(container);
        }

        private static IContainer RegisterServices(HttpConfiguration config, ContainerBuilder builder, IServiceCollection services = null)
        {
            builder.RegisterType<MessageSystem>().As<IMessageSystem>().SingleInstance();
            builder.RegisterApiControllers(Assembly.GetExecutingAssembly());
            builder.RegisterConfigurationServices();
            // One session builder is shared for the container's life and reads tenant and
            // configuration providers when it is first created.
            builder.Register(c => SessionBuilderFactory.GetBuilder(SessionBuilderType.SessionContextCreateDatabase, c.Resolve<ITenantProvider>(), c.Resolve<IConfigurationProvider>())).As<ISessionBuilder>().SingleInstance();
            // Each lifetime scope (for example each Web API request) gets its own session, and
            // that session is closed when the scope is released.
            builder.Register(c => c.Resolve<ISessionBuilder>().OpenSession()).As<ISession>().InstancePerLifetimeScope().OnRelease(instance => { instance.Close(); });
           
            // InstancePerRequest needs a request-tagged scope, so these two can only be resolved
            // inside a Web API request and not from the root container.
            builder.RegisterType<ListenerContextBuilder>().As<IListenerContextBuilder>().InstancePerRequest();
            builder.RegisterType<CustomRequestContextProvider>().As<ICustomRequestContextProvider>().InstancePerRequest();
            
            builder.RegisterType<HttpRequestMessageService>().As<IHttpRequestMessageService>().SingleInstance();
            builder.RegisterType<HttpActionContextService>().As<IHttpActionContextService>().SingleInstance();
            // AutoActivate creates the endpoint service as soon as the container is built, before
            // anything asks for it.
            builder.RegisterType<HttpListenerEndpointService>().As<IHttpListenerEndpointService>().SingleInstance().AutoActivate();
            builder.RegisterType<WebUserService>().As<IWebUserService>().SingleInstance();
            builder.RegisterType<RouteCollectionService>().As<IRouteCollectionService>().SingleInstance();

            // Register Basic and Bearer authentication filters
            builder.RegisterType<BasicAuthenticationFilter>().AsSelf().SingleInstance();
            builder.RegisterType<BearerAuthenticationFilter>().AsSelf().SingleInstance();

            // Register the HttpListenerAuthenticationFilter with Autofac
            builder.RegisterType<HttpListenerAuthenticationFilter>().AsSelf().SingleInstance();

            // Register the DummyClientAuthenticationHeaderProvider
            builder.RegisterType<DummyClientAuthenticationHeaderProvider>().As<Pelrobex.InternalServices.Client.IClientAuthenticationHeaderProvider>().SingleInstance();
    
            builder.RegisterHttpClient();
            builder.RegisterDataServiceClient();
            builder.RegisterTransformControllers(SessionBuilderType.SessionContextCreateDatabase);
            builder.RegisterCacheableConnectorPool();
            builder.RegisterForWebAPI();
            builder.RegisterVBScript();

            // The message-queue context factory is registered first and its result is handed to
            // the inline factory registration, so these two calls must stay in this order.
            builder.RegisterInlineHttpContextFactory(builder.RegisterMessageQueueHttpContextFactory());

            builder.RegisterType<InlineTransformCoordinator>();
            builder.RegisterType<MessageQueueHttpClient>();
            builder.RegisterType<LocalMessageQueueNameProvider>();
            builder.RegisterType<DesignTransformCoordinator>();
            // Registrations are indexed by the DesignMode flag of their
            // TransformCoordinatorProcessorMode attribute; the design coordinator carries true and
            // the inline one false.
            builder.RegisterTypesToIndex<ITransformController, TransformCoordinatorProcessorModeAttribute>(i => i.DesignMode);
            builder.RegisterType<TransformCoordinatorProcessorFactory>().As<ITransformCoordinatorProcessorFactory>();
            builder.RegisterType<DotNetAssemblyResolverFactory>().As<IAssemblyResolverFactory>().SingleInstance();

            builder.RegisterHttpRequestMessage(config);
            builder.RegisterType<ControlCommandDispatcher>();
            // The constructor parameter named comandDispatcher receives a delegate bound to
            // ControlCommandDispatcher.DispatchCommand. On activation the single instance blocks
            // until StartAsync finishes, and any exception from it surfaces where the receiver is
            // first resolved.
            builder.RegisterType<ControlQueueReceiver>()
                .WithParameter(
                    new ResolvedParameter(
                        (pi, ctx) => pi.Name == "comandDispatcher",
                        (pi, ctx) => 
                        new DispatchCommandDelegate(
                            ctx.Resolve<ControlCommandDispatcher>().DispatchCommand)))
                .SingleInstance()
                .OnActivated(args => args.Instance.StartAsync(CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult()); ;
            // Resolving the receiver right after Build starts the control queue while the
            // container is built, rather than on first use.
            builder.RegisterBuildCallback(c => c.Resolve<ControlQueueReceiver>());

            builder.RegisterStaticMultiTenancy();
            // Populate Autofac with the services from IServiceCollection if provided
            if (services != null)
            {
                // These registrations come last, so for the same service type they take precedence
                // over the ones above.
                builder.Populate(services);
            }

            // Build runs the AutoActivate and build callbacks above, so endpoint loading and
            // control queue start-up happen here.
            Container = builder.Build();
            return Container;
        }

        /// <summary>
        /// Opens a session and binds it to NHibernate's current-session context only while an
        /// HttpContext exists; outside a request it returns the session unbound.
        /// </summary>
        private static ISession BindSession(ISessionBuilder sessionBuilder)
        {
            var session = sessionBuilder.OpenSession();
            if (!(HttpContext.Current is HttpContext current))
                return session;

            CurrentSessionContext.Bind(session);
            return session;
        }
    }
}
