/*
 * Upgrades a job definition to 6.10 by adding filesystem=default to the options of each transform
 * that uses a file IO controller or is a script, execute or file-system task. It then stamps the
 * definition with the new version. Initialise must run before Process, which reads the definition
 * it stored.
 */
using System.Collections.Generic;

using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater6_10 : IVersionUpdate
    {
        // Adds an explicit "filesystem=default" to local file-system transforms so OPTIONS are
        // self-describing.
        public const string VERSION = "6.10";

        private JobDefinition _jobDef;

        public string Version { get; } = VERSION;
        public List<string> Messages { get; } = new List<string>();
        public bool ShouldBackup { get; }

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            // stamp every transform that goes through the local file system
            foreach (TransformDefinition transDef in _jobDef)
            {
                // A transform with a file controller gets the property on its controller options.
                // Only a transform without one gets it on its own options, and only if it is one
                // of the three task types.
                if (transDef.HasIOController && transDef.IOController.Type == IOControllerType.eFileController)
                {
                    transDef.IOController.Options.SetProperty("filesystem", "default", false);
                }
                else if (transDef.TransformType == TransformTypes.eTaskScript
                      || transDef.TransformType == TransformTypes.eTaskExecute
                      || transDef.TransformType == TransformTypes.eTaskFileSystem)
                {
                    transDef.Options.SetProperty("filesystem", "default", false);
                }
            }
            _jobDef.Version = Version;
        }
    }
}
