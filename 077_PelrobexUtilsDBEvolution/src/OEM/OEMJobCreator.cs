/*
 * Base for OEM job creators. Subclasses implement CreateJobs to build the jobs for a system type
 * and return their identifiers. CreateSampleDefinition returns a completed task and creates
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Pelrobex.Resources;
using Pelrobex.Data.Model.Integration;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DBEvolution.Samples;

namespace Pelrobex.Utils.DBEvolution.OEM
{
    abstract class OEMJobCreator : SampleJobCreator
    {
        /// <summary>
        /// Returns the identifiers of the jobs created
        /// </summary>
        public abstract List<string> CreateJobs(eSystemTypeEnum systemType);

        public OEMJobCreator(JobDefinitionLoader jobDefinitionLoader) : base (jobDefinitionLoader)
        {

        }

        public override async Task CreateSampleDefinition()
        {
            await Task.CompletedTask;
        }

    }
}
