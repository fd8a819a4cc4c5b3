using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using System.Threading;
using Pelrobex.Data.Transform.Interfaces;
using Pelrobex.Data.Transform.DefaultFeatures.Audit;

namespace Pelrobex.Data.Transform.Audit
{
    using Pelrobex.Utils.Entities;
    using Pelrobex.Utils.OM;

    /// <summary>
    /// Builds the audit reports for one job run. A report failure is held back and rethrown only
    /// after both reports have been attempted.
    /// </summary>
    internal class AuditReportGenerator
    {
        /// <summary>
        /// Pause, in milliseconds, taken before the audit entries are queried.
        /// </summary>
        const int THREAD_WAIT_MS = 500;
        Exception _lastException;

        public void GeneratorAuditReport(Pelrobex.JobDefinition.JobDefinition jobDef, long instanceId, int errorCount)
        {
            // Sleep for a short while to allow the InstanceId messages to flush from the buffer
            Thread.Sleep(THREAD_WAIT_MS);

            // Entries are limited to this run's instance id and this job's id, ordered by Id. Both
            // reports receive the same sequence.
            IEnumerable<AuditLog> entries = QueryAuditEntries(jobDef, instanceId);

            // Create the standard report
            GenerateReport(entries, new StandardAuditReportGenerator(), jobDef);

            // Break down the error information if there were errors - note that warnings should not appear in the error report
            if (errorCount > 0)
            {
                // Skipped when errorCount is zero or negative, so a run with only warnings gets
                // the standard report alone.
                GenerateReport(entries, new ExceptionAuditReportGenerator(), jobDef);
            }

            // An error occurring in performing the above audit operations now needs to be instantiated after everything has completed (notifications have been fired) to ensure the standard
            // messaging regarding the success or failure of the operation is performed.
            if (_lastException != null)
            {
                // Only the most recent captured failure is rethrown. If both reports fail, the
                // first failure is overwritten.
                throw _lastException;
            }
        }

        void GenerateReport(IEnumerable<AuditLog> entries, IAuditReportGenerator generator, Pelrobex.JobDefinition.JobDefinition jobDef)
        {
            try
            {
                generator.GenerateAuditReport(entries, jobDef, new HtmlAuditFormatter(), new EmailAuditPersister());
            }
            catch (Exception ex)
            {
                // Caught here so the second report still runs.
                _lastException = ex;
            }
        }

        IEnumerable<AuditLog> QueryAuditEntries(Pelrobex.JobDefinition.JobDefinition jobDef, long instanceId)
        {
            IEnumerable<AuditLog> qryEntries = HibernateQuery.Query<AuditLog>(SessionBuilderFactory.CurrentBuilder)
                .Where(x => x.InstanceId == instanceId && x.ProcessId == jobDef.JobId)
                .OrderBy(x => x.Id);

            return qryEntries;
        }
    }
}
