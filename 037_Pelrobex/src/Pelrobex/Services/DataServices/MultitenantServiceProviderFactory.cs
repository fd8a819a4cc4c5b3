/*
 * Builds an Autofac container from the host's service collection and wraps it in a
 * MultitenantContainer that picks tenants from request claims; that container then becomes the
 * host's service provider. The host must call CreateBuilder before CreateServiceProvider, since
 * the second uses the strategy the first creates.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Autofac.Multitenant;
using Pelrobex.Tenancy.Providers;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Pelrobex.Services.DataServices
{
    public class MultitenantServiceProviderFactory : IServiceProviderFactory<ContainerBuilder>
    {
        private MultitenantContainer? _multitenantContainer;
        private ClaimsBasedMultitenantStrategy _strategy;

        public ContainerBuilder CreateBuilder(IServiceCollection services)
        {
            services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            _strategy = new ClaimsBasedMultitenantStrategy(new HttpContextAccessor());
            services.AddSingleton<ITenantIdentificationStrategy>(_strategy);
            // Resolved lazily, so the MultitenantContainer is available only after
            // CreateServiceProvider has run; resolving it earlier throws.
            services.AddSingleton(sp => _multitenantContainer ?? throw new InvalidOperationException("MultitenantContainer has not been initialized yet."));

            var builder = new ContainerBuilder();
            builder.Populate(services);
            return builder;
        }

        public IServiceProvider CreateServiceProvider(ContainerBuilder builder)
        {
            var container = builder.Build();
            _multitenantContainer = new MultitenantContainer(_strategy, container);
            return new AutofacServiceProvider(_multitenantContainer);
        }
    }
}
