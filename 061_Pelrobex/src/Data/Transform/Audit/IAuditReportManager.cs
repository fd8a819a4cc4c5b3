/*
 * Starts audit report generation, given the number of errors.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Audit
{
  public interface IAuditReportManager
  {
    void GeneratorAuditReport(int errorCount);
  }
}
