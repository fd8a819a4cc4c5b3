using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.21 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_21 : IVersionUpdate
    {
        private readonly List<string> _messages = new List<string>();
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// Builds the annotations node from this job definition. It is inserted under the node
        /// found at the root path "/" plus the grandest-parent name, before the version is set.
        /// </summary>
        public void Process()
        {
            //Does not need to go in a transaction as creates and inserts an annotation right after the task description
            XmlHelper.InsertNode(new Annotations(_jobDef).AnnotationOuter, _jobDef.XmlHelper.GetNode("/" + GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT));
            _jobDef.Version = this.Version;
        }

        public List<string> Messages
        {
            get { return _messages; }
        }

        public string Version
        {
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_21_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}
