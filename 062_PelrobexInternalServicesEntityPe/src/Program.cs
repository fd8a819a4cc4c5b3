/*
 * Starts the service host. Autofac supplies services through a multitenant factory, and the web
 * host uses Startup and a custom Kestrel setup on the entity-persistence port. Once the root
 * container is built, ConfigureMultitenantContainer wraps it in a MultitenantContainer driven by
 * the registered tenant identification strategy, so each tenant can have its own lifetime scope.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

using Autofac.Multitenant;
using Pelrobex.Tenancy.Providers;
using Autofac;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Model;
using Pelrobex.InternalServices.ClientCore;
using Pelrobex.InternalServices.OAuthBff.Client;
using Microsoft.AspNetCore.Routing;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Model.WebUsers;
using Pelrobex.Utils.Model;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.EntityPersistence.Services;
using System;

namespace Pelrobex.InternalServices.EntityPersistence
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var host = Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(ConfigureMultitenantContainer))
             .ConfigureWebHostDefaults(webHostBuilder =>
             {
                 webHostBuilder.UseStartup<Startup>().ConfigureCustomKestrel(Pelrobex.Authorization.OpenIdDict.Utils.WebConstants.EntityPersistenceServicePort, false);
             })
             .Build();


            // Completes only when the host shuts down.
            await host.RunAsync();
        }


        // A inner DI container to hold the different tenant dependencies
        // on a per tenant bases see https://autofaccn.readthedocs.io/en/latest/advanced/multitenant.html#multitenant-containers
        public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
        {
            // The strategy is resolved from the already built root container, so its registration
            // has to exist before the factory calls this method.
            var strategy = container.ResolveMultitenantStrategy();
            return new MultitenantContainer(strategy, container);
        }
    }
}
