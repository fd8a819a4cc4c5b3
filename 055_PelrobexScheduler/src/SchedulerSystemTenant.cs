using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The scheduler host's system tenant: 0.
    /// </summary>
    internal static class SchedulerSystemTenant
    {
        /// <summary>
        /// Tenant 0, distinct from the log tenant 1, captured once when the class initialises.
        /// </summary>
        public static readonly ITenantProvider Provider = new CapturedValueTenantProvider(0);
    }
}
