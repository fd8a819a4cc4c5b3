using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The tenant provider the scheduler host's log writer attributes log
    ///   entries to: a fixed tenant of 1.
    /// </summary>
    internal static class SchedulerLogTenant
    {
        /// <summary>
        /// Every entry written through this provider is attributed to tenant 1.
        /// </summary>
        public static readonly ITenantProvider Provider = new CapturedValueTenantProvider(1);
    }
}
