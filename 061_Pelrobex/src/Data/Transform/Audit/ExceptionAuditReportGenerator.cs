/*
 * Sends the full, unfiltered set of audit rows to the job's exception report group, and does
 * nothing when the job names no such group, that is, when the name is null or empty.
 */
using Pelrobex.Data.Transform.Audit;
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Audit
{
    class ExceptionAuditReportGenerator : IAuditReportGenerator
    {
        public void GenerateAuditReport(IEnumerable<AuditLog> auditEntries, JobDefinition.JobDefinition jobDef, IAuditReportFormatter formatter, IAuditReportPersister persister)
        {
            if (string.IsNullOrEmpty(jobDef.ExceptionReportGroup)) {return;}

            ReportGroup rptGrp = jobDef.ReportGroups.ReportGroupById(jobDef.ExceptionReportGroup);
            formatter.GenerateReport(auditEntries, rptGrp, persister);
        }
    }
}
