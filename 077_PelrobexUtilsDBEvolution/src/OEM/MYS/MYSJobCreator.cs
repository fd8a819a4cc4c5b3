/*
 * Creates three MYS import jobs for a supported system type. The system code fills the PO, CUS and
 * INV name templates. Each resulting embedded XML resource is turned into a job definition and
 * stored. The resource names without their extensions are returned in the same order. Only Sage
 * 200, with code 50, is accepted; other types throw UtilException before any resource is read.
 */
using System;
using System.Collections.Generic;

using Pelrobex.Resources;
using Pelrobex.Utils.DBEvolution.Samples;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DBEvolution.OEM;

namespace Pelrobex.Utils.DBEvolution.OEM.MYS
{
    using JobDefinition = Pelrobex.JobDefinition.JobDefinition;

    class MYSJobCreator : OEMJobCreator
    {
        private static readonly string PO_IMP = "MYS-PO-IMP-{0}.xml";
        private static readonly string CUS_IMP = "MYS-CUS-IMP-{0}.xml";
        private static readonly string INV_IMP = "MYS-INV-IMP-{0}.xml";

        public MYSJobCreator(JobDefinitionLoader jobDefinitionLoader) : base(jobDefinitionLoader)
        {
        }

        public override List<string> CreateJobs(eSystemTypeEnum systemType)
        {
            List<string> resourceNames = new List<string>();
            string systemCode;

            if (systemType == eSystemTypeEnum.eSage200)
                systemCode = "50";
            else
                throw new UtilException("Invalid OEM system type, system not yet supported.");

            resourceNames.Add(string.Format(PO_IMP, systemCode));
            resourceNames.Add(string.Format(CUS_IMP, systemCode));
            resourceNames.Add(string.Format(INV_IMP, systemCode));

            List<string>retVal = new List<string>();

            // Resources are handled one at a time, so if one fails to load, the earlier ones have
            // already been passed to SaveDefinition and no list is returned.
            foreach (string res in resourceNames)
            {
                CreateJobFromResource(res);
                retVal.Add(res.Split('.')[0]);
            }

            return retVal;
        }

        public void CreateJobFromResource(string resource)
        {
            JobDefinition jobDef = GetJobDefinitionResource(resource);
            SaveDefinition(jobDef);
        }
    }
}
