/*
 * Delivers a finished report, built in a StringBuilder, for one report group.
 */
namespace Pelrobex.Data.Transform.Audit;

using System.Text;
using Pelrobex.JobDefinition;

internal interface IAuditReportPersister
{
    void PersistReport(StringBuilder report, ReportGroup reportGroup);
}
