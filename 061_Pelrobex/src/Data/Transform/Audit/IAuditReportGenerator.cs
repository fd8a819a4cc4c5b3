/*
 * Contract for a generator that chooses report groups for a job's audit rows and hands the rows to
 * a formatter together with the persister.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Entities;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform.Audit
{
    interface IAuditReportGenerator
    {
        void GenerateAuditReport(IEnumerable<AuditLog> auditEntries, JobDefinition.JobDefinition jobDef, IAuditReportFormatter formatter, IAuditReportPersister persister);
    }
}
