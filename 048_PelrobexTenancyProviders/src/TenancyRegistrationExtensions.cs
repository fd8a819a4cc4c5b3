/*
 * Registers ClaimsBasedMultitenantStrategy as the tenant identification strategy: as an Autofac
 * singleton, as a Microsoft DI singleton, or as a direct instance built from an already built
 * container.
 */
using Autofac;
using Autofac.Multitenant;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
namespace Pelrobex.Tenancy.Providers
{
    public static class TenancyRegistrationExtensions
    {
        public static ContainerBuilder RegisterMultitenantStrategy(this ContainerBuilder builder)
        {
            builder.RegisterType<ClaimsBasedMultitenantStrategy>()
                .As<ITenantIdentificationStrategy>()
                .SingleInstance();
            return builder;
        }

        public static IServiceCollection AddMultitenantStrategy(this IServiceCollection services)
        {
            // TryAddSingleton keeps any ITenantIdentificationStrategy registered earlier, so this
            // call adds nothing in that case.
            services.TryAddSingleton<ITenantIdentificationStrategy, ClaimsBasedMultitenantStrategy>();
            return services;
        }

        public static ITenantIdentificationStrategy ResolveMultitenantStrategy(this IContainer container)
        {
            // Builds a new instance on each call rather than resolving a registered strategy;
            // Resolve throws if the container has no IHttpContextAccessor.
            return new ClaimsBasedMultitenantStrategy(container.Resolve<IHttpContextAccessor>());
        }
    }
}
