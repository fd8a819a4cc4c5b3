/*
 * Upgrades a job definition to version 5.00 by setting its version only. Nothing else changes,
 * Messages stays empty and ShouldBackup keeps its default of false.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 5.00 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater5_00 : IVersionUpdate
    {
        /// <summary>
        /// A public constant, so the version string can be read without creating an updater.
        /// </summary>
        public const string VERSION = "5.00";
        public List<string> Messages { get; } = new List<string>();

        public string Version { get; } = VERSION;

        public bool ShouldBackup { get; }
        
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            _jobDef.Version = this.Version;
        }
    }
}
