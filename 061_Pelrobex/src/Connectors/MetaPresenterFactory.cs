using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors
{
    public class MetaPresenterFactory : IDisposable
    {
        /// <summary>
        /// Static cache shared by every caller and every factory instance, keyed by jobId + "-" +
        /// hashCode.
        /// </summary>
        private static Dictionary<string, MetaDataPresenter> _metaPresenters = new Dictionary<string, MetaDataPresenter>();

        public static IList<Connector> Connectors
        {
            get { return ConnectorFactory.Connectors; }
        }

        /// <summary>
        /// Built-in names map onto eSystemTypeEnum by exact, case-sensitive enum name. Any other
        /// name must resolve to a loaded custom connector and is stored as its assembly. Unknown
        /// names throw CustomConnectorLoadException.
        /// </summary>
        public static ConnectorEssence GetEssenceFromConnectorName(string connectorType)
        {
            //built-in connectors are named after the system type enum
            if (Enum.IsDefined(typeof(eSystemTypeEnum), connectorType))
            {
                return new ConnectorEssence { SystemConnectorType = connectorType.ConvertTo<eSystemTypeEnum>() };
            }
            //get custom connectors
            if (ConnectorFactory.GetConnector(connectorType) != null)
            {
                return new ConnectorEssence { SystemConnectorType = eSystemTypeEnum.eCustomConnector, Assembly = connectorType };
            }
            //throw new exception
            throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.PRESENTER_INVALID_SYSTEM_TYPE_STRING, connectorType));
        }

        /// <summary>
        /// The custom connector add-ins that CustomConnectorFactory has loaded, writers and readers, keyed by assembly
        /// file name with the display name in the given language.
        /// </summary>
        public static Dictionary<string, string> ConnectorTypes(string language)
        {
            Dictionary<string, string> connectors = new Dictionary<string, string>();
            foreach (var extenders in new[] { CustomConnectorFactory.ConnectorExtenders, CustomConnectorFactory.ReaderExtenders })
                foreach (var extender in extenders)
                    connectors[extender.Key] = extender.Value.PrettifiedConnectorName(language);
            return connectors;
        }

        /// <summary>
        /// As GetEssenceFromConnectorName, for the add-ins of CustomConnectorFactory: a built-in name is its system
        /// type; a loaded add-in is a custom connector of that assembly; any other name throws.
        /// </summary>
        public static ConnectorType TranslateStringToConnectorType(string connectorType)
        {
            if (Enum.IsDefined(typeof(eSystemTypeEnum), connectorType))
                return new ConnectorType { SystemConnectorType = connectorType.ConvertTo<eSystemTypeEnum>() };
            if (CustomConnectorFactory.ConnectorExtenders.ContainsKey(connectorType) || CustomConnectorFactory.ReaderExtenders.ContainsKey(connectorType))
                return new ConnectorType { SystemConnectorType = eSystemTypeEnum.eCustomConnector, Assembly = connectorType };
            throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.PRESENTER_INVALID_SYSTEM_TYPE_STRING, connectorType));
        }

        /// <summary>
        /// Reset the meta data presenter factory returning all presenters to their spawn position
        /// </summary>
        public static void ResetFactory()
        {
            // Every cached presenter is disposed before the cache is emptied, so cleared
            // presenters do not keep their extenders open.
            foreach (var metaPresenter in _metaPresenters.Values)
                metaPresenter.Dispose();

            _metaPresenters.Clear();
        }

        /// <summary>
        /// Loads a meta data presenter via systemId
        /// </summary>
        /// <param name="jobId">The Jobid associated with the meta data lookup</param>
        /// <param name="hashCode">The hash value state of the job</param>
        /// <param name="systemId">The systemId of the system wishing to retrieve meta data about</param>
        /// <param name="connectorType">The connector type of the system as defined in its json descriptor file</param>
        /// <returns>An Meta Data Presenter Instance</returns>
        public static MetaDataPresenter LoadMetaDataPresenter(string jobId, string hashCode, string systemId, ConnectorEssence connectorType)
        {
            // Only systemId is checked here. The builder replaces a cached presenter whose system
            // id differs.
            systemId.CheckArgumentNotNull("systemId");
            return CreateGetMetaPresenter(jobId, hashCode, systemId, connectorType);
        }

        /// <summary>
        /// Loads a meta data presenter via systemConnector
        /// </summary>
        /// <param name="jobId">The Jobid associated with the meta data lookup</param>
        /// <param name="hashCode">The hash value state of the job</param>
        /// <param name="systemConnector">The raw system connector of the system wishing to retrieve meta data about</param>
        /// <param name="writerType">ADO / OleDB / ODBC</param>
        /// <returns>An Meta Data Presenter Instance</returns>
        public static MetaDataPresenter LoadMetaDataPresenter(string jobId, string hashCode, SystemConnectorDTO systemConnector, eOutputWriterType writerType)
        {
            // A presenter already cached under this job and hash is returned whatever connector it
            // was built from.
            ExceptionExtensions.Check<ArgumentNullException>(systemConnector != null, "systemConnector");
            //check it exists in the cache
            MetaDataPresenter metaPresenter = GetMetaPresenterByHash(jobId, hashCode);

            //create fresh, save to cache
            if (metaPresenter == null)
                metaPresenter = CreateGetMetaPresenter(jobId, hashCode, systemConnector, writerType);

            return metaPresenter;
        }

        /// <summary>
        /// Retrieves meta data presenter by hash code
        /// </summary>
        /// <param name="jobId">The Jobid associated with the meta data lookup</param>
        /// <param name="hashCode">The has code to lookup</param>
        /// <returns>An instance of the flyweight factory or null if no hash code is not registered in the factory</returns>
        public static MetaDataPresenter GetMetaPresenterByHash(string jobId, string hashCode)
        {
            //this is how we track our state
            string cacheKey = GenerateCacheKey(jobId, hashCode);

            // Returns null rather than throwing when nothing is cached for this job and hash.
            if (_metaPresenters.ContainsKey(cacheKey))
                return _metaPresenters[cacheKey];

            return null;
        }

        /// <summary>
        /// Closes and removes all presenters from the factory and releases the resources
        /// </summary>
        public static void ClosePresenterByJobId(string jobId)
        {
            //the ids to drop
            List<string> hashesToDrop = new List<string>();

            // Keys are collected first because removing from the dictionary while enumerating its
            // keys throws InvalidOperationException. Example: job "J1" matches key "J1-H9", and
            // "H9" is passed on as the hash.
            string jobMatchId = jobId + "-";
            //iterate over the dictoinary generating our list of hashes to clean up
            foreach (var cacheKey in _metaPresenters.Keys)
            {
                //is this relevant to our job id?
                if (cacheKey.StartsWith(jobMatchId))
                    hashesToDrop.Add(cacheKey);
            }

            //call the overloaded method to close and release the cache classes
            foreach (var hash in hashesToDrop)
            {
                //strip the job id off
                ClosePresenter(jobId, hash.Substring(jobMatchId.Length));
            }

        }

        public static void ClosePresenter(string jobId, string hashCode)
        {
            // Does nothing when nothing is cached. The presenter is removed before it is disposed,
            // so the cache never hands out a disposed presenter.
            MetaDataPresenter metaPresenter = GetMetaPresenterByHash(jobId, hashCode);

            //this is how we track our state
            string cacheKey = GenerateCacheKey(jobId, hashCode);

            //remove from the cache and release if we have it
            if (metaPresenter != null)
            {
                _metaPresenters.Remove(cacheKey);
                metaPresenter.Dispose();
                metaPresenter = null;
            }
        }

        private static MetaDataPresenter CreateGetMetaPresenter(string jobId, string hashCode, string systemId, ConnectorEssence connectorType)
        {
            string cacheKey = GenerateCacheKey(jobId, hashCode);

            MetaDataPresenter metaPresenter;
            // A changed system id, such as new connection details, invalidates the cached
            // presenter: it is disposed and replaced under the same key.
            _metaPresenters.TryGetValue(cacheKey, out metaPresenter);

            //System id matching for real time check with the existing meta
            //re-build if from server versioning
            if (metaPresenter != null && metaPresenter.SystemId == systemId)
                return metaPresenter;

            //this is most likely due to re-retrieving meta data from a changed system id e.g. ERP connection details we close it and rebuild
            if (metaPresenter != null && metaPresenter.SystemId != systemId)
                ClosePresenter(jobId, hashCode);

            //instantiate the presenter with the found connector information
            metaPresenter = new MetaDataPresenter(connectorType, systemId);

            // Add throws on a duplicate key; ClosePresenter above has already removed any earlier
            // entry.
            _metaPresenters.Add(cacheKey, metaPresenter);
            return metaPresenter;
        }

        private static MetaDataPresenter CreateGetMetaPresenter(string jobId, string hashCode, SystemConnectorDTO systemConnector, eOutputWriterType writerType)
        {
            string cacheKey = GenerateCacheKey(jobId, hashCode);
            MetaDataPresenter metaPresenter = null;
            // Unlike the systemId overload, a cached presenter is reused without comparing
            // anything.
            if (_metaPresenters.TryGetValue(cacheKey, out metaPresenter))
                return metaPresenter;

            metaPresenter = new MetaDataPresenter(systemConnector, writerType);
            _metaPresenters.Add(cacheKey, metaPresenter);

            return metaPresenter;
        }

        private static string GenerateCacheKey(string jobId, string hashCode)
        {
            // Example: job "J1" and hash "H9" give "J1-H9".
            return jobId + "-" + hashCode;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing any instance resets the static cache for all callers. The finalizer path
        /// leaves the cache untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _metaPresenters != null)
            {
                ResetFactory();
                _metaPresenters = new Dictionary<string, MetaDataPresenter>();
            }
        }

        ~MetaPresenterFactory()
        {
            Dispose(false);
        }
    }
}
