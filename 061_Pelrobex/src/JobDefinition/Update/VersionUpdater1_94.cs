/*
 * Adds an omit-header option set to false to every transform whose sub-type is 4, then stamps
 * version 1.94.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_94 : IVersionUpdate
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
            foreach (TransformDefinition transformDef in _jobDef)
            {
                // Only the sub-type is tested, so any transform with sub-type 4 gets the option,
                // whatever its transform type.
                if (transformDef.TransformSubType == 4)
                {
                    transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_OMIT_HEADER, bool.FalseString, false);
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_94_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Output">
        //      <Option name="WriterType" value="Xml"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Output">
        //      <Option name="WriterType" value="Xml"/>
        //      <Option name="XmlWriteOmitHeader" value="false"/>
        // -------------------------------------
    }
}
