using Autofac;
using Autofac.Multitenant;

namespace Pelrobex.InternalServices.AuditLog;

using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;
using Pelrobex.Tenancy.Providers;

/// <summary>
/// Entry point for the Audit Log Service.
/// </summary>
public class Program
{
    /// <summary>
    /// Main entry point for the service.
    /// </summary>
    public static async Task Main(string[] args)
    {
        // The Autofac multitenant factory wraps the root container after it is built, so
        // everything ConfigureMultitenantContainer resolves must already be registered there.
        var host = Host.CreateDefaultBuilder(args)
            .UseServiceProviderFactory(
                new AutofacMultitenantServiceProviderFactory(ConfigureMultitenantContainer))
            .ConfigureWebHostDefaults(
                webHostBuilder =>
                {
                    webHostBuilder.UseStartup<Startup>()
                        .ConfigureCustomKestrel(WebConstants.AuditLogServicePort);
                })
            .Build();

        // Runs until shutdown; the hosted query worker starts here.
        await host.RunAsync();
    }

    /// <summary>
    /// The factory method for getting multitenant container which wraps root container.
    /// </summary>
    /// <param name="container">Root container.</param>
    /// <returns>It returns the multi tenant identifier after resolving the strategy from container.</returns>
    public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
    {
        // The strategy comes from the root container, so it has to be registered there. The
        // MultitenantContainer uses it to pick the tenant.
        var strategy = container.ResolveMultitenantStrategy();
        return new MultitenantContainer(strategy, container);
    }
}
