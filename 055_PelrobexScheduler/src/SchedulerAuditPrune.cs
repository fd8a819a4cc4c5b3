using System;
using System.Collections.Generic;
using System.Threading;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The sweep that bounds the AUDITLOG and TRANSFORMEVENT tables per tenant.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///   Pure orchestration - the host supplies the batched delete primitive and the
    ///   reporting callbacks, so the loop is unit-testable without a database.
    ///   </para>
    ///   <para>
    ///   <b>Per-tenant result, no exception escapes.</b> Each tenant is pruned
    ///   independently; a tenant whose primitive throws is reported via the error
    ///   callback and skipped, and every other tenant's prune still runs.
    ///   </para>
    /// </remarks>
    public class SchedulerAuditPrune
    {
        /// <summary>
        ///   Rows removed per batched DELETE.
        /// </summary>
        public const int DELETE_BATCH_SIZE = 10000;

        /// <summary>The audit log table.</summary>
        public const string AUDITLOG_TABLE = "AUDITLOG";

        /// <summary>The transform event table.</summary>
        public const string TRANSFORMEVENT_TABLE = "TRANSFORMEVENT";

        private readonly Func<string, int, DateTime, int, int> _deleteBatch;
        private readonly Action<int, int, int, DateTime> _reportPruned;
        private readonly Action<int, Exception> _reportError;
        /// <summary>
        /// 0 means idle and 1 means a sweep is running. Only CompareExchange and the finally reset
        /// touch it.
        /// </summary>
        private int _pruneRunning;

        /// <param name="deleteBatch">The bounded delete primitive - (table, tenantId, cutoff, batchSize) returns rows removed.</param>
        /// <param name="reportPruned">Per-tenant success callback - (tenantId, executionsPruned, eventsPruned, cutoff).</param>
        /// <param name="reportError">Per-tenant error callback - a throw is caught, reported, and the loop moves on.</param>
        public SchedulerAuditPrune(Func<string, int, DateTime, int, int> deleteBatch,
            Action<int, int, int, DateTime> reportPruned,
            Action<int, Exception> reportError)
        {
            _deleteBatch = deleteBatch;
            _reportPruned = reportPruned;
            _reportError = reportError;
        }

        /// <summary>
        ///   Run one sweep over the tenant set.
        /// </summary>
        /// <param name="retainedDaysByTenant">TenantId -> retention days. A non-positive value skips the tenant entirely.</param>
        /// <param name="now">Sweep 'now' - cutoff = now.Date.AddDays(-days).</param>
        /// <remarks>
        ///   <b>Reentrancy:</b> non-blocking - a sweep starting while
        ///   <see cref="Run"/> is already executing returns immediately.
        ///   <b>Batching:</b> each table drains to completion via repeated primitive
        ///   calls - AUDITLOG first, then TRANSFORMEVENT - looping while a
        ///   call returns a full batch.
        /// </remarks>
        public void Run(IReadOnlyDictionary<int, int> retainedDaysByTenant, DateTime now)
        {
            // This atomically claims the flag. An overlapping sweep returns at once and is not
            // queued, so its tenant set waits for a later call.
            if (Interlocked.CompareExchange(ref _pruneRunning, 1, 0) != 0)
                return;

            try
            {
                // The caller's dictionary is enumerated live, so it must not be modified while Run
                // is executing.
                foreach (KeyValuePair<int, int> tenantDays in retainedDaysByTenant)
                {
                    // A non-positive day count means never prune this tenant.
                    if (tenantDays.Value <= 0)
                        continue;

                    // The cutoff is midnight of now's date minus the days. With 30 days, it is
                    // 00:00 thirty days before today whether now is 00:05 or 23:55.
                    DateTime cutoff = now.Date.AddDays(-tenantDays.Value);

                    try
                    {
                        int executionsPruned = DeleteAll(AUDITLOG_TABLE, tenantDays.Key, cutoff);
                        // AUDITLOG drains completely before TRANSFORMEVENT starts. If AUDITLOG
                        // throws, TRANSFORMEVENT is untouched for that tenant, and batches already
                        // deleted stay deleted.
                        int eventsPruned = DeleteAll(TRANSFORMEVENT_TABLE, tenantDays.Key, cutoff);

                        // Nothing removed is reported as silence.
                        if (executionsPruned > 0 || eventsPruned > 0)
                            _reportPruned.Invoke(tenantDays.Key, executionsPruned, eventsPruned, cutoff);
                    }
                    catch (Exception ex)
                    {
                        // Only the failing tenant is skipped: the remaining tenants still prune.
                        _reportError.Invoke(tenantDays.Key, ex);
                    }
                }
            }
            finally
            {
                // Reset in finally, so the flag is released even when an exception leaves Run.
                _pruneRunning = 0;
            }
        }

        // Keep batching while full batches come back.
        private int DeleteAll(string table, int tenantId, DateTime cutoff)
        {
            int total = 0;
            int removed;
            do
            {
                // A short batch ends the loop. For 25,000 rows the calls return 10,000, 10,000 and
                // 5,000. Exactly 20,000 needs a third call that returns 0.
                removed = _deleteBatch.Invoke(table, tenantId, cutoff, DELETE_BATCH_SIZE);
                total += removed;
            } while (removed >= DELETE_BATCH_SIZE);
            return total;
        }
    }
}
