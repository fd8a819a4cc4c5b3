/*
 * Sends each report group a report of the audit entries that belong to the transforms assigned to
 * it. It searches the transform tree recursively and also includes entries with an empty transform
 * id. A group with no assigned transform gets no report.
 */
namespace Pelrobex.Data.Transform.Audit;

using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Repository.AuditLogs;
using Pelrobex.JobDefinition;

internal class StandardAuditReportGenerator : IAuditReportGenerator
{
    public void GenerateAuditReport(IEnumerable<AuditLog> auditEntries, JobDefinition jobDef,
        IAuditReportFormatter formatter, IAuditReportPersister persister)
    {
        foreach (var reportGroup in jobDef.ReportGroups)
        {
            // Get a list of transforms assigned to this report group
            var tfmIds = GetTransformIdsForReportGroup(reportGroup, jobDef.TransformsByParent(string.Empty));

            if (tfmIds.Count > 0)
            {
                formatter.GenerateReport(FilterEntries(auditEntries, tfmIds), reportGroup, persister);
            }
        }
    }

    /// <summary>
    /// Depth-first walk: a transform's children are searched whether or not the transform itself
    /// matches, so a child can belong to a group its parent does not.
    /// </summary>
    private List<string> GetTransformIdsForReportGroup(ReportGroup rptGrp, List<TransformDefinition> tfmDefs)
    {
        var tfms = new List<string>();

        foreach (TransformDefinition tfmDef in tfmDefs)
        {
            if (tfmDef.AuditDefinition.ReportGroup == rptGrp.ReportGroupId)
            {
                tfms.Add(tfmDef.TransformId);
            }

            tfms.AddRange(GetTransformIdsForReportGroup(rptGrp, tfmDef.ChildrenTransforms));
        }

        return tfms;
    }

    private IEnumerable<AuditLog> FilterEntries(IEnumerable<AuditLog> auditEntries, List<string> tfmIds)
    {
        // Add the string empty marker to allow through 
        // general log entries
        tfmIds.Add(string.Empty);
        // Adding the empty string changes the caller's list, but each group gets a fresh list.
        // Entries whose TransformId is null never match.
        return auditEntries.Where(x => tfmIds.Contains(x.TransformId));
    }
}
