/*
 * Keeps each user's loaded job-definition state in memory, grouped by tenant id in a concurrent
 * dictionary whose values hold a bag of per-user states. Callers get or create a state, overwrite
 * it with Save, and remove it either by user or by open job id. GetAll hands the tenant entries to
 * the auto-saver. Removal goes through TryRemoveState because a ConcurrentBag cannot drop a chosen
 * item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    public class InMemoryJobDefinitionStore
    {
        private ConcurrentDictionary<int, LoadedJobDefinitionsByTenant> _store = new ConcurrentDictionary<int, LoadedJobDefinitionsByTenant>();

        public LoadedJobDefinitionState GetOrCreate(ITenantProvider tenantProvider, string userId)
        {
            ExceptionExtensions.CheckArgumentNotEmptyOrNull(userId, "userId");

            var tenantId = tenantProvider.GetTenant().Id;
            // The tenant entry keeps a provider that holds only the id, so later readers of the
            // entry, such as the auto-saver, do not depend on the caller's provider; the factory
            // runs only for a new tenant.
            var capturedTenantProvider = new CapturedValueTenantProvider(tenantId);
            var loadedJobDefinitionsByTenant = _store.GetOrAdd(tenantId,_ => new LoadedJobDefinitionsByTenant(capturedTenantProvider));
            // States are matched by user id in a linear scan, and when nothing matches a new state
            // for the user is added to the bag.
            foreach (LoadedJobDefinitionState jobDefinitionState in loadedJobDefinitionsByTenant.LoadedJobDefinitionStates)
            {
                if (jobDefinitionState.UserId == userId)
                {
                    return jobDefinitionState;
                }
            }

            var state = new LoadedJobDefinitionState { UserId = userId };
            loadedJobDefinitionsByTenant.LoadedJobDefinitionStates.Add(state);
            return state;
        }

        public void Save(ITenantProvider tenantProvider, string userId, LoadedJobDefinitionState state)
        {
            if (state == null) throw new ArgumentNullException(nameof(state));

            var loadedState = GetOrCreate(tenantProvider, userId);
            loadedState.JobDefinition = state.JobDefinition;
            loadedState.UserId = userId;

            // The securities are copied before the clear, so passing the stored state itself as
            // state keeps its list instead of emptying it.
            var securities = state.IntegrationSecurities.ToList();
            loadedState.IntegrationSecurities.Clear();
            loadedState.IntegrationSecurities.AddRange(securities);
        }

        public bool Remove(ITenantProvider tenantProvider, string userId)
        {
            if (string.IsNullOrWhiteSpace(userId))
            {
                return false;
            }

            var loadedJobDefinitionsByTenant = _store.TryGetValue(tenantProvider.GetTenant().Id, out var defs) ? defs : null;
            if (loadedJobDefinitionsByTenant == null)
            {
                return false;
            }

            LoadedJobDefinitionState loadedState = loadedJobDefinitionsByTenant.LoadedJobDefinitionStates.FirstOrDefault(s => s.UserId == userId);
            // Removes exactly the state just found.
            return loadedState != null && TryRemoveState(loadedJobDefinitionsByTenant.LoadedJobDefinitionStates, loadedState);
        }

        private static bool TryRemoveState(ConcurrentBag<LoadedJobDefinitionState> bag, LoadedJobDefinitionState target)
        {
            // A ConcurrentBag has no remove, so the bag is drained while locked on itself. Every
            // item except the first reference-equal one is kept, and the kept items are added
            // back. The method returns false when the target is not found.
            lock (bag)
            {
                var kept = new List<LoadedJobDefinitionState>();
                var removed = false;
                while (bag.TryTake(out var item))
                {
                    if (!removed && ReferenceEquals(item, target)) removed = true;
                    else kept.Add(item);
                }
                foreach (var item in kept) bag.Add(item);
                return removed;
            }
        }

        public List<KeyValuePair<int, LoadedJobDefinitionsByTenant>> GetAll()
        {
            // Returns a snapshot list of the tenant entries, but the bags inside are the live
            // ones.
            return _store.ToList();
        }

        public bool IsJobDefinitionOpen(ITenantProvider tenantProvider, string jobId)
        {
            var tenantId = tenantProvider.GetTenant().Id;
            // For a non-null jobId, states with no job definition never match.
            return _store.TryGetValue(tenantId, out var def) && def.LoadedJobDefinitionStates
                .Any(state => state.JobDefinition?.JobId == jobId);
        }

        public JobDefinition GetAndRemoveOpenedJobDefinition(ITenantProvider tenantProvider, string jobId)
        {
            var tenantId = tenantProvider.GetTenant().Id;
            if (_store.TryGetValue(tenantId, out var def))
            {
                var state = def.LoadedJobDefinitionStates.FirstOrDefault(s => s.JobDefinition?.JobId == jobId);
                // Removes exactly the match found above.
                if (state != null && TryRemoveState(def.LoadedJobDefinitionStates, state))
                {
                    return state.JobDefinition;
                }
            }

            // Returns null when the tenant has no entry, when no state holds the job, or when
            // another removal took the state first.
            return null;
        }
    }

    /// <summary>
    /// Holds a tenant's captured provider together with the per-user states loaded for that tenant.
    /// </summary>
    public class LoadedJobDefinitionsByTenant
    {
        public LoadedJobDefinitionsByTenant(ITenantProvider tenantProvider)
        {
            TenantProvider = tenantProvider;
        }

        public ITenantProvider TenantProvider { get; }
        public ConcurrentBag<LoadedJobDefinitionState> LoadedJobDefinitionStates { get; } = new ConcurrentBag<LoadedJobDefinitionState>();
    }
}
