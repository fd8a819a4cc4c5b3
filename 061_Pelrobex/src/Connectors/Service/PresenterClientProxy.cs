using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Pelrobex.Connectors.Service
{
    /// <summary>
    /// A client proxy that manages the consumption of the meta presenter service.
    /// When the proxy opens for the first time it will create the IConnectorMetaPresenter channel
    /// and will cache the values of the past calls. This cache mechanism allows for stateless calls
    /// to the WCF service during the time of the request making the consumption seem as if it were
    /// in process.
    /// </summary>
    public class PresenterClientProxy : IConnectorMetaPresenter
    {
        /// <summary>
        /// The proxy managing the WCF Channel and providing GenerateException 
        /// and ShouldRestart methods to this class.
        /// </summary>
        private readonly IServiceProxy _proxy;
        /// <summary>
        /// The cached connector factory instance.
        /// </summary>
        private ConnectorFactoryInstance _factoryInstance;
        /// <summary>
        /// Holds a cache of values used by this proxy between service calls
        /// </summary>
        private Dictionary<string, MetaPresenterProxyCache> _proxyCache = new Dictionary<string, MetaPresenterProxyCache>();
        /// <summary>
        /// Represents the type of object being stored inthe <see cref="MetaPresenterProxyCache"/> class.
        /// </summary>
        private enum ProxyCacheType { Connector, Writer };
        /// <summary>
        /// The main caching object used for state-persistance between the proxy and WCF service.
        /// </summary>
        private class MetaPresenterProxyCache
        {
            /// <summary>
            /// Selects which create call TryRestartException replays after a reconnect. A new item
            /// defaults to Connector.
            /// </summary>
            public ProxyCacheType CacheType { get; set; }
            public string JobId { get; set; }
            public string HashCode { get; set; }
            public ConnectorEssence ConnectorType { get; set; }
            public string SystemId { get; set; }
            /// <summary>
            /// Set to true only after a create call succeeds. While it stays true for the same
            /// SystemId, CreateMetaPresenter skips the service.
            /// </summary>
            public bool HasConnection { get; set; }
            public bool PresenterLoaded { get; set; }
            public List<SystemImport> SupportedImports { get; set; }
            public string ImportType { get; set; }
            public List<RecordAttributes> Views { get; set; }
            public RecordAttributes FieldDescriptions { get; set; }

            public SystemConnectorDTO SystemConnector { get; set; }
            public eOutputWriterType WriterType { get; set; }
        }

        /// <summary>
        /// Singleton instance of the Meta Presenter proxy client.
        /// </summary>
        private static IConnectorMetaPresenter _metaPresenterClient;
        /// <summary>
        /// The singleton instance of the Meta Presenter proxy client.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IConnectorMetaPresenter Instance
        {
            // Created on first access with a plain null check; no lock is taken.
            get
            {
                if (_metaPresenterClient == null)
                {
                    _metaPresenterClient = new PresenterClientProxy(new ServiceProxy());
                }
                return _metaPresenterClient;
            }
        }

        /// <summary>
        /// The presenter being invoked
        /// </summary>
        private IConnectorMetaPresenter _presenter;

        #region IConnectorMetaPresenter Implementations

        /// <summary>
        /// Gets the currently loaded instance.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns></returns>
        public ConnectorFactoryInstance GetLoadedInstance(string language) {
            // The first instance is kept for the life of the proxy, so later calls get it back
            // whatever language they pass.
            ConnectorFactoryInstance instance = null;
            Func<ConnectorFactoryInstance> operation = () =>
            {
                if (this._factoryInstance == null) {
                    this._factoryInstance = _presenter.GetLoadedInstance(language);
                }
                return this._factoryInstance;
            };
            try
            {
                instance = operation();
            }
            catch (Exception ex)
            {
                // This overload only rebuilds the channel and replays no presenter. It throws
                // unless a reconnect succeeded, so the retry below runs only on a fresh channel.
                TryRestartException(ex);
                instance = operation();
            }
            return instance;
        }

        /// <summary>
        /// Creates the meta presenter.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="hashCode">The hash code.</param>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="connectorType">Type of the connector.</param>
        public void CreateMetaPresenter(string jobId, string hashCode, string systemId, ConnectorEssence connectorType)
        {
            // Creates the cache entry for this job and hash code if it is missing.
            var cacheItem = GetCacheItem(jobId, hashCode);
            // Clears every cached result (imports, import type, views, field descriptions) because
            // they belong to the previous presenter. HasConnection is left false; the caller sets
            // it after success.
            Action create = () =>
            {
                _presenter.CreateMetaPresenter(jobId, hashCode, systemId, connectorType);
                cacheItem.CacheType = ProxyCacheType.Connector;
                cacheItem.SystemId = systemId;
                cacheItem.ConnectorType = connectorType;
                cacheItem.SupportedImports = null;
                cacheItem.ImportType = string.Empty;
                cacheItem.Views = null;
                cacheItem.FieldDescriptions = null;
                cacheItem.HasConnection = false;
            };

            try
            {
                // Skips the service when a presenter for this systemId already exists. A different
                // systemId forces it to be recreated.
                if (cacheItem.SystemId != systemId || !cacheItem.HasConnection)
                {
                    create();
                    cacheItem.HasConnection = true;
                }
            }
            catch (Exception ex)
            {
                // Failures that are not restart-type mark the item as disconnected and propagate
                // unchanged.
                if (!_proxy.ShouldRestart(ex))
                {
                    cacheItem.HasConnection = false;
                    throw;
                }
                
                // Stores the requested identity first, so the replay inside TryRestartException
                // recreates this system rather than a previous one.
                cacheItem.SystemId = systemId;
                cacheItem.ConnectorType = connectorType;

                TryRestartException(ex, cacheItem);
                // create() ends with HasConnection false, so the next call with the same systemId
                // goes to the service again.
                create();
            }
        }

        /// <summary>
        /// Creates the writer presenter.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="hashCode">The hash code.</param>
        /// <param name="connector">The connector.</param>
        /// <param name="writerType">Type of the writer.</param>
        public void CreateWriterPresenter(string jobId, string hashCode, SystemConnectorDTO connector, eOutputWriterType writerType)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Action create = () =>
            {
                _presenter.CreateWriterPresenter(jobId, hashCode, connector, writerType);
                cacheItem.CacheType = ProxyCacheType.Writer;
                cacheItem.SystemConnector = connector;
                cacheItem.WriterType = writerType;
                cacheItem.SupportedImports = null;
                cacheItem.ImportType = string.Empty;
                cacheItem.Views = null;
                cacheItem.FieldDescriptions = null;
                cacheItem.HasConnection = false;
            };

            try
            {
                // Unlike CreateMetaPresenter, this always calls the service; nothing is skipped
                // when the arguments repeat.
                create();
                cacheItem.HasConnection = true;
            }
            catch (Exception ex)
            {
                // CanRestartMetaPresenter needs a SystemId, which this method never sets. The
                // replay in TryRestartException is therefore skipped unless an earlier
                // CreateMetaPresenter filled one in for the same key. The create() below then
                // makes the writer.
                if (_proxy.ShouldRestart(ex))
                {
                    cacheItem.SystemConnector = connector;
                    cacheItem.WriterType = writerType;

                    TryRestartException(ex, cacheItem);
                    create();
                }
                else
                {
                    cacheItem.HasConnection = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Determines whether the job configuration has been loaded into the meta presenter.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if loaded; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPresenterLoaded(string jobId, string hashCode)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Func<bool> operation = () =>
            {
                // Only a true result is cached; false is asked of the service again on every call.
                if (!cacheItem.PresenterLoaded)
                {
                    cacheItem.PresenterLoaded = _presenter.IsPresenterLoaded(jobId, hashCode);
                }
                return cacheItem.PresenterLoaded;
            };
            try
            {
                return operation();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return operation();
            }
        }

        /// <summary>
        /// Returns a list of supported imports that can occur for the system represented by the meta presenter.
        /// </summary>
        /// <returns></returns>
        public List<SystemImport> GetSupportedImports(string jobId, string hashCode)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Func<List<SystemImport>> operation = () =>
            {
                // Null means not fetched yet. An empty list from the service is cached as is.
                if (cacheItem.SupportedImports == null)
                {
                    cacheItem.SupportedImports = _presenter.GetSupportedImports(jobId, hashCode);
                }
                return cacheItem.SupportedImports;
            };
            try
            {
                return operation();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return operation();
            }
        }

        /// <summary>
        /// Gets the type of the import.
        /// </summary>
        /// <returns></returns>
        public string GetImportType(string jobId, string hashCode)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Func<string> operation = () =>
            {
                // Null or empty means unknown, so an empty value returned by the service is
                // fetched again on each call.
                if (string.IsNullOrEmpty(cacheItem.ImportType))
                {
                    cacheItem.ImportType = _presenter.GetImportType(jobId, hashCode);
                }
                return cacheItem.ImportType;
            };
            try
            {
                return operation();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return operation();
            }
        }

        /// <summary>
        /// Sets the type of the import.
        /// </summary>
        /// <param name="importType">Type of the import.</param>
        public void SetImportType(string jobId, string hashCode, string importType)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Action action = () => 
            {
                _presenter.SetImportType(jobId, hashCode, importType);
                cacheItem.ImportType = importType;
                cacheItem.Views = null;
                cacheItem.FieldDescriptions = null;
            };

            try
            {
                // An unchanged import type skips the service and keeps the cached views and field
                // descriptions. A new type clears them because they depend on it.
                if (cacheItem.ImportType != importType)
                {
                    action();
                }
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                // The retry runs the action without the equality check.
                action();
            }
        }

        /// <summary>
        /// Perform processing in the <see cref="IConnectorMetaPresenter" /> to determine the set
        /// of views that need to be configured for input by the user.
        /// </summary>
        /// <returns></returns>
        public List<RecordAttributes> Views(string jobId, string hashCode)
        {
            
            var cacheItem = GetCacheItem(jobId, hashCode);
            Func<List<RecordAttributes>> operation = () =>
            {
                if (cacheItem.Views == null)
                {
                    cacheItem.Views = _presenter.Views(jobId, hashCode);
                }
                return cacheItem.Views;
            };
            try
            {
                return operation();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return operation();
            }
        }

        /// <summary>
        /// Returns a list of record attributes with the descriptions
        /// of the fields. If any fields are excluded (hidden) by the
        /// meta presenter those views are not returned.
        /// </summary>
        /// <param name="viewId">The view identifier.</param>
        /// <returns></returns>
        public RecordAttributes GetFieldDescriptions(string jobId, string hashCode, string viewId)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Func<RecordAttributes> operation = () =>
            {
                // Only one view's field descriptions are cached. Asking for A, B, then A makes
                // three service calls.
                if (cacheItem.FieldDescriptions == null || cacheItem.FieldDescriptions.Id != viewId)
                {
                    cacheItem.FieldDescriptions = _presenter.GetFieldDescriptions(jobId, hashCode, viewId);
                }
                return cacheItem.FieldDescriptions;
            };
            try
            {
                return operation();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return operation();
            }
        }

        /// <summary>
        /// Takes the transform definition (job) and sets its property rules descriptions.
        /// The cached views and field descriptions are refreshed afterwards.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="transformDefinition">The transform definition.</param>
        /// <param name="options">The reader options.</param>
        /// <param name="optionValues">The option values.</param>
        public void ValidateSettings(string jobId, TransformDefinition transformDefinition, List<ReaderOption> options, string[] optionValues)
        {
            Action action = () =>
            {
                _presenter.ValidateSettings(jobId, transformDefinition, options, optionValues);

                // Looked up after the service call, using the definition's hash code. Views are
                // refreshed only once an import type is set, and field descriptions only for the
                // view already cached.
                var cacheItem = GetCacheItem(jobId, transformDefinition.HashCode);
                if (!string.IsNullOrEmpty(cacheItem.ImportType))
                {
                    cacheItem.Views = _presenter.Views(jobId, transformDefinition.HashCode);
                    if (cacheItem.FieldDescriptions != null)
                    {
                        cacheItem.FieldDescriptions = _presenter.GetFieldDescriptions(jobId, transformDefinition.HashCode, cacheItem.FieldDescriptions.Id);
                    }
                }
            };
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // If the job has no entry yet, GetCacheItem creates one. That entry has no
                // SystemId, so no create is replayed.
                TryRestartException(ex, GetCacheItem(jobId, transformDefinition.HashCode));
                action();
            }
        }

        /// <summary>
        /// Closes the meta presenter.
        /// </summary>
        public void CloseMetaPresenter(string jobId, string hashCode)
        {
            var cacheItem = GetCacheItem(jobId, hashCode);
            Action operation = () =>
            {
                // The cache entry is removed only after the service accepts the close.
                _presenter.CloseMetaPresenter(jobId, hashCode);
                RemoveCacheItem(jobId, hashCode);
            };
            try
            {
                operation();
            }
            catch (Exception ex)
            {
                // Any error here, including a failed reconnect, is swallowed, so closing does not
                // throw.
                try {
                    TryRestartException(ex, cacheItem);
                    operation();
                }
                catch {}
            }
        }

        /// <summary>
        /// Closes the presenters by jobId, typically called when the service attempts to cancel a given job.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        public void ClosePresentersByJob(string jobId)
        {
            Action operation = () =>
            {
                _presenter.ClosePresentersByJob(jobId);
                RemoveAllByJob(jobId);
            };
            try
            {
                operation();
            }
            catch (Exception ex)
            {
                try
                {
                    // First throws when no cached item has this jobId; the catch below swallows
                    // it. In that case no reconnect is tried and the cache is left untouched.
                    var cacheItem = _proxyCache.Values.First(x => x.JobId == jobId);
                    if (cacheItem != null)
                    {
                        TryRestartException(ex, cacheItem);
                        operation();
                    }
                }
                // errors while closing are ignored
                catch (Exception) { }
            }
        }
        #endregion

        #region Proxy 

        /// <summary>
        /// Either the channel is rebuilt or an exception leaves this method. Non-restart errors go
        /// through ReGenerateException. A restart-type failure while reconnecting rethrows the
        /// original error, and any other failure propagates as is.
        /// </summary>
        private void TryRestartException(Exception ex)
        {
            if (_proxy.ShouldRestart(ex))
            {
                // rethrow an exception if something else happened
                try
                {
                    _presenter = _proxy.TryRestartConnection();
                }
                catch (Exception e)
                {
                    if (_proxy.ShouldRestart(e))
                    {
                        ServiceProxy.ReGenerateException(ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            else
            {
                ServiceProxy.ReGenerateException(ex);
            }
        }

        /// <summary>
        /// Also reconnects for any exception when the item was never connected, not only for
        /// restart-type errors. It then replays the create call and reapplies the import type so
        /// the service's state matches the cache. Views are refreshed; field descriptions are kept.
        /// </summary>
        private void TryRestartException(Exception ex, MetaPresenterProxyCache cacheItem)
        {
            if (_proxy.ShouldRestart(ex) || !cacheItem.HasConnection)
            {
                try
                {
                    _presenter = _proxy.TryRestartConnection();

                    if (CanRestartMetaPresenter(cacheItem))
                    {
                        switch (cacheItem.CacheType)
                        {
                            case ProxyCacheType.Connector:
                                _presenter.CreateMetaPresenter(cacheItem.JobId, cacheItem.HashCode, cacheItem.SystemId, cacheItem.ConnectorType);
                                break;
                            case ProxyCacheType.Writer:
                                _presenter.CreateWriterPresenter(cacheItem.JobId, cacheItem.HashCode, cacheItem.SystemConnector, cacheItem.WriterType);
                                break;
                        }
                        cacheItem.HasConnection = true;
                    }

                    if (!string.IsNullOrEmpty(cacheItem.ImportType))
                    {
                        _presenter.SetImportType(cacheItem.JobId, cacheItem.HashCode, cacheItem.ImportType);
                        cacheItem.Views = _presenter.Views(cacheItem.JobId, cacheItem.HashCode);
                    }
                }
                catch (Exception e)
                {
                    if (_proxy.ShouldRestart(e))
                    {
                        ServiceProxy.ReGenerateException(ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            else
            {
                ServiceProxy.ReGenerateException(ex);
            }
        }

        /// <summary>
        /// A create can be replayed only when JobId and SystemId are non-empty. Only
        /// CreateMetaPresenter sets SystemId.
        /// </summary>
        private static bool CanRestartMetaPresenter(MetaPresenterProxyCache cacheItem)
        {
            return !(string.IsNullOrEmpty(cacheItem.JobId) || string.IsNullOrEmpty(cacheItem.SystemId));
        }

        /// <summary>
        /// Even plain reads add an entry, so the cache grows until CloseMetaPresenter or
        /// ClosePresentersByJob removes it.
        /// </summary>
        private PresenterClientProxy.MetaPresenterProxyCache GetCacheItem(string jobId, string hashCode)
        {
            string cacheKey = GenerateCacheKey(jobId, hashCode);
            if (!_proxyCache.ContainsKey(cacheKey))
            {
                _proxyCache.Add(cacheKey, new MetaPresenterProxyCache(){JobId = jobId, HashCode = hashCode});
            }
            return _proxyCache[cacheKey];
        }

        private void RemoveCacheItem(string jobId, string hashCode)
        {
            string cacheKey = GenerateCacheKey(jobId, hashCode);
            _proxyCache.Remove(cacheKey);
        }

        private void RemoveAllByJob(string jobId)
        {
            // Job "12" gives the prefix "12-", which matches keys such as "12-abc" and "12-".
            string cacheKey = GenerateCacheKey(jobId, string.Empty);
            foreach (string key in _proxyCache.Keys.ToList())
            {
                if (key.StartsWith(cacheKey))
                {
                    _proxyCache.Remove(key);
                }
            }
        }

        /// <summary>
        /// jobId "12" with hashCode "abc" gives "12-abc".
        /// </summary>
        private string GenerateCacheKey(string jobId, string hashCode)
        {
            return jobId + "-" + hashCode;
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PresenterClientProxy"/> class.
        /// </summary>
        /// <param name="proxy">The service proxy.</param>
        public PresenterClientProxy(IServiceProxy proxy)
        {
            this._proxy = proxy;
            // ServiceProxy's constructor has already built the channel, so this returns that
            // channel.
            this._presenter = _proxy.OpenClient();
        }
        
    }
}
