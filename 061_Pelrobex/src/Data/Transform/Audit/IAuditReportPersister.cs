/*
 * Stores built report text for its report group.
 */
using System.Text;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform.Audit
{
  interface IAuditReportPersister
  {
    void PersistReport(StringBuilder report, ReportGroup reportGroup);  
  }
}
