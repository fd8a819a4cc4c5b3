// Stand-in for Autofac.AspNetCore.Multitenant's AutofacMultitenantServiceProviderFactory (the package is not
// served). The host's services go into an Autofac container; the program's callback wraps the built container
// in a MultitenantContainer, which becomes the root service provider and is itself registered for the
// request-services middleware and MultitenantServiceScopeFactoryAdapter.
using System;
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Autofac.Multitenant;
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.AspNetCore.Hosting
{
    public class AutofacMultitenantServiceProviderFactory : IServiceProviderFactory<ContainerBuilder>
    {
        private readonly Func<IContainer, MultitenantContainer> _multitenantContainerAccessor;
        private MultitenantContainer _multitenantContainer;

        public AutofacMultitenantServiceProviderFactory(Func<IContainer, MultitenantContainer> multitenantContainerAccessor)
        {
            _multitenantContainerAccessor = multitenantContainerAccessor ?? throw new ArgumentNullException(nameof(multitenantContainerAccessor));
        }

        public ContainerBuilder CreateBuilder(IServiceCollection services)
        {
            var builder = new ContainerBuilder();
            builder.Populate(services);
            builder.Register(c => _multitenantContainer ?? throw new InvalidOperationException("The multitenant container is not built yet."))
                .ExternallyOwned()
                .SingleInstance();
            return builder;
        }

        public IServiceProvider CreateServiceProvider(ContainerBuilder containerBuilder)
        {
            _multitenantContainer = _multitenantContainerAccessor(containerBuilder.Build());
            return new AutofacServiceProvider(_multitenantContainer);
        }
    }
}
