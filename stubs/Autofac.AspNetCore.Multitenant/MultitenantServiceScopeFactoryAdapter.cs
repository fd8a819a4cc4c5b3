// Stand-in for Autofac.AspNetCore.Multitenant's MultitenantServiceScopeFactoryAdapter (the package is not
// served): service scopes begun in the scope of the tenant current when the scope is made.
using System;
using System.Threading.Tasks;
using Autofac.Extensions.DependencyInjection;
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
            return new TenantServiceScope(new AutofacServiceProvider(_multitenantContainer.GetCurrentTenantScope().BeginLifetimeScope()));
        }

        private sealed class TenantServiceScope : IServiceScope, IAsyncDisposable
        {
            private readonly AutofacServiceProvider _serviceProvider;

            public TenantServiceScope(AutofacServiceProvider serviceProvider)
            {
                _serviceProvider = serviceProvider;
            }

            public IServiceProvider ServiceProvider => _serviceProvider;

            public void Dispose() => _serviceProvider.Dispose();

            public ValueTask DisposeAsync() => _serviceProvider.DisposeAsync();
        }
    }
}
