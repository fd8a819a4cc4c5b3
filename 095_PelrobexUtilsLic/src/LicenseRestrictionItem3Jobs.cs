/*
 * Enforces the three-job licence tier: at most three jobs, one entry-point transform per job, and
 * four transforms of any single connector type per job. LicenseRestrictor picks it only for keys
 * with Basic3Jobs and neither smaller tier. CheckJob returns the constructor's flag id when a job
 * passes and throws LicenseRestrictionException when it does not. CheckJobs limits the total job
 * count. Extension is refused, so CheckAndExtend is a no-op and ExtendCode returns an empty
 * string.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.Utils.Lic
{
    class LicenseRestrictionItem3Jobs : ILicenseRestrictionItem
    {
        const int MAX_ENTRY_POINTS = 1;
        const int MAX_JOBS = 3;
        const int MAX_CONNECTORS_PER_JOB = 4;
        readonly int _restrictorId;
        /// <summary>
        /// Reset by each CheckJob call before counting, holding one entry per connector key.
        /// </summary>
        Dictionary<string, int> _connectors = new Dictionary<string, int>();

        public LicenseRestrictionItem3Jobs(int restrictorFlagId)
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
            // Any job whose chain has more than one transform with an empty parent fails here.
            ExceptionExtensions.Check<LicenseRestrictionException>(MAX_ENTRY_POINTS >= parentCollection.Count, LicRsrc.LICENSE_RESTRICTION_MAX_ENTRY_POINTS, parentCollection.Count, MAX_ENTRY_POINTS);

            _connectors.Clear();
            //Count number of connectors of each type. Each connector can be used a maximum of 4 times
            foreach (TransformDefinition transformDef in jobDefinition)
            {
                int transformType = (int)transformDef.TransformType;
                // Only types numbered 50 to 99 are tallied as connectors.
                if (transformType >= 50 && transformType < 100)
                {
                    // Custom connectors are separated by assembly name. For example, two custom
                    // connectors from different assemblies count 1 each, while five of one
                    // built-in type count 5 and fail.
                    string typeKey = transformType.ToString() + (transformDef.TransformType == TransformTypes.eCustomConnector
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
            // Four or more loaded jobs exceed the limit of three and throw.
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
