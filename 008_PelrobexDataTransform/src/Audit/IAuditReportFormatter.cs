/*
 * Contract for turning audit entries into a report for one report group and passing it to the
 * given persister.
 */
namespace Pelrobex.Data.Transform.Audit;

using System.Collections.Generic;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.JobDefinition;

internal interface IAuditReportFormatter
{
    void GenerateReport(IEnumerable<AuditLog> entries, ReportGroup reportGroup, IAuditReportPersister persister);
}
