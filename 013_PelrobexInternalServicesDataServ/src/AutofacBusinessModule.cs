/*
 * Registers the data service's components with Autofac, covering transform coordination, connector
 * loading, tenancy, metadata, messaging and data-service managers. Much of the wiring goes through
 * TransformCoordinatorRegisterer helpers, and the rest is registered directly with explicit
 * lifetimes. Per-scope registrations such as the tenant, the client authentication header provider
 * and the transform coordinator are built once per lifetime scope and shared by every consumer in
 * that scope.
 */
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.InternalServices.DataService.Data;
using Pelrobex.InternalServices.DataService.Services;
using Pelrobex.JobDefinition.Data;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Messaging.Windows;
using Pelrobex.Utils.Reflection.AssemblyLoader;

namespace Pelrobex.InternalServices.DataService
{
    public class AutofacBusinessModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            TransformCoordinatorRegisterer.RegisterNonCacheableConnectorPool(builder);
            TransformCoordinatorRegisterer.RegisterHttpClient(builder);
            TransformCoordinatorRegisterer.RegisterMetaData(builder);
            TransformCoordinatorRegisterer.RegisterDataServiceClient(builder);
            builder.RegisterType<TenantProvider>().As<ITenantProvider>().InstancePerLifetimeScope();
            // The tenant is fetched from ITenantProvider the first time ITenantInfo is resolved in
            // a scope, and that result is reused for the rest of the scope.
            builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>().InstancePerLifetimeScope();
            // SingleInstance gives one resolver factory for the whole container, shared across all
            // scopes.
            builder.RegisterType<AssemblyResolverFactory>().As<IAssemblyResolverFactory>().SingleInstance();
            TransformCoordinatorRegisterer.RegisterSessionBuilder(builder);
            // Registered without a lifetime, so Autofac creates a new instance for each
            // resolution.
            builder.RegisterType<SystemConnectorFactory>();
            builder.RegisterType<HttpContextAccessor>().AsImplementedInterfaces();
            builder.RegisterType<MessageSystem>().As<IMessageSystem>();
            // Reads the current request when the provider is resolved, so it can only be resolved
            // while an HTTP request is active, because the accessor's HttpContext is null outside
            // one.
            builder.Register(c=> new HttpContextUserAuthorizationProvider(c.Resolve<IHttpContextAccessor>().HttpContext.Request)).As<IClientAuthenticationHeaderProvider>().InstancePerLifetimeScope();
            // The calls run innermost first. Transform controllers are registered with
            // ThreadStatic session building, followed by the VBScript, instanceable,
            // message-queue, coordinator-pool and license registrations, each taking the previous
            // call's result.
            TransformCoordinatorRegisterer.RegisterLicenseProvider(TransformCoordinatorRegisterer.RegisterTransformCordinatorPool(TransformCoordinatorRegisterer.RegisterMessageQueueHttpContextFactory(TransformCoordinatorRegisterer.RegisterInstanceable(TransformCoordinatorRegisterer.RegisterNonCacheableVBScript(TransformCoordinatorRegisterer.RegisterTransformControllers(builder, SessionBuilderType.ThreadStatic))))));
            builder.RegisterType<TransformProcessExecuter>().As<ITransformProcessExecuter>().InstancePerLifetimeScope();
            builder.RegisterType<TransformCoordinator>().As<ITransformCoordinator>().InstancePerLifetimeScope();
            builder.RegisterType<TransformCoordinatorFactory>().As<ITransformCoordinatorFactory>().InstancePerLifetimeScope();
            builder.RegisterType<DesignTimeTraceWriter>().As<ITraceWriter>().InstancePerLifetimeScope();
            builder.RegisterType<DataCache>().OnPreparing(AutofacExtensions.ForwardParameters);   
            builder.RegisterType<DataServiceManager>();
            builder.RegisterType<DataServiceManagerFactory>().As<IDataServiceManagerFactory>();
            builder.RegisterType<ConnectorByRuntimeLoaderFactory>().As<IConnectorByRuntimeLoaderFactory>().SingleInstance();
            builder.RegisterType<DotNetMetaDataWrapperFactory>().As<IDotNetMetaDataWrapperFactory>().SingleInstance();
        }
    }
}
