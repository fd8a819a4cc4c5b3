/*
 * Registers this service's business dependencies with Autofac: tenant resolution, MediatR with a
 * generic validation behavior, command-specific pipeline behaviors for function and web-user
 * commands, file-system and script-stub support for scripting, encryption, and user and
 * configuration providers that depend on the environment. The configuration given to the
 * constructor is stored and read only inside Load. Load uses it to pick the development user
 * provider when the environment setting is exactly "Development", and the app-host configuration
 * provider when the app-host test flag parses as true.
 */
using Autofac;
using Microsoft.Extensions.Configuration;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Data.Repository;
using MediatR;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Data.Repository.Function;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Model.Function;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.InternalServices.EntityPersistence.Pipelines;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ClientCore;

namespace Pelrobex.InternalServices.EntityPersistence
{
    public class AutofacBusinessModule : Module
    {
        private IConfiguration _configuration;
        public AutofacBusinessModule(IConfiguration configuration) {

            _configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterSessionBuilder();
            builder.RegisterType<CustomPropertyHelper>().AsSelf();
            builder.RegisterType<TenantProvider>().As<ITenantProvider>();
            // ITenantInfo is produced by asking the registered ITenantProvider for the tenant each
            // time it is resolved, so it reflects the tenant current at that point.
            builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>();

            // The open generic applies this behavior to every request and response pair that
            // MediatR dispatches, not only to the commands registered below.
            builder.RegisterGeneric(typeof(ValidationBehavior<,>)).As(typeof(IPipelineBehavior<,>));

            //Filesystem to support scripting
            builder.RegisterType<Utils.FileSystem.Windows.FileSystem>().As<IFileSystem>().SingleInstance();
            builder.RegisterType<CustomScriptStubBuilder>().As<ICustomScriptStubBuilder>().SingleInstance();

            // These closed behaviors attach only to the function add/update and delete commands,
            // and run alongside the generic validation behavior for those requests.
            builder.RegisterType<CustomScriptRebuildOnAddUpdatePipeline>().As<IPipelineBehavior<Pelrobex.Data.Repository.Function.AddUpdateCommand, FunctionsDto>>();
            builder.RegisterType<CustomScriptRebuildOnDeletePipeline>().As<IPipelineBehavior<Pelrobex.Data.Repository.Function.DeleteCommand, bool>>();

            builder.RegisterType<WebUserPartnerProvisioningPipeline>().As<IPipelineBehavior<Pelrobex.Data.Repository.WebUsers.AddUpdateCommand, WebUserDto>>();
            builder.RegisterType<WebUserPartnerCascadePipeline>().As<IPipelineBehavior<Pelrobex.Data.Repository.WebUsers.DeleteCommand, bool>>();

            builder.RegisterMediatr();

            builder.RegisterMessageQueueHttpContextFactory();
            builder.RegisterLicenseProvider();


            builder.RegisterType<WindowsEncryptProvider>().As<IEncryptProvider>().SingleInstance();

            // This is an exact string comparison, so a missing key or any other value, such as
            // "development", selects UserProvider.
            if (_configuration["ASPNETCORE_ENVIRONMENT"] == "Development")
            {
                builder.RegisterType<DevelopmentUserProvider>().As<IUserProvider>().InstancePerLifetimeScope();
            }
            else
            {
                builder.RegisterType<UserProvider>().As<IUserProvider>().InstancePerLifetimeScope();
            }

            // TryParse fails on a missing or non-boolean value, so anything but a parsable true
            // falls back to WindowsConfigurationProvider.
            if (bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out var isAppHosted) && isAppHosted)
            {
                var connectionString = _configuration[UtilsRsrc.AppHostConnectionString];
                // WithParameter matches the constructor parameter by the name "dbConstring", so
                // renaming that parameter would stop the connection string from being supplied.
                builder.RegisterType<ServiceDefaults.AppHostWindowsConfigurationProvider>().As<Utils.Model.IConfigurationProvider>()
                    .WithParameter("dbConstring", connectionString);
            }
            else
            {
                builder.RegisterType<WindowsConfigurationProvider>().As<Utils.Model.IConfigurationProvider>();
            }


        }

    }
}
