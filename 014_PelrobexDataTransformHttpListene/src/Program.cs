/*
 * Starts the listener host. It builds a generic host backed by Autofac, with Kestrel's body size
 * limit and the Startup class, then points NLog at the container's message queue factory and a
 * Windows event log writer and runs until shutdown. CreateHostBuilder fixes the default thread
 * cultures before the host is built, so threads created later start in en-US.
 */
using Autofac.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.Data.Transform.HttpListener.Models;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using System.Globalization;

namespace Pelrobex.Data.Transform.HttpListener
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            // The host is built first because the NLog setup below needs the IMessageQueueFactory
            // resolved from its container.
            IHost host = CreateHostBuilder(args).Build();

            // Built by hand outside the container with the plain Windows provider, even when the
            // module registers the test-host provider for the rest of the application.
            ConfigurationServices configurationServices = new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
            NLogConfig.ConfigureNLog(host.Services.GetRequiredService<IMessageQueueFactory>(), new EventLogWriter(configurationServices));

            await host.RunAsync();
        }

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            // Pin a single culture so every hosted component (converters, DB I/O, validation)
            // shares one behaviour regardless of local settings.
            var invariantCulture = CultureInfo.GetCultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = invariantCulture;
            CultureInfo.DefaultThreadCurrentUICulture = invariantCulture;

            return Host.CreateDefaultBuilder(args)
                .UseServiceProviderFactory(new AutofacServiceProviderFactory())
                .ConfigureWebHostDefaults(webHostBuilder => webHostBuilder.ConfigureKestrel((context, options) =>
                {
                    // Align Kestrel's request body cap with the largest body this listener accepts.
                    options.Limits.MaxRequestBodySize = RequestBodyLimit.EffectiveBytes(context.Configuration);
                }).UseStartup<Startup>());
        }
    }
}
