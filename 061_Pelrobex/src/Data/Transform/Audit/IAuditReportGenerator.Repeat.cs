/*
 * Produces an audit report for a job definition from audit entries, using a supplied formatter and
 * persister.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Audit
{
  interface IAuditReportGenerator
  {
    void GenerateAuditReport(IEnumerable<AuditLog> auditEntries, JobDefinition.JobDefinition jobDef, IAuditReportFormatter formatter, IAuditReportPersister persister);
  }
}
