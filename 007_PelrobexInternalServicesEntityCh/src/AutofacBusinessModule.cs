/*
 * Registers the service's components with Autofac: tenant lookup, a set of shared infrastructure
 * registrations, encryption, a configuration provider picked by a configuration flag, a session
 * provider factory, and audit, trace and logging components. The configuration passed to the
 * constructor is kept and read only inside Load. Both the session provider factory and the audit
 * controller get fixed constructor values from ResolvedParameters, matched by parameter name.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.InternalServices.EntityCheck
{
    /// <summary>
    /// Class AutofacBusinessModule.
    /// Implements the <see cref="Autofac.Module" />
    /// </summary>
    /// <seealso cref="Autofac.Module" />
    public class AutofacBusinessModule : Module
    {
        /// <summary>
        /// The _configuration
        /// </summary>
        private IConfiguration _configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutofacBusinessModule"/> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public AutofacBusinessModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Load the implementations into a type container.
        /// </summary>
        /// <param name="builder">The builder through which components can be
        /// registered.</param>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterSessionBuilder();
            builder.RegisterType<TenantProvider>().As<ITenantProvider>();
            // Each resolution of ITenantInfo resolves ITenantProvider and calls GetTenant again,
            // because no lifetime is set and Autofac defaults to a new instance per dependency.
            builder.Register<ITenantInfo>(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>();

            builder.RegisterTransformControllers(Pelrobex.Data.Repository.OM.SessionBuilderType.ThreadStatic);
            builder.RegisterMediatr();
            builder.RegisterFileSystem();
            builder.RegisterConfigurationServices();
            builder.RegisterDatabaseServices();
            builder.RegisterVBScript();
            builder.RegisterCacheableConnectorPool();
            builder.RegisterHttpConnection();
            builder.RegisterInstanceable();

            builder.RegisterType<Pelrobex.Utils.Reflection.AssemblyLoader.AssemblyResolverFactory>().As<Pelrobex.Utils.Reflection.AssemblyLoader.IAssemblyResolverFactory>().SingleInstance();
            builder.RegisterType<HttpContextAccessor>().AsImplementedInterfaces();
            // HttpContext.Request is read when the provider is resolved, so this registration can
            // only be resolved while a request is being handled.
            builder.Register(c => new Pelrobex.InternalServices.ClientCore.HttpContextUserAuthorizationProvider(c.Resolve<IHttpContextAccessor>().HttpContext.Request)).As<Pelrobex.InternalServices.Client.IClientAuthenticationHeaderProvider>();
            
            builder.RegisterMetaData();

            builder.RegisterType<WindowsEncryptProvider>().As<IEncryptProvider>().SingleInstance();

            bool isTestMode = false;
            // TryParse leaves isTestMode false when the key is missing or not a boolean. For
            // example "True" turns test mode on, while "yes" or an empty value leaves it off.
            bool.TryParse(_configuration[UtilsRsrc.AppHostTest],out isTestMode);
            if (isTestMode)
            {
                // In test mode the provider's constructor parameter named dbConstring is filled
                // from the configured connection string.
                builder.RegisterType<Pelrobex.InternalServices.ServiceDefaults.AppHostWindowsConfigurationProvider>().As<Pelrobex.Utils.Model.IConfigurationProvider>().WithParameter("dbConstring", _configuration[UtilsRsrc.AppHostConnectionString]);
            }
            else
            {
                builder.RegisterType<WindowsConfigurationProvider>().As<Pelrobex.Utils.Model.IConfigurationProvider>();
            }


            // This is a single instance, so the parameter array is built once, when the factory is
            // first created.
            builder.RegisterType<Pelrobex.Data.Transform.IOC.SessionProviderFactory>().OnPreparing(Pelrobex.Data.Transform.IOC.AutofacExtensions.ForwardParameters).WithParameters(ResolvedParameters).SingleInstance();

            RegisterAuditController(builder);
            
            builder.RegisterType<SessionFake>().As<Pelrobex.Data.Transform.ISession>();
        }

        private void RegisterAuditController(ContainerBuilder builder)
        {
            // This is one instance per lifetime scope. Its constructor parameters named jobId,
            // instanceId, uniqueClientId or designMode take the fixed values below.
            builder.RegisterType<Pelrobex.Data.Transform.TransformAuditController>().As<Pelrobex.Data.Transform.ITransformAuditController>().WithParameters(ResolvedParameters).InstancePerLifetimeScope();
            // Because the writer is registered both as itself and as ITraceWriter within one
            // singleton registration, code that resolves FilterableTraceWriter to call SetFilter
            // changes the writer that every ITraceWriter consumer uses.
            builder.RegisterType<FilterableTraceWriter>().AsSelf().As<Pelrobex.JobDefinition.Data.ITraceWriter>().SingleInstance();
            builder.RegisterType<Log.NullLogger>().As<Log.ILogPersister>().SingleInstance();
        }

        /// <summary>
        /// The getter builds a new array on each access. A parameter matches only by exact name:
        /// jobId and uniqueClientId get an empty string, instanceId gets 9999 and designMode gets
        /// true. Any other parameter is resolved from the container as usual.
        /// </summary>
        private ResolvedParameter[] ResolvedParameters => new ResolvedParameter[]
            {
                new ResolvedParameter((pi, ctx) => pi.Name == "jobId", (pi, ctx) => string.Empty),
                new ResolvedParameter((pi, ctx) => pi.Name == "instanceId", (pi, ctx) => 9999),
                new ResolvedParameter((pi, ctx) => pi.Name == "uniqueClientId", (pi, ctx) => string.Empty),
                new ResolvedParameter((pi, ctx) => pi.Name == "designMode", (pi, ctx) => true)
            };
    }
}
