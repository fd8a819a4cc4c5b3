/*
 * Entry point: builds a generic host whose web host uses Startup and listens on the file
 * operations service port, with an Autofac multitenant service provider. Once the root container
 * is built, ConfigureMultitenantContainer wraps it in a MultitenantContainer that uses the
 * tenant-identification strategy resolved from that container.
 */
using Autofac;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.FileOperations
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var host = Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(ConfigureMultitenantContainer))
                .ConfigureWebHostDefaults(webHostBuilder =>
                {
                    webHostBuilder
                      .UseStartup<Startup>()
                      .ConfigureCustomKestrel(WebConstants.FileOperationsServicePort);
                })
                .Build();
            // Returns only when the host shuts down.
            await host.RunAsync();
        }

        /// <summary>
        /// Resolving the strategy fails if the root container cannot supply one, so the strategy's
        /// registration must be part of service configuration.
        /// </summary>
        public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
        {
            // Get the multitenant strategy.
            var strategy = container.ResolveMultitenantStrategy();

            // Actually create the multitenant container.
            return new MultitenantContainer(strategy, container);
        }
    }
}
