// Stand-in for Autofac.Multitenant's MultitenantContainer (the package is not served), built over Autofac.
// Each tenant gets its own lifetime scope under the application container, made on first use and tagged with
// the tenant id; operations whose tenant the strategy cannot tell run in one default-tenant scope. Resolving
// from this container resolves from the current tenant's scope.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Autofac.Core;
using Autofac.Core.Lifetime;
using Autofac.Core.Resolving;

namespace Autofac.Multitenant
{
    public class MultitenantContainer : ILifetimeScope
    {
        private static readonly object DefaultTenantId = new object();

        private readonly ITenantIdentificationStrategy _tenantIdentificationStrategy;
        private readonly IContainer _applicationContainer;
        private readonly ConcurrentDictionary<object, Lazy<ILifetimeScope>> _tenantScopes =
            new ConcurrentDictionary<object, Lazy<ILifetimeScope>>();

        public MultitenantContainer(ITenantIdentificationStrategy tenantIdentificationStrategy, IContainer applicationContainer)
        {
            _tenantIdentificationStrategy = tenantIdentificationStrategy ?? throw new ArgumentNullException(nameof(tenantIdentificationStrategy));
            _applicationContainer = applicationContainer ?? throw new ArgumentNullException(nameof(applicationContainer));
        }

        /// <summary>
        /// The scope of the tenant the strategy identifies now, or the default tenant's scope.
        /// </summary>
        public ILifetimeScope GetCurrentTenantScope()
        {
            return _tenantIdentificationStrategy.TryIdentifyTenant(out var tenantId)
                ? GetTenantScope(tenantId)
                : GetTenantScope(null);
        }

        /// <summary>
        /// The scope of one tenant (null: the default tenant), made the first time it is asked for.
        /// </summary>
        public ILifetimeScope GetTenantScope(object tenantId)
        {
            var key = tenantId ?? DefaultTenantId;
            return _tenantScopes.GetOrAdd(key, k => new Lazy<ILifetimeScope>(() => _applicationContainer.BeginLifetimeScope(k))).Value;
        }

        public IComponentRegistry ComponentRegistry => GetCurrentTenantScope().ComponentRegistry;

        public IDisposer Disposer => GetCurrentTenantScope().Disposer;

        public object Tag => GetCurrentTenantScope().Tag;

        public event EventHandler<LifetimeScopeBeginningEventArgs> ChildLifetimeScopeBeginning
        {
            add { GetCurrentTenantScope().ChildLifetimeScopeBeginning += value; }
            remove { GetCurrentTenantScope().ChildLifetimeScopeBeginning -= value; }
        }

        public event EventHandler<LifetimeScopeEndingEventArgs> CurrentScopeEnding
        {
            add { GetCurrentTenantScope().CurrentScopeEnding += value; }
            remove { GetCurrentTenantScope().CurrentScopeEnding -= value; }
        }

        public event EventHandler<ResolveOperationBeginningEventArgs> ResolveOperationBeginning
        {
            add { GetCurrentTenantScope().ResolveOperationBeginning += value; }
            remove { GetCurrentTenantScope().ResolveOperationBeginning -= value; }
        }

        public ILifetimeScope BeginLifetimeScope() => GetCurrentTenantScope().BeginLifetimeScope();

        public ILifetimeScope BeginLifetimeScope(object tag) => GetCurrentTenantScope().BeginLifetimeScope(tag);

        public ILifetimeScope BeginLifetimeScope(Action<ContainerBuilder> configurationAction) =>
            GetCurrentTenantScope().BeginLifetimeScope(configurationAction);

        public ILifetimeScope BeginLifetimeScope(object tag, Action<ContainerBuilder> configurationAction) =>
            GetCurrentTenantScope().BeginLifetimeScope(tag, configurationAction);

#if NETCOREAPP
        public ILifetimeScope BeginLoadContextLifetimeScope(System.Runtime.Loader.AssemblyLoadContext loadContext, Action<ContainerBuilder> configurationAction) =>
            GetCurrentTenantScope().BeginLoadContextLifetimeScope(loadContext, configurationAction);

        public ILifetimeScope BeginLoadContextLifetimeScope(object tag, System.Runtime.Loader.AssemblyLoadContext loadContext, Action<ContainerBuilder> configurationAction) =>
            GetCurrentTenantScope().BeginLoadContextLifetimeScope(tag, loadContext, configurationAction);
#endif

        public object ResolveComponent(in ResolveRequest request) => GetCurrentTenantScope().ResolveComponent(request);

        public void Dispose()
        {
            foreach (var scope in _tenantScopes.Values)
            {
                if (scope.IsValueCreated)
                {
                    scope.Value.Dispose();
                }
            }
            _tenantScopes.Clear();
            _applicationContainer.Dispose();
        }

        public async ValueTask DisposeAsync()
        {
            foreach (var scope in _tenantScopes.Values)
            {
                if (scope.IsValueCreated)
                {
                    await scope.Value.DisposeAsync().ConfigureAwait(false);
                }
            }
            _tenantScopes.Clear();
            await _applicationContainer.DisposeAsync().ConfigureAwait(false);
        }
    }
}
