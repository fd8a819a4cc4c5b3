using Pelrobex.InternalServices.Client;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Pelrobex.InternalServices.DataService.Services.DataCache;
using Pelrobex.InternalServices.DataService.Utils;

namespace Pelrobex.InternalServices.DataService.Services
{
    /// <summary>
    /// Works out which transforms of one job must be rerun and queues that chain as cancellable
    /// background work.
    /// </summary>
    public class DataServiceManager
    {
        private readonly DataCache _dataCache;
        private readonly JobDefinition.JobDefinition _jobDefinition;
        private readonly IBackgroundTaskQueue _backgroundTaskQueue;
        private readonly ITransformCancellationRegistry _cancellationRegistry;

        public DataServiceManager(JobDefinition.JobDefinition jobDefinition, DataCache dataCache, ConfigurationServices configurationServices, IBackgroundTaskQueue backgroundTaskQueue, ITransformCancellationRegistry cancellationRegistry)
        {
            _dataCache = dataCache;
            _jobDefinition = jobDefinition;
            _backgroundTaskQueue = backgroundTaskQueue;
            _cancellationRegistry = cancellationRegistry;
        }
        /// <summary>
        /// DataService manager schedules the transform on a background thread since the process can take a while.
        /// </summary>
        /// <param name="transformHash"></param>
        /// <param name="clientAuthenticationHeader"></param>
        /// <param name="tenantProvider"></param>
        /// <returns></returns>
        public async Task ScheduleTransform(string transformHash, IClientAuthenticationHeaderProvider clientAuthenticationHeader, ITenantProvider tenantProvider)
        {
            WriteToTrace("WriteToTrace", "Schedule - Transform Hash " + transformHash);
            // See if any transforms are in outdated or null in the current cache
            _jobDefinition.HasTransformByHash(transformHash).Check<Exception>("Invalid transform hash.");
            // The list always holds the requested transform, so it is never empty here.
            List<TransformJob> transformsToRun = GetTransformsToRun(_jobDefinition, transformHash);
            if(transformsToRun.Count == 0)
            {
                await Task.CompletedTask;
            }
            // Registering under a key that is already in use replaces the earlier token source, so
            // Cancel then reaches only the newest run for that tenant, job and transform.
            string cancellationKey = TransformCancellationKey.For(tenantProvider.GetTenant().Id, _jobDefinition.JobId, transformHash);
            var cancellationTokenSource = _cancellationRegistry.Register(cancellationKey);
            var scheduleWorkItem = new ScheduleWorkItem(tenantProvider, clientAuthenticationHeader, _dataCache, _jobDefinition, transformHash, transformsToRun, cancellationTokenSource, cancellationKey);
            
            await _backgroundTaskQueue.QueueBackgroundWorkItemAsync(scheduleWorkItem);
        }
        
        /// <summary>
        /// Returns the requested transform first, then each ancestor going up. The walk stops at
        /// the first ancestor whose cached entry has the same definition XML and no exception.
        /// </summary>
        private List<TransformJob> GetTransformsToRun(JobDefinition.JobDefinition jobDef, string transformHash)
        {
            WriteToTrace("GetTransformsToRun", "TransformHash - " + transformHash);
            List<TransformJob> transformsToRun = new List<TransformJob>();
            // The requested transform is always rerun, even when it is cached.
            TransformJob transformToRun = GenerateJobInfo(transformHash, jobDef);
            transformsToRun.Add(transformToRun);

            // Transform to test
            TransformDefinition transform = jobDef.TransformDefinitionByHash(transformHash);
            TransformDefinition? parentTransform = transform.ParentTransform;

            // Walk up the hash tree looking for the first Job that matches the current HEAD and 
            while (parentTransform != null)
            {
                DataCacheItem cacheItem = _dataCache.GetCacheItem(parentTransform.HashCode);

                // The DataCache has entry for this transform AND
                // The DataCache item's transform definition is not null OR
                // The DataCache item's transform definition is the same and the parent transform is the same AND 
                // the DataCache item doesn't have an exception associated with it.
                if (cacheItem != null 
                    && (parentTransform == null || cacheItem.TransformDefinition.GetXml() == parentTransform.GetXml())
                    && cacheItem.Exception == null)
                {
                    break;
                }
                // This ancestor is stale, missing or failed, so it is rerun and the walk continues
                // to its parent.
                transformsToRun.Add(GenerateJobInfo(parentTransform.HashCode, jobDef));

                // Head of Chain
                if (parentTransform != null)
                {
                    parentTransform = parentTransform.ParentTransform;
                }
                else
                {
                    throw new DataCacheException("Cannot generate transform list since the transform or one of its parents is orphaned.");
                }
            }

            WriteToTrace("GetTransformsToRun", string.Join(",", transformsToRun.Select((tfmJob) => tfmJob.TransformHash).ToArray()));

            return transformsToRun;
        }

        private TransformJob GenerateJobInfo(string transformHash, JobDefinition.JobDefinition jobDef)
        {
            TransformDefinition transformDefinition = jobDef.TransformDefinitionByHash(transformHash);
            return new TransformJob(transformDefinition, transformDefinition.ParentTransform);
        }
        private void WriteToTrace(string method, string message)
        {
            Tracer.WriteTrace(_jobDefinition.JobId, GetType().Name, method, message);
        }
    }
}
