/*
 * Upgrades a job definition to version 4.23 by setting the ragged option to false on each CSV
 * reader transform, found by read type and CSV reader subtype, then recording the version.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.23 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_23 : IVersionUpdate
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
                if (transformDef.TransformType == TransformTypes.eRead &&
                    transformDef.TransformSubType == (int)eInputReaderType.eCSVReader)
                {
                    // The value is written as the text of bool.FalseString, so every matched
                    // reader ends up with the option set to "False".
                    transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_RAGGED, bool.FalseString, false);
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
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_23_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}
