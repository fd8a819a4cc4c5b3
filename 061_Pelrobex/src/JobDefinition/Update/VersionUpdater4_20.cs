/*
 * Upgrades a job definition to version 4.20 by adding an empty httpheaders option to each read or
 * write transform whose IO controller is the HTTP controller, then setting the version.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.20 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_20 : IVersionUpdate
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
                // Other transform types are skipped even when they use an HTTP controller; the IO
                // controller is checked only for reads and writes.
                if (transformDef.TransformType == TransformTypes.eRead ||
                    transformDef.TransformType == TransformTypes.eWrite)
                {
                    if (transformDef.IOController.Type == IOControllerType.eHttpController)
                    {
                        // An empty value adds the option without content to each matching
                        // transform.
                        transformDef.Options.SetProperty("httpheaders", string.Empty, false);
                    }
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
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_20_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}
