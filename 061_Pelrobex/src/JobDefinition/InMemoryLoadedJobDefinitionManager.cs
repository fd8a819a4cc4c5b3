/*
 * Links the loaded-state store to the current tenant and user. The user provider is resolved
 * through the factory on every call, so each get or clear acts on whoever is the user at that
 * moment, under the tenant fixed at construction.
 */
using System;
using Pelrobex.Data.Repository;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    public class InMemoryLoadedJobDefinitionManager : ILoadedJobDefinitionManager
    {
        private readonly InMemoryJobDefinitionStore _store;
        private readonly ITenantProvider _tenantProvider;
        private readonly Func<IUserProvider> _userProviderFunc;

        public InMemoryLoadedJobDefinitionManager(InMemoryJobDefinitionStore store, ITenantProvider tenantProvider, Func<IUserProvider> userProviderFunc)
        {
            _store = store;
            _tenantProvider = tenantProvider;
            _userProviderFunc = userProviderFunc;
        }

        public LoadedJobDefinitionState GetLoadedState()
        {
            return _store.GetOrCreate(_tenantProvider, _userProviderFunc.Invoke().UserId);
        }

        public void ClearLoadedState()
        {
            _store.Remove(_tenantProvider, _userProviderFunc.Invoke().UserId);
        }
    }
}
