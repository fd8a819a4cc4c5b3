/*
 * Audit report manager whose report call does nothing, for runs that need no audit output.
 */
namespace Pelrobex.Data.Transform.Audit;

using Pelrobex.Data.Transform;

public class NullAuditReport : IAuditReportManager
{
    #region IAuditReportManager Members

    public void GeneratorAuditReport(int errorCount)
    {
    }

    #endregion
}
