using System.Collections.Generic;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The per-tenant pause gate: pausing one integration pauses that integration only.
    /// </summary>
    /// <remarks>
    ///   Before the first snapshot nothing is paused; once a snapshot exists, a tenant
    ///   whose key is absent from it is treated as paused.
    /// </remarks>
    public class SchedulerTenantPause
    {
        // Writers publish a complete dictionary; readers see old or new only.
        private volatile Dictionary<int, bool> _pauseByTenant;

        /// <summary>Replace the snapshot with the latest from the repository.</summary>
        public void Update(IReadOnlyDictionary<int, bool> pauseByTenant)
        {
            // The caller's map is copied into a new dictionary and published with one volatile
            // write. Later changes to the caller's map do not leak in, and readers never see a
            // half-built map.
            _pauseByTenant = new Dictionary<int, bool>(pauseByTenant);
        }

        /// <summary>
        ///   Paused for the tenant: false when there is no snapshot yet; otherwise true when
        ///   pause is marked or the tenant key is absent.
        /// </summary>
        public bool IsPaused(int tenantId)
        {
            // Reading the field once makes the null check and the lookup use the same snapshot.
            Dictionary<int, bool> map = _pauseByTenant;
            if (map is null)
                return false;

            // An absent key counts as paused. For example, snapshot {1: false} leaves tenant 1
            // running and pauses tenant 2.
            return !map.TryGetValue(tenantId, out bool paused) || paused;
        }
    }
}
