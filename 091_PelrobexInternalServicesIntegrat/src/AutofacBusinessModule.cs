/*
 * Registers the integration service's dependencies in an Autofac container. It uses the
 * configuration given at construction to choose between alternative implementations. Load first
 * calls extension methods that register sessions, web, database, scripting, queue, HTTP and
 * meta-data services, then registers individual types. The user provider and the configuration
 * provider are picked by the environment name and an app-host test flag. A GetConnector delegate
 * is registered that waits to fetch the connector factory from the meta-data client until the
 * first connector is asked for.
 */
using System.Collections.Concurrent;
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Pelrobex.Connectors;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting.Common;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.InternalServices.Integration;

public class AutofacBusinessModule : Module
{
    /// <summary>
    /// Read only by Load, to choose between the development or production user provider and between
    /// the test or standard configuration provider.
    /// </summary>
    private IConfiguration _configuration;

    public AutofacBusinessModule(IConfiguration configuration)
    {
        _configuration = configuration;
    }
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterSessionBuilder();
        builder.RegisterForWeb();
        builder.RegisterDatabaseServices();
        builder.RegisterNonCacheableVBScript();
        builder.RegisterMessageQueueFactory();
        builder.RegisterDataServiceClient();
        builder.RegisterMessageQueueHttpContextFactory();
        builder.RegisterType<JobDefinitionLoader>().As<IJobDefinitionLoader>();

        builder.RegisterObjectLoaderProvider();
        
        builder.RegisterType<SystemConnectorFactory>();
        // The field map, schema and table adapter services the designer's controllers take.
        builder.RegisterType<JobDefinition.FieldMaps.FieldMapSchemaRegistry>();
        builder.RegisterType<JobDefinition.FieldMaps.FieldMapService>();
        builder.RegisterType<JobDefinition.Schema.SchemaReaderFactory>().As<JobDefinition.Schema.ISchemaReaderFactory>();
        builder.RegisterType<JobDefinition.Schema.SchemaChangeApplier>();
        builder.RegisterType<TableAdapterFactory>().As<ITableAdapterFactory>();
        builder.RegisterType<AuditProxy>().As<ITransformAuditController>();

        // Built at resolve time from the current request's HttpContext, so it must be resolved
        // during a request: with no request, HttpContext is null and reading Request throws a
        // NullReferenceException.
        builder.Register(c =>
                new HttpContextUserAuthorizationProvider(c.Resolve<IHttpContextAccessor>().HttpContext.Request))
            .As<IClientAuthenticationHeaderProvider>();

        builder.RegisterHttpClient();
        builder.RegisterMetaData();
        builder.RegisterHttpConnection();
        builder.RegisterLicenseProvider();
        builder.RegisterType<Controllers.VbScriptEvaluatorLoader>().WithSecureFileSystem();
        // One gate instance is shared by every resolve across the container.
        builder.RegisterType<Controllers.LoadedDefinitionRequestGate>().SingleInstance();
        builder.RegisterType<Controllers.LoadedDefinitionGateFilter>();
        builder.RegisterType<InMemoryJobDefinitionStore>()
            .SingleInstance();
        // AutoActivate makes the container create this instance when it is built, without any
        // resolve; SingleInstance keeps that one instance.
        builder.RegisterType<InMemoryJobDefinitionAutoSaver>()
            .AutoActivate()
            .SingleInstance();
        // No lifetime is given, so Autofac's default instance-per-dependency creates a new manager
        // on each resolve.
        builder.RegisterType<InMemoryLoadedJobDefinitionManager>()
            .As<ILoadedJobDefinitionManager>();

        // Exact, case-sensitive comparison: a value of "development", or a missing key, selects
        // UserProvider instead.
        if (_configuration["ASPNETCORE_ENVIRONMENT"] == "Development")
        {
            builder.RegisterType<DevelopmentUserProvider>()
                .As<IUserProvider>()
                .InstancePerLifetimeScope();
        }
        else
        {
            builder.RegisterType<UserProvider>()
                .As<IUserProvider>()
                .InstancePerLifetimeScope();
        }
        
        // A missing or unparseable value leaves isTest false, so WindowsConfigurationProvider is
        // used; "true" or "True" selects the app-host provider.
        if (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var isTest) && isTest)
        {
            // WithParameter fills the constructor parameter named dbConstring from the app-host
            // connection string setting.
            builder.RegisterType<AppHostWindowsConfigurationProvider>().As<Pelrobex.Utils.Model.IConfigurationProvider>()
                .WithParameter("dbConstring", _configuration[UtilsRsrc.AppHostConnectionString]);
        }
        else
        {
            builder.RegisterType<WindowsConfigurationProvider>().As<Pelrobex.Utils.Model.IConfigurationProvider>();
        }

        builder.Register(c =>
        {
            var metaDataClient = c.Resolve<IMetaDataClient>();
            // The Lazy is created inside the registration lambda, so each resolve of the delegate
            // gets its own. The meta-data call runs only on the first GetConnector invocation, and
            // RunSync blocks the calling thread until it finishes. Lazy's default thread-safe mode
            // runs the fetch once, even when calls happen at the same time.
            var factory = new Lazy<ConnectorFactoryInstance>(() => AsyncHelpers.RunSync(async () =>
                await metaDataClient.GetConnectorFactory()));

            // Each call passes its assembly argument to the cached factory's GetConnector.
            return new GetConnector((assembly) => factory.Value.GetConnector(assembly));
        });
    }
}
