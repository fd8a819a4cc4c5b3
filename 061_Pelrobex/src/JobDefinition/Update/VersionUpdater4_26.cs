/*
 * Upgrades a job definition to version 4.26 by setting autocreatefolder to false in the IO
 * controller options of each write transform that uses the file controller, then setting the
 * version.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.26 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_26 : IVersionUpdate
    {
        private readonly List<string> _messages = new List<string>();
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if (transformDef.TransformType == TransformTypes.eWrite &&
                    transformDef.IOController.Type == IOControllerType.eFileController)
                {
                    // The option is written to the controller's own options, not to the
                    // transform-level options that the other updaters change.
                    transformDef.IOController.Options.SetProperty("autocreatefolder", bool.FalseString, false);
                }
            }
            _jobDef.Version = this.Version;
        }

        public List<string> Messages
        {
            get { return _messages; }
        }

        public string Version
        {
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_26_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}
