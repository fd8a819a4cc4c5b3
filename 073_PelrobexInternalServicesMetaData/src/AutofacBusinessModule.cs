/*
 * Registers the metadata service's components in Autofac and picks the configuration provider from
 * the AppHostTest setting in the IConfiguration given to the constructor. Most services are single
 * instances, while tenant info is resolved again on each request through ITenantProvider. The
 * custom connector loader is created when the container is built and loads its connector factory
 * synchronously at that point. Transform coordinator registrations come first, for the session
 * builder, and last, for MediatR with static multitenancy.
 */
using System.Reflection;
using Autofac;

using Microsoft.Extensions.Configuration;

using OpenIddict.Validation;

using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Cache.Windows;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Reflection.AssemblyLoader;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

using IConfigurationProvider = Pelrobex.Utils.Model.IConfigurationProvider;

namespace Pelrobex.InternalServices.MetaData
{
    public partial class AutofacBusinessModule : Module
    {
        /// <summary>
        /// Source of the AppHostTest flag and the app host connection string that Load reads.
        /// </summary>
        private readonly IConfiguration _configuration;

        public AutofacBusinessModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            TransformCoordinatorRegisterer.RegisterSessionBuilder(builder);

            builder.RegisterType<FileSystem>().As<IFileSystem>().SingleInstance();

            builder.RegisterType<CustomPropertyHelper>().AsSelf().SingleInstance();

            builder.RegisterType<TenantProvider>().As<ITenantProvider>();

            // Test mode applies only when the value parses as a boolean and is true. A missing or
            // unparsable value such as "yes" falls through to the Windows provider.
            if (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool test) && test)
            {
                // The connection string is supplied by parameter name, so "dbConstring" must match
                // the constructor parameter of AppHostWindowsConfigurationProvider.
                builder.RegisterType<AppHostWindowsConfigurationProvider>().As<IConfigurationProvider>()
                    .WithParameter("dbConstring", _configuration[UtilsRsrc.AppHostConnectionString]);
            }
            else
            {
                builder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>();
            }

            // ITenantInfo is not cached here. Every resolution resolves the provider and calls
            // GetTenant again.
            builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>();
            builder.RegisterType<ConfigurationServices>().AsSelf();

            builder.RegisterType<ObjectLoaderProvider>().AsSelf().SingleInstance();
            
            builder.RegisterType<ManagedDatabaseConnectionFactory>().As<IManagedDatabaseConnectionFactory>()
                .SingleInstance();

            RegisterAuditController(builder);

            builder.RegisterType<TransformWritePresenterLoader>().As<ITransformWritePresenterLoader>().SingleInstance();

            builder.RegisterType<AssemblyResolverFactory>().As<IAssemblyResolverFactory>().SingleInstance();

            // The expiration policy and the two memory caches have no SingleInstance, so each
            // resolution creates a new object. Only the wrapper caches below are singletons.
            builder.RegisterType<AssemblyModelCacheExpiration>().As<ICacheExpiration>();
            // The namespace qualifier tells this ICustomMetaExtender apart from the
            // Connectors.Runtime one that the loader exposes below.
            builder.RegisterType<MemoryModelCache<Connectors.ICustomMetaExtender>>().As<ICache<Connectors.ICustomMetaExtender>>();
            builder.RegisterType<MemoryModelCache<CachedConnectorFactory>>().As<ICache<CachedConnectorFactory>>();

            builder.RegisterType<CustomMetaExtenderCache>().AsSelf().SingleInstance();
            builder.RegisterType<CachedConnectorFactoryCache>().AsSelf().SingleInstance();
            
            builder.RegisterType<ConnectorLoadLogger>().As<IConnectorLoadLogger>().SingleInstance();
            builder.RegisterType<SkiaSharpConnectorBitmapEncoder>().As<IConnectorBitmapEncoder>().SingleInstance();
            // One singleton serves both the runtime ICustomMetaExtender and the concrete type that
            // controllers inject. AutoActivate builds it while the container is being built.
            // OnActivated then blocks on GetConnectorFactory, so container build waits for
            // connectors to load, and any failure surfaces there.
            builder.RegisterType<CustomConnectorLoader>()
                    .As<Connectors.Runtime.ICustomMetaExtender>()
                    .AsSelf()
                    .SingleInstance()
                    .AutoActivate()
                    .OnActivated(args =>
                                 {
                                     AsyncHelpers.RunSync(() => args.Instance.GetConnectorFactory());
                                 })
                ;

            builder.RegisterType<MetaPresenterFactory>().As<IMetaPresenterFactory>()
                .SingleInstance();

            builder.RegisterType<ConnectorByRuntimeLoaderFactory>().As<IConnectorByRuntimeLoaderFactory>()
                .SingleInstance();

            builder.RegisterType<DotNetMetaDataWrapperFactory>().As<IDotNetMetaDataWrapperFactory>()
                .SingleInstance();

            // Kept after the other registrations, mirroring the session builder registration at
            // the start of Load.
            TransformCoordinatorRegisterer.RegisterMediatrWithStaticMultiTenancy(builder);
        }
    }
}
