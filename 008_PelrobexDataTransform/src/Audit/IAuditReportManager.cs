/*
 * Entry point that produces an audit report, given the run's error count.
 */
namespace Pelrobex.Data.Transform.Audit;

public interface IAuditReportManager
{
    void GeneratorAuditReport(int errorCount);
}
