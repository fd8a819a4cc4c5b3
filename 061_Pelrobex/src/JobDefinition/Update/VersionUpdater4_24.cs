/*
 * Upgrades a job definition to version 4.24 by shortening the stored assembly name on custom
 * reader and custom connector transforms. For each match, the assembly name option is read and
 * passed to ConnectorAssemblyName with its flag set to true. The ShortenedAssemblyName it returns
 * is written back to the same option. The version is set last.
 */
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.24 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_24 : IVersionUpdate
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
                // Custom readers qualify only as read transforms with the custom reader subtype,
                // while custom connectors qualify by transform type alone.
                if ((transformDef.TransformType == TransformTypes.eRead &&
                     transformDef.TransformSubType == (int)eInputReaderType.eCustomReader) ||
                    transformDef.TransformType == TransformTypes.eCustomConnector)
                {
                    string assemblyName =
                        new ConnectorAssemblyName(transformDef.Options.GetProperty<string>
                            (GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT), true).ShortenedAssemblyName;
                    transformDef.Options.SetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT, assemblyName, false);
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
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_24_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}
