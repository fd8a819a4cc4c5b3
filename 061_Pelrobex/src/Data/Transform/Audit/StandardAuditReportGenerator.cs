/*
 * For each report group of the job, collects the ids of every transform, at any depth below the
 * top-level ones, whose audit definition names that group. It then formats only the rows for those
 * transforms, plus rows whose transform id is empty. A group with no matching transform gets no
 * report.
 */
using Pelrobex.Data.Transform.Audit;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Audit
{
    class StandardAuditReportGenerator : IAuditReportGenerator
    {
        public void GenerateAuditReport(
            IEnumerable<AuditLog> auditEntries,
            JobDefinition.JobDefinition jobDef,
            IAuditReportFormatter formatter,
            IAuditReportPersister persister)
        {
            foreach (ReportGroup rptGrp in jobDef.ReportGroups)
            {
                List<string> transformIds = GetTransformIdsForReportGroup(rptGrp, jobDef.TransformsByParent(string.Empty));
                if (transformIds.Count <= 0) { continue; }

                formatter.GenerateReport(FilterEntries(auditEntries, transformIds), rptGrp, persister);
            }
        }

        private List<string> GetTransformIdsForReportGroup(ReportGroup rptGrp, List<TransformDefinition> tfmDefs)
        {
            List<string> rtnLst = new List<string>();
            foreach (TransformDefinition tfmDef in tfmDefs)
            {
                // Example: group G, with top-level A in G whose child B is in H, and top-level C
                // in G, yields [A, C]; children are searched even when their parent is not in the
                // group.
                if (tfmDef.AuditDefinition.ReportGroup == rptGrp.ReportGroupId) {rtnLst.Add(tfmDef.TransformId);}
                rtnLst.AddRange(GetTransformIdsForReportGroup(rptGrp, tfmDef.ChildrenTransforms));
            }

            return rtnLst;
        }

        private IEnumerable<AuditLog> FilterEntries(IEnumerable<AuditLog> auditEntries, List<string> tfmIds)
        {
            // Adding the empty id keeps rows without a transform id in every group's report; this
            // also changes the list that was passed in.
            tfmIds.Add(string.Empty);

            return auditEntries.Where(x => tfmIds.Contains(x.TransformId));
        }
    }
}
