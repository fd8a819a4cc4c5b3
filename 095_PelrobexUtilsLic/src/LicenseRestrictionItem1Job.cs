/*
 * Enforces the one-job licence tier: at most one job, one entry-point transform per job, and two
 * transforms of any single connector type per job. LicenseRestrictor uses it when the key carries
 * Basic1Job. It calls CheckJob for each job, which throws LicenseRestrictionException on a breach
 * and otherwise returns the constructor's flag id, and CheckJobs for the whole job set. Extension
 * is refused, so CheckAndExtend does nothing and ExtendCode yields an empty string.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Lic
{
    class LicenseRestrictionItem1Job : ILicenseRestrictionItem
    {
        const int MAX_ENTRY_POINTS = 1;
        const int MAX_JOBS = 1;
        const int MAX_CONNECTORS_PER_JOB = 2;
        /// <summary>
        /// Returned by CheckJob on success; LicenseRestrictor adds these values across items.
        /// </summary>
        readonly int _restrictorId;
        /// <summary>
        /// Shared by every call and cleared at the start of each CheckJob, so the counts always
        /// describe only the job being checked.
        /// </summary>
        Dictionary<string, int> _connectors = new Dictionary<string, int>();
                              
        public LicenseRestrictionItem1Job(int restrictorFlagId)
        {
            _restrictorId = restrictorFlagId;
        }

        public int MaxJobs()
        {
            return MAX_JOBS;
        }

        public int CheckJob(JobDefinition.JobDefinition jobDefinition)
        {
            //Check Start of chain only has one entry point
            var parentCollection = jobDefinition.TransformsByParent(string.Empty);
            // Transforms with an empty parent start the chain. Two or more of them make this check
            // fail with the count and the limit.
            ExceptionExtensions.Check<LicenseRestrictionException>(MAX_ENTRY_POINTS >= parentCollection.Count, LicRsrc.LICENSE_RESTRICTION_MAX_ENTRY_POINTS, parentCollection.Count, MAX_ENTRY_POINTS);

            _connectors.Clear();
            //Count number of connectors of each type. Each connector can be used a maximum of 2 times
            foreach (TransformDefinition transformDef in jobDefinition)
            {
                int transformType = (int)transformDef.TransformType;
                // Only transform types numbered 50 to 99 are counted as connectors.
                if (transformType >= 50 && transformType < 100)
                {
                    // A custom connector's key adds its assembly name, so custom connectors from
                    // different assemblies are counted separately. For example, three transforms
                    // of one built-in type give that key a count of 3, which exceeds the limit of
                    // 2.
                    string typeKey = transformType.ToString() +
                                     (transformDef.TransformType == TransformTypes.eCustomConnector
                                         ? "-"  + transformDef.Options.GetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT)
                                         : string.Empty);

                    if (_connectors.ContainsKey(typeKey))
                    {
                        _connectors[typeKey]++;
                    }
                    else
                    {
                        _connectors.Add(typeKey, 1);
                    }
                }
            }

            foreach (int count in _connectors.Values)
            {
                if (count > MAX_CONNECTORS_PER_JOB)
                {
                    throw new LicenseRestrictionException(string.Format(LicRsrc.LICENSE_RESTRICTION_MAX_CONNECT_CNT_EXCEEDED, count, MAX_CONNECTORS_PER_JOB));
                }
            }
            return _restrictorId;
        }

        public async Task CheckJobs(JobDefinitionLoader jobDefinitionLoader)
        {
            // Two or more loaded jobs exceed the limit of one and throw.
            int jobCount = await jobDefinitionLoader.JobCount();
            if (MAX_JOBS < jobCount)
            {
                throw new LicenseRestrictionException(string.Format(LicRsrc.LICENSE_RESTRICTION_MAX_JOB_CNT_EXCEEDED, jobCount, MAX_JOBS));
            }
        }

        public bool AllowExtend { get { return false; } }
        public async Task CheckAndExtend(JobDefinitionLoader jobDefinitionLoader)
        {
            await Task.CompletedTask;
        }

        public async Task<string> ExtendCode(JobDefinitionLoader jobDefinitionLoader)
        {
            return await Task.FromResult(string.Empty);
        }
    }
}
