/*
 * Upgrades a job definition to version 4.04 by adding an exceptiongroup job property with an empty
 * value, then setting the new version. Initialise must supply the definition first.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.04 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_04 : IVersionUpdate
    {
        private readonly List<string> _messages = new List<string>();
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            // The value written is an empty string, so the property is present after the upgrade
            // but holds no content.
            _jobDef.JobProperties.SetProperty("exceptiongroup", string.Empty, false);
            _jobDef.Version = this.Version;
        }

        public List<string> Messages
        {
            get { return _messages; }
        }

        public string Version
        {
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_04_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}
