/*
 * Copies job-level settings between a JobDefinition and the flat JobDefinitionModel in both
 * directions. The first Build reads values out. The second writes model values back into an
 * existing definition, storing three options as strings in JobProperties and reconciling report
 * groups by hash code, then by id. Groups left in the definition with no counterpart in the model
 * are deleted at the end.
 */
using System.Linq;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Security;

namespace Pelrobex.JobDefinition
{
    public class JobDefinitionModelMapper
    {
        /// <summary>
        /// IntegrationId is filled from JobId, but the reverse Build never writes it back, so the
        /// id cannot be changed through the model.
        /// </summary>
        public static JobDefinitionModel Build(JobDefinition jobDefinition)
        {
            return new JobDefinitionModel()
            {
                IntegrationId = jobDefinition.JobId,
                Description = jobDefinition.JobName,
                Comment = jobDefinition.Comment,
                MaxInstances = jobDefinition.ConcurrentInstances,
                AlertGroup = jobDefinition.ExceptionReportGroup,
                DefaultTransformErrorAction = jobDefinition.ErrorAction,
                TransformFailure = jobDefinition.TransformFailAction,
                ContinueNoData = jobDefinition.JobProperties.GetProperty<bool>(Resources.GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT),
                SendAuditReport = jobDefinition.JobProperties.GetProperty<Resources.eJobSendAuditReport>(Resources.GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT),
                WriteDebugData = jobDefinition.JobProperties.GetProperty<bool>(Resources.GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT),
                ReportGroups = jobDefinition.ReportGroups.Select(rg => new ReportGroupModel()
                {
                    HashCode = rg.HashCode,
                    ReportGroupId = rg.ReportGroupId,
                    EmailSubject = rg.EmailSubject,
                    EmailGroup = rg.EmailGroup
                }).ToList()
            };

        }
        public static JobDefinition Build(JobDefinitionModel model, JobDefinition jobDefinition)
        {
            jobDefinition.JobName = model.Description;
            jobDefinition.Comment = model.Comment;
            jobDefinition.ConcurrentInstances = model.MaxInstances;
            // Booleans are stored as "True" or "False" and the audit enum as its integer text,
            // e.g. "2", which GetProperty<T> reads back in the first Build.
            jobDefinition.JobProperties.SetProperty(Resources.GlobalResources.XML_ATTR_TFM_COORD_CONTINUE_NO_DATE_OPT, model.ContinueNoData.ToString(),false);
            jobDefinition.JobProperties.SetProperty(Resources.GlobalResources.XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT, ((int)model.SendAuditReport).ToString(), false);
            jobDefinition.JobProperties.SetProperty(Resources.GlobalResources.XML_ATTR_TFM_COORD_WRITE_DEBUG_OPT, model.WriteDebugData.ToString(), false);
            jobDefinition.ErrorAction = model.DefaultTransformErrorAction;
            jobDefinition.TransformFailAction = model.TransformFailure;

            var groupList = jobDefinition.ReportGroups.Select(rg => rg.HashCode).ToList();
            var newHashes = model.ReportGroups.Select(rg => rg.HashCode).ToList();
            // toDelete starts as every existing hash that the model does not mention. Entries are
            // removed from it as groups are matched by id in the loop.
            var toDelete = groupList.Where(i => !newHashes.Contains(i)).ToList();

            foreach (var rgModel in model.ReportGroups)
            {
                //naive - lets look for matching hashCode
                var rg = jobDefinition.ReportGroups[rgModel.HashCode];
                // With no hash match, the group is looked up by id. For example, an existing group
                // "A" with hash 10 against a model group "A" with hash 11 is found here, and hash
                // 10 is taken off the delete list.
                if (rg == null)
                {
                    //naive - we found the report group id - EmailTxt has been changed
                    rg = jobDefinition.ReportGroups.FirstOrDefault(group => group.ReportGroupId == rgModel.ReportGroupId);
                    if (rg != null)
                    {
                        toDelete.Remove(rg.HashCode);
                    }
                }
                if (rg == null)
                {
                    // Matched by neither hash nor id, so a new group is created and then filled
                    // from the model.
                    rg = jobDefinition.ReportGroups.CreateReportGroup(rgModel.ReportGroupId);
                }
                else 
                {
                    // Found by hash but under a different id, so the group is renamed to the
                    // model's id.
                    if (rg.ReportGroupId != rgModel.ReportGroupId)
                    {
                        jobDefinition.ReportGroups.RenameGroup(rgModel.HashCode, rgModel.ReportGroupId);
                    }
                }
                rg.EmailSubject = rgModel.EmailSubject;
                rg.EmailGroup = rgModel.EmailGroup;
            }
            //left over
            for (int i = 0; i < toDelete.Count; i++)
            {
                // Deletion happens after the loop, so the id lookups above still see every
                // original group.
                jobDefinition.ReportGroups.DeleteGroup(toDelete[i]);
            }
            // The alert group is assigned after the deletions.
            jobDefinition.ExceptionReportGroup = model.AlertGroup;
            return jobDefinition;
        }

    }
}
