/*
 * Builds the Concur payment batch job for a supported system type. The type picks a system code,
 * and the code fills the resource name template. The embedded XML of that name becomes a job
 * definition, which is passed to SaveDefinition. Only Sage 200 is accepted, and any other type
 * throws UtilException.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Resources;
using Pelrobex.Utils.DBEvolution.Samples;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DBEvolution.OEM;

namespace Pelrobex.Utils.DBEvolution.OEM.Concur
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class ConcurJobCreator : OEMJobCreator
    {
        private static readonly string BATCH_IMP = "CONC-PAYBATCH-{0}.xml";

        public ConcurJobCreator(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }

        public override List<string> CreateJobs(eSystemTypeEnum systemType)
        {
            List<string> retVal = new List<string>();
            List<string> resourceNames = new List<string>();
            string systemCode;

            switch (systemType)
            {
                case eSystemTypeEnum.eSage200:
                    systemCode = "50";
                    break;
                default:
                    throw new UtilException("Invalid OEM system type, system not yet supported.");
            }

            string batchName = string.Format(BATCH_IMP, systemCode);
            JobDefinition jobDef = GetJobDefinitionResource(batchName);
            SaveDefinition(jobDef);
            // Split keeps only the text before the first dot, so CONC-PAYBATCH-50.xml yields the
            // job identifier CONC-PAYBATCH-50.
            retVal.Add(batchName.Split('.')[0]);

            return retVal;
        }
    }
}
