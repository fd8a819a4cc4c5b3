/*
 * Keeps the results of one job's transforms in a concurrent in-memory map keyed by transform hash.
 * On disk, each result is mirrored as a raw result file (.dat) and a transformed JSON file
 * (.json), both named from the job id and the hash. On construction it ensures the cache directory
 * exists, then reloads transforms that have a .dat file, descending only below those that loaded
 * and dropping any branch whose file is missing or fails to load. SetDataSet stores results,
 * SetException records failures and InvalidateCacheItem drops entries, and the last two cascade to
 * descendants through CascadeAction. Shutdown writes each entry that has JSON back to disk.
 */
using Microsoft.Extensions.Configuration;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json;
using Pelrobex.InternalServices.DataService.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.DataService.Services
{
   

    public class DataCache
    {
        private const int FILE_RETRIES = 3;
        private const int FILE_OPERATION_SLEEP_MS = 20;
        private const string CACHE_FILE_SFX = "json";
        private const string XML_DATA_FILE_SFX = "dat";
        private JobDefinition.JobDefinition _jobDefinition;
        private ConfigurationServices _configurationServices;
        /// <summary>
        /// Keyed by transform hash. Every AddOrUpdate here passes an update delegate that returns
        /// the new item, so an existing entry is simply overwritten.
        /// </summary>
        private readonly ConcurrentDictionary<string, DataCacheItem> _cache = new ConcurrentDictionary<string, DataCacheItem>();
        private readonly ITenantProvider _tenantProvider;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Filled once from configuration by CheckMakeCachePath and combined into every file path
        /// by CreateSaveFilePath.
        /// </summary>
        private string _cachePath;
        public DataCache(JobDefinition.JobDefinition jobDefinition, ConfigurationServices configurationServices)
        {
            _jobDefinition = jobDefinition;
            _fileSystem = configurationServices.FileSystem;
            _configurationServices = configurationServices;

            // This must run before LoadDataCache, because loading builds file paths from
            // _cachePath; if the directory cannot be found or created, the constructor throws
            // DataCacheException.
            CheckMakeCachePath(_configurationServices);
            LoadDataCache(string.Empty);

        }

        /// <summary>
        /// Returns null when the hash has no entry; DataServiceManager relies on that null when it
        /// walks up the parent chain to decide which transforms must run again.
        /// </summary>
        internal DataCacheItem GetCacheItem(string transformHash)
        {
            _cache.TryGetValue(transformHash, out DataCacheItem cacheItem);
            return cacheItem;
        }

        public void SetCacheItem(string transformHash, JobDefinition.JobDefinition jobDefinition)
        {
            // Replacing the job definition affects every later lookup, every file name (which
            // embeds JobId) and every trace message, not just this entry.
            _jobDefinition = jobDefinition;

            TransformDefinition transformDefinition = _jobDefinition.TransformDefinitionByHash(transformHash);
            DataCacheItem priorCacheItem = GetCacheItem(transformHash);
            // An existing entry keeps its JSON data, data file location and exception; only the
            // definition is swapped.
            DataCacheItem dataItem = (priorCacheItem != null) ? (priorCacheItem with { TransformDefinition = transformDefinition }) : new DataCacheItem(transformHash, transformDefinition, null, null, null);

            _cache.AddOrUpdate(transformHash, dataItem, (key, oldValue) => dataItem);
        }

        public void SetDataSet(string transformHash, string resultSet)
        {
            WriteTrace("SetDataSet", $"Wrting DS to Cache - {transformHash}");

            DataCacheItem priorCacheItem = GetCacheItem(transformHash);
            TransformDefinition transformDefinition = _jobDefinition.TransformDefinitionByHash(transformHash);

            // The raw result is written before the JSON transform runs, so if the transform
            // throws, the .dat file stays on disk while the cache entry is left as it was. A write
            // that still fails after retries throws DataCacheException.
            string xmlDataLocation = SaveResultSetToDisk(transformHash, resultSet);
            // An empty or null result set stores null JSON, which Shutdown later skips.
            string jsonTransformData = (!string.IsNullOrEmpty(resultSet)) ? JSONTransformer.TransformJSONDataset(transformDefinition, resultSet, _configurationServices) : null;

            // A successful result clears any earlier exception on the entry.
            DataCacheItem dataItem = (priorCacheItem != null) ? (priorCacheItem with { TransformDefinition = transformDefinition, XmlDataLocation = xmlDataLocation, JSONTransformData = jsonTransformData, Exception = null }) : new DataCacheItem(transformHash, transformDefinition, jsonTransformData, xmlDataLocation, null);
            
            _cache.AddOrUpdate(transformHash, dataItem, (key, oldValue) => dataItem);
        }

        public TransformDefinition GetTransformDefinition(string transformHash)
        {
            if (_cache.TryGetValue(transformHash, out DataCacheItem cacheItem))
            {
                return cacheItem.TransformDefinition;
            }
            return null;
        }
        public string GetDataSet(string transformHash)
        {
            if (_cache.TryGetValue(transformHash, out DataCacheItem cacheItem))
            {
                // The data is read from the .dat file on every call rather than held in memory; an
                // unknown hash yields string.Empty.
                return LoadXmlDataSet(cacheItem.XmlDataLocation);
            }
            return string.Empty;
        }

        /// <summary>
        /// The actual transform taking data from an external source can throw errors.
        /// Errors are cascaded on any childrent since they also in error by dupendency.
        /// </summary>
        /// <param name="transformHash"></param>
        /// <param name="exception">Error that caused it to fail</param>
        public void SetException(string transformHash, Exception exception)
        {
            WriteTrace("SetException", "Wrting Exception to Cache - " + transformHash);

            Action<string> action = (tfmHash) =>
            {
                TransformDefinition transformDefinition = _jobDefinition.TransformDefinitionByHash(tfmHash);
                // Only the transform that failed keeps the original exception; each descendant
                // gets a DataCacheException whose message carries its own TransformId and the
                // original message.
                Exception getException = (transformHash == tfmHash) ? exception : new DataCacheException(
                    String.Format(DataServiceRsrc.DATA_CACHE_CASCADE_EXCEPTION_MSG, transformDefinition.TransformId, Environment.NewLine, exception.Message)
                    );
                // The new entry replaces the old one outright, dropping its JSON data and data
                // file location; files on disk are not deleted here.
                DataCacheItem cacheItem = new DataCacheItem(tfmHash, transformDefinition, null, null, getException);
                _cache.AddOrUpdate(tfmHash, cacheItem, (key, oldValue) => cacheItem);
            };
            CascadeAction(transformHash, action);
        }

        public string GenerateImpliedDataPath(string transformHash)
        {
            // Gives the same path SaveResultSetToDisk writes to, without checking that the file
            // exists.
            return CreateSaveFilePath(transformHash, XML_DATA_FILE_SFX);
        }

        public void InvalidateCacheItem(string transformHash)
        {
            // Besides removing entries, the cascade also deletes the .dat and .json files of this
            // transform and its descendants.
            WriteTrace("InvalidateCacheItem", "transformHash - " + transformHash);

            // the data and it's child transformations now should be removed from cache
            CascadeDeleteCacheItems(transformHash);
        }

 
        public void Shutdown()
        {
            // Make sure the cache is path exists
           CheckMakeCachePath(_configurationServices);
            // Only entries with JSON data are written, so entries created by SetCacheItem or
            // SetException produce no file.
            foreach (DataCacheItem cacheItem in _cache.Values)
            {
                // Ignore errored or implicit items
                if (!string.IsNullOrEmpty(cacheItem.JSONTransformData))
                {
                    // Save Cache Items
                    string filePath = CreateSaveFilePath(cacheItem.TransformHash, CACHE_FILE_SFX);
                    using (TextWriter textWriter = _fileSystem.StreamWriter.CreateStreamWriter(filePath))
                    {
                        textWriter.Write(cacheItem.JSONTransformData);
                    }
                }
            }
        }
        /// <summary>
        /// Each call loads the transforms that TransformsByParentHash returns for the given hash,
        /// and recurses only into those whose .dat file exists, so a missing parent file stops the
        /// load of its whole subtree.
        /// </summary>
        private void LoadDataCache(string parentTransformHash)
        {
            WriteTrace("LoadDataCache", "Parent Transform Hash - " + parentTransformHash);
            // Top down load
            string transformHash = string.Empty;
            try
            {
                foreach (TransformDefinition transformDefinition in _jobDefinition.TransformsByParentHash(parentTransformHash))
                {
                    transformHash = transformDefinition.HashCode;
                    try
                    {
                        string dataSetXmlFile = CreateSaveFilePath(transformHash, XML_DATA_FILE_SFX);
                        if (_fileSystem.File.Exists(dataSetXmlFile))
                        {
                            // JSON comes from the .json file when present, or is rebuilt from the
                            // .dat file by LoadDataSet.
                            DataCacheItem cacheItem = new DataCacheItem(transformHash, transformDefinition, LoadDataSet(transformHash), dataSetXmlFile, null);
                            _cache.AddOrUpdate(transformHash, cacheItem, (key, oldValue) => cacheItem);
                            // Load any children
                            LoadDataCache(transformHash);
                        }
                        else
                        {
                            WriteTrace("LoadDataCache", "No File Exists - " + dataSetXmlFile);
                            // Without a data file this transform's results cannot be trusted, so
                            // it and every descendant are removed along with any stray files.
                            CascadeDeleteCacheItems(transformHash);
                        }
                    }
                    catch (Exception e)
                    {
                        WriteTrace("LoadDataCache", "ERROR - " + e.Message);
                        // Only this transform and its descendants are dropped; its siblings still load.
                        CascadeDeleteCacheItems(transformHash);
                    }
                }
            }
            catch (Exception e)
            {
                WriteTrace("LoadDataCache", "ERROR - " + e.Message);
                // If there was an error we need to remove all cache entries for child and siblings
                // After this point we have to go back and top down recreate the entire definition

                CascadeDeleteCacheItems((string.IsNullOrEmpty(transformHash) ? parentTransformHash: transformHash));
            }

            WriteTrace("LoadDataCache", "Finish Parent TransformHash - " + parentTransformHash);

        }
        private void CascadeDeleteCacheItems(string transformHash)
        {
            WriteTrace("CascadeDeleteCacheItems", "TransformHash - " + transformHash);
            // For each hash it removes the entry, then deletes both the .dat and .json files.
            // TryDeleteFile skips files that do not exist.
            Action<string> action = (tfmHash) => 
            {
                _cache.TryRemove(tfmHash, out DataCacheItem _);

                string dataSetXmlFile = CreateSaveFilePath(tfmHash, XML_DATA_FILE_SFX);
                TryDeleteFile(dataSetXmlFile);

                // Save files may not exist in all cases
                string cachePath = CreateSaveFilePath(tfmHash, CACHE_FILE_SFX);
                TryDeleteFile(cachePath);
            };
            CascadeAction(transformHash, action);
        }
        /// <summary>
        /// Applies the action to the hash, then recurses depth-first into every child listed by the
        /// job definition. A failure inside the action is swallowed so the children are still
        /// visited, but an exception from TransformsByParentHash propagates.
        /// </summary>
        private void CascadeAction(string transformHash, Action<string> action)
        {
            // Ensure that the uncascaded version aborts without an exception being thrown
            try
            {
                action.Invoke(transformHash);
            }
            catch (Exception)
            {
                // Problggably the transformhash is not part of this cache so just continue to the childern
            }
            foreach (TransformDefinition transformDefinition in _jobDefinition.TransformsByParentHash(transformHash))
            {
                CascadeAction(transformDefinition.HashCode, action);
            }
        }
        private string LoadXmlDataSet(string dataSetFilePath)
        {
            using (TextReader textReader = _fileSystem.StreamReader.CreateStreamReader(dataSetFilePath))
            {
                return textReader.ReadToEnd();
            }
        }
        /// <summary>
        /// If reading the .json file fails, that file is deleted and the JSON is rebuilt from the
        /// .dat file; a failure in that second attempt reaches LoadDataCache's inner catch.
        /// </summary>
        private string LoadDataSet(string transformHash)
        {
            string filePath = CreateSaveFilePath(transformHash, CACHE_FILE_SFX);
            try
            {
                // If a JSON cache file exists then we don't have to load XML data
                if (_fileSystem.File.Exists(filePath))
                {
                    using (TextReader textReader = _fileSystem.StreamReader.CreateStreamReader(filePath))
                    {
                        return textReader.ReadToEnd();
                    }
                }
                return LoadJSONData(transformHash, CreateSaveFilePath(transformHash, XML_DATA_FILE_SFX));
            }
            catch(Exception e)
            {
                WriteTrace("LoadDataSet", "ERROR - " + e.Message);
                // Attempt to clean up anything that left behind
                TryDeleteFile(filePath);
                return LoadJSONData(transformHash, CreateSaveFilePath(transformHash, XML_DATA_FILE_SFX));
            }
        }
        private string LoadJSONData(string transformHash, string filePath)
        {
            string resultSet = LoadXmlDataSet(filePath);
            // An empty .dat file yields null JSON instead of calling the transformer.
            return string.IsNullOrEmpty(resultSet) ? null : JSONTransformer.TransformJSONDataset(_jobDefinition.TransformDefinitionByHash(transformHash), resultSet, _configurationServices);
        }

        private void CheckMakeCachePath(ConfigurationServices configurationServices)
        {
            try
            {
                // The path is read from configuration only while unset, so the call from Shutdown
                // reuses it and only recreates the directory if it is gone.
                if (string.IsNullOrEmpty(_cachePath))
                {
                    _cachePath = configurationServices.ConfigurationProvider.DataServiceCachePath;
                }
                if (!configurationServices.FileSystem.Directory.Exists(_cachePath))
                {
                    configurationServices.FileSystem.Directory.CreateDirectory(_cachePath);
                }
            }
            catch (Exception e)
            {
                // if the cache path does not exist or cannot be created we cannot operate
                throw new DataCacheException(string.Format(DataServiceRsrc.DATA_CACHE_FILE_ERROR, Environment.NewLine, e.Message), e);
            }
        }
        private void TryDeleteFile(string filePath)
        {
            if (!_fileSystem.File.Exists(filePath))
            {
                return;
            }
            // The boolean result is ignored, so a delete that keeps failing with IOException is
            // silently left undone.
            TryFileOperation(()=> { _fileSystem.File.Delete(filePath); });
        }
        private string SaveResultSetToDisk(string transformHash, string resultSet)
        {
            string filePath = CreateSaveFilePath(transformHash, XML_DATA_FILE_SFX);
            if (!TryFileOperation(() =>
            {
                // The false argument requests overwrite rather than append, so rewriting a result
                // replaces the earlier contents.
                using (TextWriter textWriter = _fileSystem.StreamWriter.CreateStreamWriter(filePath, false))
                {
                    textWriter.Write(resultSet);
                }
            }))
            {
                throw new DataCacheException("Cache file could not be written - " + filePath);
            }
            return filePath;
        }
        /// <summary>
        /// Makes up to FILE_RETRIES attempts, waiting briefly after each IOException, and returns
        /// false if every attempt fails; any other exception propagates.
        /// </summary>
        private bool TryFileOperation(Action action)
        {
            int count = 0;
            while (true)
            {
                try
                {
                    action.Invoke();
                    return true;
                }
                catch (IOException)
                {
                    System.Threading.Thread.Sleep(FILE_OPERATION_SLEEP_MS);
                    // With FILE_RETRIES at 3 and a 20 ms sleep, three IOExceptions in a row cost
                    // about 60 ms of sleeping before false is returned.
                    if (++count >= FILE_RETRIES)
                        return false;
                }
            }
        }

        private string CreateSaveFilePath(string transformHash, string fileExtension)
        {
            // jobId-transformHash.json
            return _fileSystem.Path.Combine(_cachePath, _jobDefinition.JobId + "-" + transformHash + "." + fileExtension);
        }
        private void WriteTrace(string method, string message)
        {
            // The job id comes from the current _jobDefinition, which SetCacheItem can replace.
            Tracer.WriteTrace(_jobDefinition.JobId, GetType().Name, method, message);
        }

        /// <summary>
        /// Immutable positional record; every update builds a new instance through a with
        /// expression or the constructor. An entry has either data or an Exception, and
        /// SetCacheItem can leave both null.
        /// </summary>
        internal record DataCacheItem(string TransformHash, TransformDefinition TransformDefinition, string JSONTransformData, string XmlDataLocation, Exception Exception);
    }

    [Serializable]
    public class DataCacheException : Exception
    {
        public DataCacheException(string message) : base(message)
        {
        }

        public DataCacheException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor that goes with the Serializable attribute, passing the stored
        /// state to the base Exception.
        /// </summary>
        protected DataCacheException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
