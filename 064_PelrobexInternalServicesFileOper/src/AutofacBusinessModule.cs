/*
 * Registers the service's dependencies with Autofac: tenant resolution, the transform
 * coordinator's session builder, file system and MediatR parts, encryption and secret protection,
 * the user and configuration providers, and the explorer path filter. The configuration given to
 * the constructor chooses between variants. A Development environment gets a fixed user provider,
 * and a true app-host test flag swaps in a configuration provider bound to the test connection
 * string. The secret protector looks up the configuration provider only when it is first resolved,
 * so its place among the registrations in Load does not matter.
 */
using Autofac;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.InternalServices.FileOperations.Security;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Pelrobex.InternalServices.FileOperations
{
    public class AutofacBusinessModule : Module
    {
        IConfiguration _configuration;

        public AutofacBusinessModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        protected override void Load(ContainerBuilder builder)
        {
            TransformCoordinatorRegisterer.RegisterSessionBuilder(builder);

            builder.RegisterType<TenantProvider>().As<ITenantProvider>();
            // ITenantInfo is built on each resolution by asking the registered tenant provider, so
            // it carries whatever tenant GetTenant reports at that moment.
            builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>();

            TransformCoordinatorRegisterer.RegisterFileSystem(builder);
            // The file systems the explorer browses, by the id the request names.
            builder.RegisterType<Pelrobex.Data.Transform.FileSystemFactory>().As<IFileSystemFactory>();
            TransformCoordinatorRegisterer.RegisterMediatr(builder);

            builder.RegisterType<WindowsEncryptProvider>().As<IAuthProxyKeyPair>().SingleInstance();

            builder.Register(c =>
            {
                // ResolveOptional gives null rather than throwing when no configuration provider
                // is registered, and the factory then receives that null.
                var configurationProvider = c.ResolveOptional<IConfigurationProvider>();
                return Pelrobex.Utils.Windows.Implementation.Secrets.SecretProtectorFactory.Create(configurationProvider);
            }).As<ISecretProtector>().SingleInstance();

            // Only the exact, case-sensitive string Development selects the fixed user; any other
            // value, including a missing key, uses UserProvider.
            if (_configuration["ASPNETCORE_ENVIRONMENT"] == "Development")
            {
                builder.RegisterType<DevelopmentUserProvider>().As<IUserProvider>().InstancePerLifetimeScope();
            }
            else
            {
                builder.RegisterType<UserProvider>().As<IUserProvider>().InstancePerLifetimeScope();
            }

            // The flag counts only when it parses as a boolean and is true; a missing or
            // unparsable value falls through to the normal configuration provider.
            var isTest = bool.TryParse(_configuration[UtilsRsrc.AppHostTest], out bool result);
            if (isTest && result)
            {
                builder.RegisterType<AppHostWindowsConfigurationProvider>().As<IConfigurationProvider>().WithParameter("dbConstring", _configuration[UtilsRsrc.AppHostConnectionString]);
            }
            else
            {
                builder.RegisterType<WindowsConfigurationProvider>().As<IConfigurationProvider>();
            }

            builder.RegisterType<ConfigurationServices>().AsSelf();

            // One filter per lifetime scope, so its cached list of excluded paths is built at most
            // once in each scope.
            builder.RegisterType<FileExplorerPathFilter>()
                .As<IFileExplorerPathFilter>()
                .InstancePerLifetimeScope();
        }
    }
}
