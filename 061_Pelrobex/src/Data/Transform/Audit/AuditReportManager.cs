/*
 * Builds the end-of-run audit reports for one job instance. After a fixed half-second pause it
 * loads the audit rows for this instance and job, ordered by id. It hands the same rows to the
 * standard generator and, when the run had errors, to the exception generator. Both use the HTML
 * formatter and the email persister supplied at construction. A failure in one generator is caught
 * so that the other still runs, and a caught failure is rethrown only after both have had their
 * turn.
 */
using Pelrobex.Data.Transform.Audit;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Mail;
using Pelrobex.Utils.OM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Audit
{
    public class AuditReportManager : IAuditReportManager
    {
        #region Private Data Members

        /// <summary>
        /// Holds the most recent generator failure; if both generators throw, only the second one
        /// is rethrown.
        /// </summary>
        private Exception _lastException = null;
        private const int THREAD_WAIT_MS = 500;

        private readonly JobDefinition.JobDefinition _jobDef;
        private readonly Int64 _instanceId;
        private readonly EmailAuditPersister _emailAuditPersister;
        
        #endregion

        #region Public API

        public AuditReportManager(JobDefinition.JobDefinition jobDef, Int64 instanceId, EmailAuditPersister emailAuditPersister)
        {
            _jobDef = jobDef;
            _instanceId = instanceId;
            _emailAuditPersister = emailAuditPersister;
        }

        public void GeneratorAuditReport(Int32 errorCount)
        {
            // We need to let the worker threads complete.
            System.Threading.Thread.Sleep(THREAD_WAIT_MS);

            IEnumerable<AuditLog> entries = QueryAuditEntries();

            GenerateReport(entries, new StandardAuditReportGenerator());

            // If we have errors, the exception report needs to be generated.
            if (errorCount > 0)
            {
                GenerateReport(entries, new ExceptionAuditReportGenerator());
            }

            if (_lastException != null) { throw _lastException; }
        }

        #endregion

        #region Private API

        private void GenerateReport(IEnumerable<AuditLog> entries, IAuditReportGenerator generator)
        {
            try
            {
                generator.GenerateAuditReport(entries, _jobDef, new HtmlAuditFormatter(), _emailAuditPersister);
            }
            catch (Exception ex)
            {
                _lastException = ex;
            }
        }

        private IEnumerable<AuditLog> QueryAuditEntries()
        {
            // Filtering on both the instance id and the job id keeps rows from other runs, and
            // from other jobs sharing the log, out of these reports.
            return HibernateQuery.Query<AuditLog>(SessionBuilderFactory.CurrentBuilder)
                .Where(x => x.InstanceId == _instanceId && x.ProcessId == _jobDef.JobId)
                .OrderBy(x => x.Id);
        }

        #endregion
    }
}
