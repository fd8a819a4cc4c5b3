/*
 * Contract for deciding, from a job definition, which report groups receive which audit entries.
 */
namespace Pelrobex.Data.Transform.Audit;

using System.Collections.Generic;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.JobDefinition;

internal interface IAuditReportGenerator
{
    void GenerateAuditReport(IEnumerable<AuditLog> auditEntries, JobDefinition jobDef,
        IAuditReportFormatter formatter, IAuditReportPersister persister);
}
