// Stand-in for Autofac.AspNetCore.Multitenant's MultitenantServiceScopeFactoryAdapter (the package is not
// served): service scopes begun in the scope of the tenant current when the scope is made.
using Autofac;
using Autofac.Multitenant;
using Microsoft.Extensions.DependencyInjection;

namespace Autofac.Integration.AspNetCore.Multitenant
{
    public class MultitenantServiceScopeFactoryAdapter : IServiceScopeFactory
    {
        private readonly MultitenantContainer _multitenantContainer;

        public MultitenantServiceScopeFactoryAdapter(MultitenantContainer multitenantContainer)
        {
            _multitenantContainer = multitenantContainer;
        }

        public IServiceScope CreateScope()
        {
            return _multitenantContainer.GetCurrentTenantScope().Resolve<IServiceScopeFactory>().CreateScope();
        }
    }
}
