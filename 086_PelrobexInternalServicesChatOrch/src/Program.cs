/*
 * Starts the chat orchestrator's web host, using Autofac as the service container, Startup for
 * configuration, and Kestrel on the chat orchestrator port, then runs until shutdown.
 */
using Autofac.Extensions.DependencyInjection;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;

namespace Pelrobex.InternalServices.ChatOrchestrator;

public class Program
{
    public static async Task Main(string[] args)
    {
        var host = Host.CreateDefaultBuilder(args)
            .UseServiceProviderFactory(new AutofacServiceProviderFactory())
            .ConfigureWebHostDefaults(webHostBuilder =>
            {
                webHostBuilder
                    .UseStartup<Startup>()
                    .ConfigureCustomKestrel(WebConstants.ChatOrchestratorServicePort, false);
            })
            .Build();

        await host.RunAsync();
    }
}
