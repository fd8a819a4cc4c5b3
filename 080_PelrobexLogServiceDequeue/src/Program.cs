/*
 * Starts the generic web host with Startup and a custom Kestrel setup bound to the logging service
 * port, then runs it until shutdown.
 */
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Common.Extensions;

namespace Pelrobex.LogService.Dequeue;

public class Program
{
    public static async Task Main(string[] args)
    {
        var host = Host.CreateDefaultBuilder(args)
            .ConfigureWebHostDefaults(webHostBuilder =>
            {
                webHostBuilder.UseStartup<Startup>().ConfigureCustomKestrel(WebConstants.LoggingServicePort);
            })
            .Build();

        await host.RunAsync();
    }
}
