/*
 * Report manager whose GeneratorAuditReport does nothing, so no report is produced and nothing is
 * thrown.
 */
using System;

namespace Pelrobex.Data.Transform.Audit
{
    public class NullAuditReport : IAuditReportManager
    {
        public void GeneratorAuditReport(Int32 errorCount){}
    }
}
