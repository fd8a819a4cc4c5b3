/*
 * Builds a generic host that uses Autofac's multitenant service provider factory. It configures
 * the web host with Startup and with Kestrel on the entity-check service port, then runs until
 * shutdown. The factory calls ConfigureMultitenantContainer with the built root container, which
 * wraps it so that services are resolved per tenant.
 */
using Autofac;
using Autofac.Integration.AspNetCore.Multitenant;
using Autofac.Multitenant;
using MediatR;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MR = MediatR;
using Pelrobex.Common.Extensions;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.EntityCheck.Utilities;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Transform;

namespace Pelrobex.InternalServices.EntityCheck;

/// <summary>
/// Class Program.
/// </summary>
public class Program
{
    /// <summary>
    /// Main the specified arguments.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public static async Task Main(string[] args)
    {
        var host = Host.CreateDefaultBuilder(args)
        .UseServiceProviderFactory<Autofac.ContainerBuilder>(new Microsoft.AspNetCore.Hosting.AutofacMultitenantServiceProviderFactory(ConfigureMultitenantContainer))

        .ConfigureWebHostDefaults(webHostBuilder =>
        {
            // Startup provides ConfigureServices, ConfigureContainer, which loads
            // AutofacBusinessModule, and the request pipeline in Configure.
            webHostBuilder.UseStartup<Startup>().ConfigureCustomKestrel(Authorization.OpenIdDict.Utils.WebConstants.EntityCheckServicePort);
        })
        .Build();

        await host.RunAsync();
    }

    /// <summary>
    /// Configures the multitenant container.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <returns>MultitenantContainer.</returns>
    public static MultitenantContainer ConfigureMultitenantContainer(IContainer container)
    {
        // The strategy is resolved from the finished container, so it must be registered before
        // the build; Startup.ConfigureServices calls AddMultitenantStrategy for this.
        var strategy = container.ResolveMultitenantStrategy();
        return new MultitenantContainer(strategy, container);
    }
}
