using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Log;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Provides a list of transform definitions for use in getting system field
    /// types.  This should never be used to Write to the transform - transform definitions
    /// in workflow should be used in read-only mode.
    /// </summary>
    public class TransformDefinitionFactory
    {
        private static readonly Dictionary<string, TransformDefinition> _workflowDefinitions
            = new Dictionary<string, TransformDefinition>();
        private static readonly object _syncroot = new object();

        /// <summary>
        /// Returns a transformdefinition for the instance given.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        public static TransformDefinition GetDefinitionForWorkflow(WorkflowInstance instance)
        {
            // The key is job id and transform hash, for example "J1" and "ab12" give "J1-ab12".
            return GetDefinitionForWorkflow(instance.JobId, instance.TransformHash);
        }

        public static TransformDefinition GetDefinitionForWorkflow(string jobId, string tfmHash)
        {
            string cacheKey = CreateCacheKey(jobId, tfmHash);
            lock (_syncroot)
            {
                // The lookup, load and read happen under the lock, so each key is loaded only once
                // even when calls run at the same time.
                if (!_workflowDefinitions.ContainsKey(cacheKey))
                {
                    WorkflowInstance instance = HibernateQuery.Query<WorkflowInstance>(
                        SessionBuilderFactory.CurrentBuilder)
                        .Where(t => t.JobId == jobId && t.TransformHash == tfmHash)
                        .First();
                    _workflowDefinitions[cacheKey] = AsyncHelpers.RunSync(() => WorkflowServices.Resolve<JobDefinitionLoader>().OpenJobDefinition(
                                                        instance.JobId))
                                                        .TransformDefinitionByHash(instance.TransformHash);
                }
                return _workflowDefinitions[cacheKey];
            }
        }

        public static string CreateCacheKey(string jobId, string tfmHash)
        {
            return jobId + "-" + tfmHash;
        }

        /// <summary>
        /// Invalidates the cache.  This should be called when any job definitions
        /// are changed.
        /// </summary>
        public static void InvalidateCache()
        {
            lock (_syncroot)
            { _workflowDefinitions.Clear(); }
        }
    }
}
