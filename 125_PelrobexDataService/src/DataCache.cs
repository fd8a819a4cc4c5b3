/*
 * Keeps each transform's result data for one job in memory and mirrors it in the cache folder,
 * with a .dat file for each raw result set and a .json file for its transformed JSON. Construction
 * reloads existing files by walking the job's transform tree from the root. CascadeAction applies
 * an action to a transform and then to each descendant, and exceptions and invalidations are
 * spread through it. New data goes through MergeSafe into the shared dictionary, and Shutdown
 * writes the JSON out so a later construction can reload it.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using System;
using System.IO;
using System.Threading;

namespace Pelrobex.DataService
{
    internal class DataCache
    {
        /// <summary>
        /// Keyed by transform id; each item points at its .dat file on disk.
        /// </summary>
        private readonly ThreadSafeDictionary<string, DataCacheItem> _cache;

        /// <summary>
        /// With the 20 ms wait after each IOException, an operation that fails every attempt blocks
        /// for about 60 ms before TryFileOperation returns false.
        /// </summary>
        private const int FILE_RETRIES = 3;

        private const int FILE_OPERATION_SLEEP_MS = 20;

        private const string CACHE_FILE_SFX = "json";

        private const string XML_DATA_FILE_SFX = "dat";

        /// <summary>
        /// Static, so every DataCache in the process shares it; CheckMakeCachePath reads it from
        /// configuration only while it is null or empty.
        /// </summary>
        private static string _cachePath;

        #region Constructor

        public DataCache(JobDefinition.JobDefinition jobDefinition)
        {
            JobDefinition = jobDefinition;

            _cache = new ThreadSafeDictionary<string, DataCacheItem>();

            // Must run before LoadDataCache, because CreateSaveFilePath joins file names onto
            // _cachePath.
            CheckMakeCachePath();

            // An empty parent id starts the walk at the transforms that TransformsByParent returns
            // for it.
            LoadDataCache(string.Empty);
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns null when the id has no entry, since TryGetValue leaves the out variable at its
        /// default.
        /// </summary>
        public DataCacheItem GetCacheItem(string transformId)
        {
            DataCacheItem cacheItem;

            _cache.TryGetValue(transformId, out cacheItem);

            return cacheItem;
        }

        /// <summary>
        /// Replaces the job definition used by the whole cache, then makes sure an item exists and
        /// refreshes its transform definition; data, file location and exception already on the
        /// item are kept.
        /// </summary>
        public void SetCacheItem(string transformId, JobDefinition.JobDefinition jobDefinition)
        {
            JobDefinition = jobDefinition;

            var cacheItem = GetCacheItem(transformId);

            if(cacheItem == null)
            {
                cacheItem = new DataCacheItem(transformId);

                _cache.MergeSafe(transformId, cacheItem);
            }

            cacheItem.TransformDefinition = JobDefinition.TransformDefinition(transformId);
        }

        /// <summary>
        /// Writes the .dat file first, so a DataCacheException from a failed write leaves the
        /// in-memory item untouched; the item's exception and old JSON are then cleared and the
        /// JSON is rebuilt from the result set.
        /// </summary>
        public void SetDataSet(string transformId, string resultSet)
        {
            WriteTrace("SetDataSet", "Wrting DS to Cache - " + transformId);

            var xmlDataSetFilePath = SaveResultSetToDisk(transformId, resultSet);

            var cacheItem = GetCacheItem(transformId);

            if (cacheItem == null)
            {
                cacheItem = new DataCacheItem(transformId);

                cacheItem.TransformDefinition = JobDefinition.TransformDefinition(transformId);
            }

            cacheItem.XmlDataLocation = xmlDataSetFilePath;
            cacheItem.Exception = null;
            cacheItem.JSONTransformData = null;

            // A null or empty result set leaves JSONTransformData null, so Shutdown writes no
            // .json file for this transform.
            if (!string.IsNullOrEmpty(resultSet))
            {
                cacheItem.JSONTransformData = JSONTransformer.TransformJSONDataset(cacheItem.TransformDefinition, resultSet);
            }

            _cache.MergeSafe(transformId, cacheItem);
        }

        /// <summary>
        /// Sets the exception on the transform and, through CascadeAction, on each descendant;
        /// every item reached loses its JSON and its .dat location.
        /// </summary>
        public void SetException(string transformId, Exception exception)
        {
            WriteTrace("SetException", "Wrting Exception to Cache - " + transformId);

            Action<string> action = tfmId =>
            {
                var cacheItem = GetCacheItem(tfmId);

                if (cacheItem == null)
                {
                    cacheItem = new DataCacheItem(tfmId);

                    cacheItem.TransformDefinition = JobDefinition.TransformDefinition(tfmId);
                }

                // Comparing against the outer transformId separates the root of the cascade, which
                // keeps the original exception, from descendants, which get a DataCacheException
                // built from the root's id and message.
                cacheItem.Exception = (transformId == tfmId) ? exception : new DataCacheException(String.Format(DataServiceRsrc.DATA_CACHE_CASCADE_EXCEPTION_MSG, transformId, Environment.NewLine, exception.Message));
                cacheItem.JSONTransformData = null;
                cacheItem.XmlDataLocation = null;

                _cache.MergeSafe(tfmId, cacheItem);
            };

            CascadeAction(transformId, action);
        }

        /// <summary>
        /// Gives the .dat path this transform would use, without writing anything.
        /// </summary>
        public string GenerateImpliedDataPath(string transformId)
        {
            return CreateSaveFilePath(transformId, XML_DATA_FILE_SFX);
        }

        public void InvalidateCacheItem(string transformId)
        {
            WriteTrace("InvalidateCacheItem", "TransformId - " + transformId);

            // Removes the transform and all its descendants from memory and deletes their .dat and
            // .json files.
            CascadeDeleteCacheItems(transformId);
        }

        /// <summary>
        /// Only items with non-empty JSON are written, because the .dat files are already on disk
        /// from SetDataSet. StreamWriter overwrites an existing .json file, and CheckMakeCachePath
        /// recreates the folder if it was removed.
        /// </summary>
        public void Shutdown()
        {
            CheckMakeCachePath();

            foreach (DataCacheItem cacheItem in _cache.Values)
            {
                if (!string.IsNullOrEmpty(cacheItem.JSONTransformData))
                {
                    var filePath = CreateSaveFilePath(cacheItem.ID, CACHE_FILE_SFX);
                    using (TextWriter tw = new StreamWriter(filePath))
                    {
                        tw.Write(cacheItem.JSONTransformData);
                    }
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Loads one level of the tree and recurses into each child whose .dat file exists, taking
        /// its JSON from LoadDataSet. A missing file or a failed load cascade-deletes that
        /// transform, so its descendants are removed with it and never visited.
        /// </summary>
        private void LoadDataCache(string parentTransformId)
        {
            WriteTrace("LoadDataCache", "Parent TransformId - " + parentTransformId);

            var transformId = String.Empty;
            
            try
            {
                foreach (var transformDefn in this.JobDefinition.TransformsByParent(parentTransformId))
                {
                    transformId = transformDefn.TransformId;

                    try
                    {
                        var filePath = CreateSaveFilePath(transformId, XML_DATA_FILE_SFX);

                        if (File.Exists(filePath))
                        {
                            _cache.MergeSafe(transformId, 
                                new DataCacheItem(transformId)
                                {
                                    TransformDefinition = transformDefn,
                                    JSONTransformData = LoadDataSet(transformId),
                                    XmlDataLocation = filePath
                                });

                            LoadDataCache(transformId);
                        }
                        else
                        {
                            WriteTrace("LoadDataCache", "No File Exists - " + filePath);

                            CascadeDeleteCacheItems(transformId);
                        }
                    }
                    catch (Exception err)
                    {
                        WriteTrace("LoadDataCache", "ERROR - " + err.Message);

                        CascadeDeleteCacheItems(transformId);
                    }
                }
            }
            catch(Exception err)
            {
                WriteTrace("LoadDataCache", "ERROR - " + err.Message);

                // If TransformsByParent fails before any transform is reached, the parent itself
                // is cascade-deleted; otherwise the last transform reached is.
                CascadeDeleteCacheItems(String.IsNullOrEmpty(transformId) ? parentTransformId : transformId);
            }

            WriteTrace("LoadDataCache", "Finish Parent TransformId - " + parentTransformId);
        }

        private void CascadeDeleteCacheItems(string transformId)
        {
            WriteTrace("CascadeDeleteCacheItems", "TransformId - " + transformId);

            Action<string> action = tfmId =>
            {
                _cache.RemoveSafe(tfmId);

                var filePath = CreateSaveFilePath(tfmId, XML_DATA_FILE_SFX);

                TryDeleteFile(filePath);

                var cacheFilePath = CreateSaveFilePath(tfmId, CACHE_FILE_SFX);

                TryDeleteFile(cacheFilePath);
            };

            CascadeAction(transformId, action);
        }

        /// <summary>
        /// Depth-first: the action runs on transformId, then recursively on each child. An
        /// exception from the action is caught for that node only, so its descendants are still
        /// visited; an exception from TransformsByParent propagates.
        /// </summary>
        private void CascadeAction(string transformId, Action<string> action)
        {
            try
            {
                action(transformId);
            }
            catch (Exception)
            {

            }
            
            foreach (var transformDefn in this.JobDefinition.TransformsByParent(transformId))
            {
                CascadeAction(transformDefn.TransformId, action);
            }
        }

        private string LoadXmlDataSet(string dataSetFilePath)
        {
            using (TextReader tr = new StreamReader(dataSetFilePath))
            {
                return tr.ReadToEnd();
            }
        }

        /// <summary>
        /// Prefers the .json file written by Shutdown. When it is missing, or reading it fails, the
        /// JSON is rebuilt from the .dat file, and a failed read also deletes the .json file so
        /// later loads go straight to the .dat file. Exceptions from the rebuild propagate to
        /// LoadDataCache.
        /// </summary>
        private string LoadDataSet(string transformId)
        {
            var cacheFilePath = CreateSaveFilePath(transformId, CACHE_FILE_SFX);

            try
            {
                if (File.Exists(cacheFilePath))
                {
                    using (TextReader tr = new StreamReader(cacheFilePath))
                    {
                        return tr.ReadToEnd();
                    }
                }
                else
                {
                    return LoadJSONData(transformId, CreateSaveFilePath(transformId, XML_DATA_FILE_SFX));
                }
            }
            catch(Exception err)
            {
                WriteTrace("LoadDataSet", "ERROR - " + err.Message);

                TryDeleteFile(cacheFilePath);

                return LoadJSONData(transformId, CreateSaveFilePath(transformId, XML_DATA_FILE_SFX));
            }
        }

        private string LoadJSONData(string transformId, string filePath)
        {
            return JSONTransformer.TransformJSONDataset(JobDefinition.TransformDefinition(transformId), LoadXmlDataSet(filePath));
        }

        /// <summary>
        /// Only exceptions whose exact type is IOException, UnauthorizedAccessException or
        /// DirectoryNotFoundException become a DataCacheException; subclasses of these and any
        /// other exception end the method without a throw.
        /// </summary>
        private static void CheckMakeCachePath()
        {
            try
            {
                if (string.IsNullOrEmpty(_cachePath))
                {
                    _cachePath = ConfigurationUtil.DataServiceCachePath();
                }

                if (!Directory.Exists(_cachePath))
                {
                    Directory.CreateDirectory(_cachePath);
                }
            }
            catch(Exception err)
            {
                if (err.GetType() == typeof(IOException) ||
                    err.GetType() == typeof(UnauthorizedAccessException) ||
                    err.GetType() == typeof(DirectoryNotFoundException))
                {
                    throw new DataCacheException(String.Format(DataServiceRsrc.DATA_CACHE_FILE_ERROR, Environment.NewLine, err.Message), err);
                }
            }
        }

        /// <summary>
        /// Missing files are skipped, and the TryFileOperation result is discarded, so a delete
        /// still failing after the retries raises nothing.
        /// </summary>
        private void TryDeleteFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return;
            }

            Action action = () =>
            {
                File.Delete(filePath);
            };

            TryFileOperation(action);
        }

        /// <summary>
        /// Overwrites any existing .dat file and returns its path; throws DataCacheException once
        /// every attempt has ended in IOException.
        /// </summary>
        private string SaveResultSetToDisk(string transformId, string resultSet)
        {
            var filePath = CreateSaveFilePath(transformId, XML_DATA_FILE_SFX);

            Action action = () =>
            {
                using (TextWriter tw = new StreamWriter(filePath, false))
                {
                    tw.Write(resultSet);
                }
            };

            if (!TryFileOperation(action))
            {
                throw new DataCacheException("Cache file could not be written - " + filePath);
            }

            return filePath;
        }

        /// <summary>
        /// Runs the action up to FILE_RETRIES times, waiting 20 ms after each IOException, and
        /// returns false if every attempt fails, while other exceptions propagate.
        /// </summary>
        private bool TryFileOperation(Action action)
        {
            Action onRetry = () =>
            {
                Thread.Sleep(FILE_OPERATION_SLEEP_MS);
            };

            for (var attempt = 0; attempt < FILE_RETRIES; attempt++)
            {
                try
                {
                    action();

                    return true;
                }
                catch (IOException)
                {
                    onRetry();
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the path as cache folder plus JobId-transformId.ext; for example, job J1,
        /// transform T2 and ext dat give J1-T2.dat. The full path must start with the cache folder,
        /// compared case-insensitively, so an id that resolves elsewhere, such as one with ..\
        /// segments, throws DataCacheException.
        /// </summary>
        private string CreateSaveFilePath(string transformId, string fileExtension)
        {
            var filePath = Path.Combine(_cachePath, JobDefinition.JobId + "-" + transformId + "." + fileExtension);

            var baseDir = Path.GetFullPath(string.IsNullOrEmpty(_cachePath) ? "." : _cachePath);

            // The trailing separator keeps a sibling folder that shares the prefix, such as cache2
            // next to cache, from passing the StartsWith check.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDir += Path.DirectorySeparatorChar;
            }

            if (!Path.GetFullPath(filePath).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new DataCacheException("Cache file path is outside the cache folder - " + filePath);
            }

            return filePath;
        }

        private void WriteTrace(string method, string message)
        {
            Tracer.WriteTrace(JobDefinition.JobId, typeof(DataCache).Name, method, message);
        }

#endregion Private Methods

        private JobDefinition.JobDefinition JobDefinition { get; set; }
    }

    [Serializable]
    public class DataCacheException : Exception
    {
        public DataCacheException(string message) : base(message)
        { }

        public DataCacheException(string message, Exception inner) : base(message, inner)
        { }

        /// <summary>
        /// Lets the exception be rebuilt from serialized data, as required for a type marked
        /// Serializable.
        /// </summary>
        protected DataCacheException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }

    /// <summary>
    /// One transform's entry: its definition, its JSON, the path of its .dat file and its last
    /// exception. SetDataSet clears the exception, and SetException clears the data and location.
    /// </summary>
    internal class DataCacheItem
    {
        public DataCacheItem(string id)
        {
            ID = id;
        }

        public string ID { get;private set;}

        public TransformDefinition TransformDefinition { get; set; }

        public string JSONTransformData { get; set; }

        public string XmlDataLocation { get; set; }

        public Exception Exception { get; set; }
    }
}
