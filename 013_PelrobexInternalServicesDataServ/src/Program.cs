/*
 * Builds and runs the data service's web host, replacing the default service provider with an
 * Autofac multitenant one and starting Startup on Kestrel at the data service port. The factory
 * passes the built root container to ConfigureMultitenantContainer, which wraps it with the tenant
 * identification strategy resolved from that same container.
 */
using Autofac;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.DataService
{
    public static class ContainerProvider
    {
        public static IContainer Container { get; set; }
    }

    public class Program
    {

        public static async Task Main(string[] args)
        {

            var host = Host.CreateDefaultBuilder(args).
                         UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(ConfigureMultitenantContainer)).
                         ConfigureWebHostDefaults(webHostBuilder =>
                         {

                             webHostBuilder.UseStartup<Startup>().ConfigureCustomKestrel(WebConstants.DataServicePort, false);
                         })
                        .Build();

            await host.RunAsync();

        }

        public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
        {
            var tenantIdStrategy = container.ResolveMultitenantStrategy();
            return new MultitenantContainer(tenantIdStrategy, container);
        }
    }
}
