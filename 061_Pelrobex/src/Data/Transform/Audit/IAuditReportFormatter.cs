/*
 * Formats audit entries for one report group, with a persister supplied to store the result.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Entities;


namespace Pelrobex.Data.Transform.Audit
{
  interface IAuditReportFormatter
  {
    void GenerateReport(IEnumerable<AuditLog> entries, ReportGroup reportGroup, IAuditReportPersister persister);
  }
}
