using System.Collections.Generic;
using System.IO;
using Pelrobex.DataService.Model;
using Pelrobex.JobDefinition;

namespace Pelrobex.DataService
{
    /// <summary>
    /// The data service's work for one job: works out which transforms a preview must run (the one asked for, and each
    /// ancestor whose cached data is missing, failed or from another definition), runs them parent first through the
    /// scheduler, keeps what they produce in the job's data cache and serves results from there.
    /// </summary>
    internal class DataServiceManager
    {
        private readonly string _jobId;
        private readonly DataCache _dataCache;
        private readonly ITransformProcessScheduler _scheduler;

        public DataServiceManager(string jobId, DataCache dataCache, ITransformProcessScheduler scheduler)
        {
            _jobId = jobId;
            _dataCache = dataCache;
            _scheduler = scheduler;
            _scheduler.OnTransformComplete += (proc, data) => _dataCache.SetDataSet(proc.TransformId, data);
            _scheduler.OnTransformException += (proc, ex) => _dataCache.SetException(proc.TransformId, ex);
        }

        public void ScheduleTransform(JobDefinition.JobDefinition jobDefinition, string transformId)
        {
            // The transform asked for, then its ancestors up to the first whose cached data still holds.
            var transforms = new List<TransformDefinition>();
            for (TransformDefinition transform = jobDefinition.TransformDefinition(transformId); transform != null; transform = transform.ParentTransform)
            {
                DataCacheItem cacheItem = _dataCache.GetCacheItem(transform.TransformId);
                if (transforms.Count > 0 && cacheItem != null && cacheItem.Exception == null && cacheItem.XmlDataLocation != null
                    && cacheItem.TransformDefinition != null && cacheItem.TransformDefinition.GetXml() == transform.GetXml())
                {
                    break;
                }
                transforms.Add(transform);
            }

            // Data below the topmost transform that runs is out of date.
            _dataCache.InvalidateCacheItem(transforms[transforms.Count - 1].TransformId);

            var jobs = new List<TransformJob>();
            foreach (TransformDefinition transform in transforms)
            {
                _dataCache.SetCacheItem(transform.TransformId, jobDefinition);
                string inputDataPath = string.IsNullOrEmpty(transform.ParentId) ? null : _dataCache.GenerateImpliedDataPath(transform.ParentId);
                jobs.Add(new TransformJob(jobDefinition, transform.TransformId, inputDataPath));
            }

            // The scheduler runs a batch from its last entry to its first: the topmost ancestor first.
            _scheduler.RunSyncJobBatch(jobs);
        }

        public DataSetResult GetDataSet(string transformId, DataSetFormat dataSetFormat)
        {
            var result = new DataSetResult { DataSetFormat = dataSetFormat };

            if (_scheduler.IsJobQueued(transformId))
            {
                result.ResultProgress = DataSetResultProgress.Queued;
                return result;
            }

            DataCacheItem cacheItem = _dataCache.GetCacheItem(transformId);

            if (_scheduler.TransformRunning(transformId))
            {
                // What the transform has produced so far.
                result.ResultProgress = DataSetResultProgress.PartialResults;
                string data = _scheduler.GetTransformResults(transformId);
                if (!string.IsNullOrEmpty(data) && cacheItem != null)
                {
                    result.DataSet = dataSetFormat == DataSetFormat.Xml ? data : JSONTransformer.TransformJSONDataset(cacheItem.TransformDefinition, data);
                }
                return result;
            }

            if (cacheItem == null)
            {
                result.ResultProgress = DataSetResultProgress.NotStarted;
            }
            else if (cacheItem.Exception != null)
            {
                result.ResultProgress = DataSetResultProgress.Error;
                result.AddTransformException(cacheItem.Exception as TransformProcessException
                    ?? new TransformProcessException(_jobId, transformId, cacheItem.Exception.Message));
            }
            else
            {
                result.ResultProgress = DataSetResultProgress.Complete;
                result.DataSet = dataSetFormat == DataSetFormat.Xml
                    ? (cacheItem.XmlDataLocation != null && File.Exists(cacheItem.XmlDataLocation) ? File.ReadAllText(cacheItem.XmlDataLocation) : null)
                    : cacheItem.JSONTransformData;
            }

            return result;
        }

        public void Shutdown()
        {
            _dataCache.Shutdown();
        }
    }
}
