using System.Diagnostics.CodeAnalysis;

using Autofac;

using Microsoft.Extensions.Configuration;

/// <summary>
/// Autofac module to register all the services and repositories in application
/// </summary>
namespace Pelrobex.InternalServices.OAuthBff
{
    /// <summary>
    /// Excluded from coverage. Registrations added in Load are built into the same Autofac
    /// container as the services from Startup.ConfigureServices.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AutofacBusinessModule : Module
    {

        /// <summary>
        /// to construct new instance of class
        /// </summary>
        /// <param name="configuration"></param>
        public AutofacBusinessModule(IConfiguration configuration)
        {
        }

        /// <summary>
        /// To load all the registration for Autofac container to resolve
        /// </summary>
        /// <param name="builder"></param>
        protected override void Load(ContainerBuilder builder)
        {
        }
    }
}
