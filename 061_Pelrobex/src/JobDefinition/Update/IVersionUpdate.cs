/*
 * Internal per-version update step: it receives a job definition through Initialise, runs through
 * Process, and exposes messages, a version and a backup flag.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Update
{
    internal interface IVersionUpdate
    {
        void Initialise(JobDefinition jobDefinition);
        void Process();
        List<string> Messages { get; }
        string Version { get;}
        bool ShouldBackup { get;}
    }
}
