using System.Diagnostics.CodeAnalysis;

using Autofac;
using Autofac.Multitenant;

using Microsoft.AspNetCore;

using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;


/// <summary>
/// Main Class of API Service
/// </summary>
namespace Pelrobex.InternalServices.OAuthBff
{
    [ExcludeFromCodeCoverage]
    public class Program
    {
        /// <summary>
        /// Main method to start the service
        /// </summary>
        /// <param name="args">Arguments of command (parameters)</param>
        public static async Task Main(string[] args)
        {
            // The Autofac multitenant factory wraps the root container built from Startup, through
            // ConfigureMultitenantContainer.
            var host = Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(
                    ConfigureMultitenantContainer)) // Inject Multi Tenancy
                .ConfigureWebHostDefaults(webHostBuilder =>
                {
                    webHostBuilder
                        .UseStartup<Startup>()
                        .ConfigureCustomKestrel(WebConstants.OAuthBffServicePort,
                            false);
                })
                .Build();
            await host.RunAsync();
        }

        /// <summary>
        /// Configure the MultiTenant Container(s)
        /// </summary>
        /// <param name="container">The root service container being built</param>
        /// <returns>New instance of MultiTenantContainer</returns>
        public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
        {
            // The strategy must already be resolvable from the root container, or building the
            // host fails here.
            ITenantIdentificationStrategy tenantIdStrategy = container.ResolveMultitenantStrategy();
            // Tenant lifetime scopes hang off this root container.
            return new MultitenantContainer(tenantIdStrategy, container);
        }
    }
}
