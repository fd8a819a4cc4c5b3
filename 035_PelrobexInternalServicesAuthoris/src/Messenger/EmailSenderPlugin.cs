/*
 * Registers EmailSender as the IEmailSender service with a transient lifetime, so each resolution
 * builds a new sender.
 */
using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.Authorisation.Plugins;

namespace Pelrobex.InternalServices.Authorisation.Messenger
{
    public class EmailSenderPlugin : IServicePlugin
    {
        public void ConfigureService(IServiceCollection services, IConfiguration configuration)
        {
            services.AddTransient<IEmailSender, EmailSender>();
        }
    }
}
