/*
 * Hook for a plugin to register its own services using the app configuration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.InternalServices.Authorisation.Plugins;

public interface IServicePlugin
{
    void ConfigureService(IServiceCollection services, IConfiguration configuration);
}
