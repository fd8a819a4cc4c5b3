/*
 * Entry point. It registers code-page encodings, builds a generic host whose services come from an
 * Autofac multitenant container, and runs the web host with Startup on a custom Kestrel setup
 * given the integration service port constant.
 */
using System.Text;
using Autofac;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;

namespace Pelrobex.InternalServices.Integration;

public class Program
{
    public static async Task Main(string[] args)
    {
        // Makes legacy code-page encodings available through Encoding.GetEncoding; .NET Core
        // leaves them out by default.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        var host =
            Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacMultitenantServiceProviderFactory(
                    containerBuilder => ConfigureMultitenantContainer(containerBuilder)))
                .ConfigureWebHostDefaults(webHostBuilder =>
                    webHostBuilder.UseStartup<Startup>()
                                  .ConfigureCustomKestrel(
                                      Authorization.OpenIdDict.Utils.WebConstants.IntegrationServicePort))
                .Build();

        await host.RunAsync();
    }

    /// <summary>
    /// The factory calls this with the built root container. The tenancy strategy is resolved from
    /// that container, so it must already be registered, which Startup does through
    /// AddMultitenantStrategy.
    /// </summary>
    public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
    {
        var tenancyStrategy = container
            .ResolveMultitenantStrategy();

        // Create the multitenant container.
        return new MultitenantContainer(tenancyStrategy, container);
    }
}
