/*
 * Moves the e-mail group and subject options out of each transform's audit section into shared
 * report group nodes under the job. Process first inserts an empty report groups node and then
 * walks the transform tree from the top-level transforms down, so every transform is visited.
 * Transforms that name the same group are merged, and a message is recorded when their values
 * conflict.
 */
using System.Collections.Generic;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_1 : IVersionUpdate
    {
        // Data given by caller
        private JobDefinition _jobDef;

        // Non-data given by caller
        private readonly List<string> _messages = new List<string>();

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            // The constructor's third argument is false. The new node is only attached to the
            // document by the InsertNode call that follows.
            ReportGroups xmlReportGroups = new ReportGroups(_jobDef.XmlHelper, _jobDef, false);

            // The report group node is put before the Log node
            XmlHelper.InsertNode(xmlReportGroups.XmlNode, _jobDef.GetXmlNode().SelectSingleNode(Resources.GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));

            // An empty parent id selects the top-level transforms. Recursion then reaches every
            // descendant.
            UpdateReportGroups(string.Empty);

            // The version is stamped only after the whole tree has been moved.
            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        /// <summary>
        /// Used by the caller for the backup name and the heading message, and written into the
        /// definition at the end of Process.
        /// </summary>
        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_1_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Log>
        //    ... Some properties
        //     <Option name="EmailGroup" >..</Option>
        //     <Option text="EmailSubject" ></Option>
        //     ... Some other Options
        //   </Log>
        //   ... Stuff
        //   <Transform>
        //    <Log/>  <Optional>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Log>
        //    ... Some properties
        //   </Log>
        //   <ReportGroups>
        //     <ReportGroup>
        //       <EmailGroup>email group</EmailGroup>
        //       <EmailSubject>email subject</EmailSubject>
        //     </ReportGroup>
        //   </ReportGroups>
        //   ... Stuff
        //   <Transform>
        //    <Log/> <Optional> 
        // -------------------------------------

        private void UpdateReportGroups(string parentTfmId)
        {
            // Transforms MUST ALWAYS be indexed by ParentTransformId
            foreach (TransformDefinition transform in _jobDef.TransformsByParent(parentTfmId))
            {
                // The group id comes from the transform's audit definition, and several transforms
                // may name the same one.
                string reportGroupString = transform.AuditDefinition.ReportGroup;

                // The helper works directly on the audit XML node, so DeleteProperty below removes
                // the option from the transform itself.
                PropertyHelper transformAuditOptionHelper = new PropertyHelper(transform.AuditDefinition.GetXmlNode());
                string emailGroup   = transformAuditOptionHelper.GetProperty(Resources.GlobalResources.XML_ATTR_LOG_EMAIL_GROUP_OPT);
                string emailSubject = transformAuditOptionHelper.GetProperty(Resources.GlobalResources.XML_ATTR_LOG_EMAIL_SUBJECT_OPT);

                // The group is created only the first time its id is seen. Later transforms with
                // the same id reuse it.
                ReportGroup reportGroup = _jobDef.ReportGroups.ReportGroupById(reportGroupString);
                if (reportGroup == null)
                {
                    reportGroup = _jobDef.ReportGroups.CreateReportGroup(reportGroupString);
                }

                if (!string.IsNullOrEmpty(emailGroup))
                {
                    // Warns only when a different non-empty value is already set. Either way the
                    // value from the later-visited transform wins: for example, with A set to "x"
                    // and then B set to "y" in one group, the group ends with "y" and one message
                    // is added.
                    if (!string.IsNullOrEmpty(reportGroup.EmailGroup) && reportGroup.EmailGroup != emailGroup)
                    {
                        _messages.Add(string.Format(JobDefinitionRsrc.VER_UPT_1_1_DIFFER_EMAILGROUPS, reportGroupString));
                    }

                    reportGroup.EmailGroup = emailGroup;
                    // The option is removed only when it had a value. An empty option stays on the
                    // audit node.
                    transformAuditOptionHelper.DeleteProperty(Resources.GlobalResources.XML_ATTR_LOG_EMAIL_GROUP_OPT);
                }

                if (!string.IsNullOrEmpty(emailSubject))
                {
                    // A subject equal to the default subject is treated as unset, so replacing it
                    // raises no warning.
                    if (!string.IsNullOrEmpty(reportGroup.EmailSubject) && reportGroup.EmailSubject != Resources.GlobalResources.AUD_LOG_TRANSFORM_RESULTS_DEFAULT_SUBJECT && reportGroup.EmailSubject != emailSubject)
                    {
                        _messages.Add(string.Format(JobDefinitionRsrc.VER_UPT_1_1_DIFFER_EMAILSUBJECTS, reportGroupString));
                    }

                    reportGroup.EmailSubject = emailSubject;
                    transformAuditOptionHelper.DeleteProperty(Resources.GlobalResources.XML_ATTR_LOG_EMAIL_SUBJECT_OPT);
                }

                // Recursion happens after this transform's own options are moved, so the tree is
                // handled depth-first, with parents before children.
                UpdateReportGroups(transform.TransformId);
            }
        }
    }
}
