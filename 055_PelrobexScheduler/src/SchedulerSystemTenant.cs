using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The scheduler host's tenant: the single tenant, 1, under which the product's writers keep
    ///   the schedules, file events, monitors and options (the repository reads a tenant's own rows
    ///   only, and refuses tenant 0 as "not set").
    /// </summary>
    internal static class SchedulerSystemTenant
    {
        /// <summary>
        /// Tenant 1, captured once when the class initialises.
        /// </summary>
        public static readonly ITenantProvider Provider = new CapturedValueTenantProvider(1);
    }
}
