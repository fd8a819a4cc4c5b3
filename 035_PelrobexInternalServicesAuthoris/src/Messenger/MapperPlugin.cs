/*
 * Registers EmailSender as the transient IEmailSender implementation through the IServicePlugin
 * hook, without reading the configuration argument.
 */
using Pelrobex.InternalServices.Authorisation.Plugins;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;

namespace Pelrobex.InternalServices.Authorisation.Messenger;

public class MapperPlugin : IServicePlugin
{
    public void ConfigureService(IServiceCollection services, IConfiguration configuration)
    {
        services.AddTransient<IEmailSender, EmailSender>();
    }
}
