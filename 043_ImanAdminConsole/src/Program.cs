/*
 * Builds an Autofac container holding the configuration, tenant lookup, one shared NHibernate
 * session, the repository's MediatR handlers and a transaction pipeline, then runs the main form
 * over it. The global exception handler is registered before any form is shown. DatabaseAdmin gets
 * factories rather than instances, so the session builder, tenant, mediator and job loader are
 * resolved only when it calls them. It is disposed when the form's message loop ends.
 */
using System;
using System.Windows.Forms;
using Autofac;
using Autofac.Multitenant;
using ImanAdminConsole.Services;
using MediatR;
using Microsoft.Extensions.Logging.Abstractions;
using NHibernate;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.OM;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Update;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace ImanAdminConsole
{
    /// <summary>
    /// Starts the admin console: the repository's MediatR handlers over one session of the configured
    /// database, registered as the engine registers them, and the main form over the services.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            IContainer container = BuildContainer();
            ConfigurationServices configurationServices = container.Resolve<ConfigurationServices>();
            new GlobalExceptionHandler(configurationServices, NullLogger<GlobalExceptionHandler>.Instance).Register();

            using (var databaseAdmin = new DatabaseAdmin(
                       () => SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp, container.Resolve<ITenantProvider>(), container.Resolve<IConfigurationProvider>()),
                       () => container.Resolve<ITenantInfo>(),
                       () => container.Resolve<IMediator>(),
                       () => CreateJobDefinitionLoader(container),
                       NullLogger<DatabaseAdmin>.Instance))
            {
                // Two IISManager instances are made: one inside ServiceRestarter and one for the
                // pool settings.
                Application.Run(new MainForm(databaseAdmin,
                    new ServiceRestarter(new WindowsServiceController(), new IISManager()), new IISManager(),
                    () => CreateJobDefinitionLoader(container), configurationServices));
            }
        }

        internal static IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>().SingleInstance();
            builder.Register(c => new ConfigurationServices(new FileSystem(), c.Resolve<IConfigurationProvider>()));
            // Tenant identification uses StaticMultitenantStrategy, and ITenantInfo, having no
            // single-instance scope, is fetched anew from the provider on each resolve.
            builder.RegisterType<StaticMultitenantStrategy>().As<ITenantIdentificationStrategy>().SingleInstance();
            builder.RegisterType<TenantProvider>().As<ITenantProvider>().SingleInstance();
            builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>();
            // Opened when a handler first needs it, so a database that is still to be created is not opened early.
            builder.Register(c => SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp, c.Resolve<ITenantProvider>(), c.Resolve<IConfigurationProvider>()).OpenSession())
                .As<ISession>().SingleInstance();
            builder.RegisterAssemblyTypes(typeof(IMediator).Assembly).AsImplementedInterfaces();
            // Every closed IRequestHandler<,> in the repository assembly is registered, so each
            // request is resolved to its handler through the container.
            builder.RegisterAssemblyTypes(typeof(HibernateRepository).Assembly).AsClosedTypesOf(typeof(IRequestHandler<,>)).AsImplementedInterfaces();
            builder.RegisterType<NHibernateQueryModelCache>();
            builder.RegisterType<HibernateRepository>();
            builder.RegisterType<UserRolePermissionHelper>();
            // Registered as an open generic, so each request and response pair gets its own closed
            // behaviour around its handler.
            builder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(IPipelineBehavior<,>));
            // MediatR's ServiceFactory resolves through the component context, so handlers and
            // behaviours come from this container.
            builder.Register<ServiceFactory>(ctx =>
            {
                var context = ctx.Resolve<IComponentContext>();
                return t => context.Resolve(t);
            });
            return builder.Build();
        }

        /// <summary>
        /// Each call builds a new loader; the updater, stub builder and validator are passed as
        /// factories, so each is created when the loader invokes it.
        /// </summary>
        internal static JobDefinitionLoader CreateJobDefinitionLoader(IContainer container)
        {
            IMediator mediator = container.Resolve<IMediator>();
            ConfigurationServices configurationServices = container.Resolve<ConfigurationServices>();
            // With TRANSLATEDVBSCRIPT on, a save checks the job's scripts and builds their stub, as the engine's registrations do.
            return new JobDefinitionLoader(mediator, () => new JobDefinitionUpdater(null, null, null, configurationServices, mediator), configurationServices,
                () => new VBScriptExpressionStubBuilder(mediator), () => new VBScriptCompilationValidator());
        }
    }
}
