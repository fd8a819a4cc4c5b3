/*
 * Sends all audit entries, unfiltered, as one report to the job's exception report group, and does
 * nothing when the job names no such group.
 */
namespace Pelrobex.Data.Transform.Audit;

using System.Collections.Generic;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.JobDefinition;

internal class ExceptionAuditReportGenerator : IAuditReportGenerator
{
    public void GenerateAuditReport(IEnumerable<AuditLog> auditEntries, JobDefinition jobDef, IAuditReportFormatter formatter,
        IAuditReportPersister persister)
    {
        if (string.IsNullOrEmpty(jobDef.ExceptionReportGroup))
        {
            return;
        }

        var reportGroup = jobDef.ReportGroups.ReportGroupById(jobDef.ExceptionReportGroup);

        formatter.GenerateReport(auditEntries, reportGroup, persister);
    }
}
