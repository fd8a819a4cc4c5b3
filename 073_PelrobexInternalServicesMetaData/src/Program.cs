/*
 * Entry point that builds a generic host with an Autofac multitenant service provider and hosts
 * Startup. Kestrel is configured on the metadata service port. The container built from Startup's
 * registrations is wrapped by ConfigureMultitenantContainer.
 */
using System.Threading.Tasks;

using Autofac;
using Autofac.Multitenant;

using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;

using AutofacServiceProviderFactory = Microsoft.AspNetCore.Hosting.AutofacMultitenantServiceProviderFactory;

namespace Pelrobex.InternalServices.MetaData
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            IHost? host = Host.CreateDefaultBuilder(args)
                              .UseServiceProviderFactory(new AutofacServiceProviderFactory(ConfigureMultitenantContainer))
                              .ConfigureWebHostDefaults(webHostBuilder => webHostBuilder.UseStartup<Startup>()
                                                                                        .ConfigureCustomKestrel(WebConstants.MetaDataServicePort, false))
                              .Build();
            await  host.RunAsync();
        } 

   
        /// <summary>
        /// Called by the provider factory once the root container exists. It resolves the tenant
        /// identification strategy from that container and wraps it so that services can be
        /// resolved per tenant.
        /// </summary>
        public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
        {
            ITenantIdentificationStrategy tenantIdentificationStrategy = container.ResolveMultitenantStrategy();
            return new MultitenantContainer(tenantIdentificationStrategy, container);
        }
    }
}
