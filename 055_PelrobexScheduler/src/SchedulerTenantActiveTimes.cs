using System.Collections.Concurrent;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   Every scheduler's view of its integration's weekly active-times window,
    ///   scoped by tenant: a concurrent map of tenant ->
    ///   <see cref="SchedulerActiveTimes"/>, created on first use.
    /// </summary>
    /// <remarks>
    ///   Each tenant gets its own lazily-created <see cref="SchedulerActiveTimes"/>,
    ///   so one tenant's blackout->active transition fires that tenant's
    ///   <see cref="SchedulerActiveTimes.Activated"/> only. An unavailable / empty
    ///   grid means all-active for that tenant.
    /// </remarks>
    public class SchedulerTenantActiveTimes
    {
        private readonly ConcurrentDictionary<int, SchedulerActiveTimes> _tenants =
            new ConcurrentDictionary<int, SchedulerActiveTimes>();

        private readonly System.Action<string> _invalidGridLogger;

        /// <summary>Convenience: no invalid-grid logging.</summary>
        public SchedulerTenantActiveTimes() : this(null)
        {
        }

        /// <summary>
        ///   Threads the deduplicated invalid-grid logger into each newly-created tenant instance.
        /// </summary>
        public SchedulerTenantActiveTimes(System.Action<string> invalidGridLogger)
        {
            _invalidGridLogger = invalidGridLogger;
        }

        /// <summary>The tenant's instance, created on first use.</summary>
        public SchedulerActiveTimes ForTenant(int tenantId)
        {
            // Under contention GetOrAdd may run the factory more than once. Only one instance is
            // stored and returned to every caller, so extras never receive an Update.
            return _tenants.GetOrAdd(tenantId, _ => new SchedulerActiveTimes(_invalidGridLogger));
        }

        /// <summary>Refresh one tenant's grid + run-now policy.</summary>
        public void Update(int tenantId, string activeGrid, bool allowRunNowInBlackout)
        {
            // Deduplication of invalid-grid logging is per tenant, so the same bad grid sent to
            // two tenants is logged twice.
            ForTenant(tenantId).Update(activeGrid, allowRunNowInBlackout);
        }

        /// <summary>
        ///   Whether a launch is allowed for the tenant at instant
        ///   <paramref name="when"/>: true when that tenant's grid treats the instant as
        ///   active, else true only for a Run Now invocation while that tenant's run-now
        ///   policy is on.
        /// </summary>
        public bool AllowsLaunch(int tenantId, System.DateTime when, bool isRunNow)
        {
            // Querying an unseen tenant creates its entry as all-active, so the map grows with
            // every tenant id asked about, not only the updated ones.
            return ForTenant(tenantId).AllowsLaunch(when, isRunNow);
        }

        /// <summary>Advance every tenant's transition detector.</summary>
        public void EvaluateTransitions(System.DateTime now)
        {
            // ConcurrentDictionary enumeration does not throw on concurrent changes, but a tenant
            // added during the loop may or may not be evaluated this pass.
            foreach (System.Collections.Generic.KeyValuePair<int, SchedulerActiveTimes> tenantState in _tenants)
                tenantState.Value.EvaluateTransition(now);
        }
    }
}
