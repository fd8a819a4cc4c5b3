/*
 * Builds the audit reports for one job run from the stored audit log rows. GeneratorAuditReport
 * pauses, queries the rows for this instance and job, and always runs the standard report
 * generator; the exception report is added only when the caller passes a positive error count.
 * Each generator runs through GenerateReport, which catches its failure so the other report is
 * still attempted. The caught exception is rethrown once both have run.
 */
using System;
using System.Collections;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.JobDefinition;
using System.Threading;
using System.Collections.Generic;
using Pelrobex.Data.Repository;
using System.Linq;

namespace Pelrobex.Data.Transform.Audit
{
    public class AuditReportManager : IAuditReportManager
    {
        // how long to wait before querying the audit logs table in case data has been submitted
        // to the storage backend asynchronously
        private const int THREAD_WAIT_MS = 500;

        private readonly JobDefinition.JobDefinition _jobDef;
        private readonly long _instanceId;
        private readonly EmailAuditPersister _emailAuditPersister;
        private readonly HibernateRepository _hibernateRepository;
        /// <summary>
        /// Holds the generator failure caught most recently; a later failure replaces an earlier
        /// one.
        /// </summary>
        private Exception _lastException;

        public AuditReportManager(JobDefinition.JobDefinition jobDef, long instanceId, EmailAuditPersister emailAuditPersister, HibernateRepository hibernateRepository)
        {
            _jobDef = jobDef;
            _instanceId = instanceId;
            _emailAuditPersister = emailAuditPersister;
            _hibernateRepository = hibernateRepository;
        }

        public void GeneratorAuditReport(int errorCount)
        {
            // wait if necessary for any asynchronous audit logs persistence
            Thread.Sleep(THREAD_WAIT_MS);
            IEnumerable<AuditLog> auditEntries = QueryAuditEntries();
            GenerateReport(auditEntries, new StandardAuditReportGenerator());

            // Example: errorCount 0 gives only the standard report; errorCount 2 gives the
            // standard report and then the exception report, both built from the same entries.
            if (errorCount > 0)
            {
                GenerateReport(auditEntries, new ExceptionAuditReportGenerator());
            }

            if (_lastException != null)
            {
                throw _lastException;
            }
        }

        private void GenerateReport(IEnumerable<AuditLog> entries, IAuditReportGenerator generator)
        {
            try
            {
                // Each report gets a fresh HTML formatter, while both share the one email
                // persister passed to the constructor.
                generator.GenerateAuditReport(entries, _jobDef, new HtmlAuditFormatter(), _emailAuditPersister);
            }
            catch (Exception e)
            {
                _lastException = e;
            }
        }

        private IEnumerable<AuditLog> QueryAuditEntries()
        {
            // Rows must match both this instance id and this job's id, and are ordered by Id so
            // reports list entries in that order.
            return _hibernateRepository.Query<AuditLog>()
                .Where(x => x.InstanceId == _instanceId && x.ProcessId == _jobDef.JobId)
                .OrderBy(x => x.Id);
        }
    }
}
