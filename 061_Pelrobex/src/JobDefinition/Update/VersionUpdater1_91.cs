using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Upgrades the definition to 1.91. TransformLibrary transforms get the internal-CSS option,
    /// and transform types from Source up to 90 get dynamic connection set to false.
    /// </summary>
    internal class VersionUpdater1_91 : IVersionUpdate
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
                if (transformDef.TransformType == TransformTypes.eTaskEmail)
                {
                    transformDef.Options.SetProperty(GlobalResources.TASK_EML_USE_INTERAL_CSS_OPT, bool.TrueString, false);
                }

                // The range check depends on the numeric order of TransformTypes. Any new type
                // numbered between Source and 90 will also receive this option.
                if (transformDef.TransformType >= TransformTypes.eSageAccpac && (int)transformDef.TransformType <= 90)
                {
                    transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_DYN_SYS_CONNECT_OPT, bool.FalseString, false);
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_91_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="TransformLibrary">
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="TransformLibrary">
        //      <Option name=" UseInternalCss" value="true"/>
        // -------------------------------------

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Source"> (or 'Target' (actually Si2000 CRM and Sage CRM))
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Source"> 
        //      <Option name=" DynamicSystemConnection" value="false"/>
        //   <Transform type="Target"> 
        //      <Option name=" DynamicSystemConnection" value="false"/>
        // -------------------------------------
    }
}
