/*
 * Wraps a remote meta-presenter service with a per-presenter cache, so that repeated reads are
 * answered locally and a lost service session can be rebuilt. Each public call looks up or creates
 * a cache entry keyed on job id and hash code. It then runs a lambda that consults the cache or
 * forwards to the current presenter, and on an exception calls TryRestartException before running
 * the same lambda once more. TryRestartException asks the ConnectorMetaPresenterProxy for a fresh
 * channel and replays CreateMetaPresenter, SetImportType and Views from the cached entry, so the
 * new session is put back into the state this client last set. Changing the system or the import
 * type clears the cached data that depended on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Pelrobex.Connectors;
using Pelrobex.DataService;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Implements the presenter interface itself, so callers can use it in place of a direct
    /// presenter; the presenter it forwards to is replaced whenever the connection is restarted.
    /// </summary>
    class ConnectorMetaPresenterClientProxy : IConnectorMetaPresenter
    {
        #region MetaPresenterProxyCache
        /// <summary>
        /// Records what one presenter has been told and what it has returned; JobId and HashCode
        /// are set once when the entry is created, and the other members are filled lazily or reset
        /// by CreateMetaPresenter and SetImportType.
        /// </summary>
        private class MetaPresenterProxyCache
        {            
            /// <summary>
            /// The job that this presenter is loaded in
            /// </summary>
            public string JobId { get; set; }
            
            /// <summary>
            /// The has code for the presenter
            /// </summary>
            public string HashCode { get; set; }

            /// <summary>
            /// The connector type of the presenter
            /// </summary>
            public ConnectorEssence ConnectorType { get; set; }

            /// <summary>
            /// The system id the presnter is connected to
            /// </summary>
            public string SystemId { get; set; }

            /// <summary>
            /// MetaPresenter has connection to source
            /// </summary>
            public bool HasConnection {get; set;}

            /// <summary>
            /// Does the Presenter exist
            /// </summary>
            public bool PresenterLoaded { get; set; }

            /// <summary>
            /// The collection of supported imports
            /// </summary>
            public List<SystemImport> SupportedImports { get; set; }

            /// <summary>
            /// The current import type
            /// </summary>
            public string ImportType { get; set; }

            /// <summary>
            /// The list of generated views
            /// </summary>
            public List<RecordAttributes> Views { get; set; }

            /// <summary>
            /// The field description of the current view
            /// </summary>
            public RecordAttributes FieldDescriptions { get; set; }
        }
        #endregion

        #region fields
        private readonly ConnectorMetaPresenterProxy _proxy;
        /// <summary>
        /// Fetched on the first GetLoadedInstance call and kept for the lifetime of this object, so
        /// later calls return it regardless of the language argument.
        /// </summary>
        private ConnectorFactoryInstance _factoryInstance = null;

        // this stores the references to the presenters the client generates so it can restore
        // the current state if the service instance is lost
        private Dictionary<string, MetaPresenterProxyCache> _proxyCache = new Dictionary<string, MetaPresenterProxyCache>();

        /// <summary>
        /// Not readonly because TryRestartException replaces it with the channel returned by the
        /// restarted proxy.
        /// </summary>
        private IConnectorMetaPresenter _presenter;
        #endregion

        #region constructors
        public ConnectorMetaPresenterClientProxy(ConnectorMetaPresenterProxy proxy, IConnectorMetaPresenter presenter)
        {
            _proxy = proxy;
            _presenter = presenter;
        }
        #endregion

        #region IConnectorMetaPresenter members
        /// <summary>
        /// From the IConnectorMetaPresenter interface - get a loaded instance of the IConnectorFactoryInstance
        /// </summary>
        /// <returns></returns>
        public ConnectorFactoryInstance GetLoadedInstance(string language)
        {
            if (_factoryInstance == null)
            {
                _factoryInstance = _presenter.GetLoadedInstance(language);
            }
            return _factoryInstance;
        }

        /// <summary>
        /// Forwards to the service only when the system id differs from the cached one or no
        /// connection has been recorded, so repeated calls for the same system do nothing.
        /// </summary>
        public void CreateMetaPresenter(string jobId, string hashCode, string systemId, ConnectorEssence connectorType)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);

            Action createPresenter = () =>
            {
                _presenter.CreateMetaPresenter(jobId, hashCode, systemId, connectorType);
                cacheItem.SystemId = systemId;
                cacheItem.ConnectorType = connectorType;

                // invalidate any cached data
                cacheItem.SupportedImports = null;
                cacheItem.ImportType = string.Empty;
                cacheItem.Views = null;
                cacheItem.FieldDescriptions = null;
                cacheItem.HasConnection = false;
            };

            try
            {
                // For example, a first call with system "A" finds SystemId null and creates the
                // presenter; a second call with "A" skips; a call with "B" recreates it and clears
                // the cached imports, import type, views and fields.
                if ((cacheItem.SystemId != systemId) || (!cacheItem.HasConnection))
                {
                    createPresenter();
                    // Set after the lambda, which itself resets HasConnection to false, so the
                    // flag ends up true only when the remote call returned normally.
                    cacheItem.HasConnection = true;
                }
            }
            catch (Exception ex)
            {
                // Only restartable faults are retried here; system id and connector type are
                // stored first so that the restart replays the presenter for the requested system
                // rather than the previously cached one.
                if (_proxy.ShouldRestart(ex))
                {
                    cacheItem.SystemId = systemId;
                    cacheItem.ConnectorType = connectorType;
                    TryRestartException(ex, cacheItem);
                    createPresenter();
                }
                else
                {
                    // Marks the entry disconnected so that the next call attempts creation again.
                    cacheItem.HasConnection = false;
                    throw;
                }
            }
        }

        public bool IsPresenterLoaded(string jobId, string hashCode)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);

            Func<bool> checkPresenter = () =>
            {
                // Only a true answer is cached; a false result is queried again on every call, so
                // a presenter that loads later is noticed.
                if (!cacheItem.PresenterLoaded)
                {
                    cacheItem.PresenterLoaded = _presenter.IsPresenterLoaded(jobId, hashCode);
                }

                return cacheItem.PresenterLoaded;
            };

            try
            {
                return checkPresenter();
            }
            catch (Exception ex)
            {
                // Any exception goes to TryRestartException, which throws a wrapped error unless
                // the fault is restartable or the entry has no recorded connection; the lambda
                // then runs once more against the new presenter, and a second failure propagates.
                TryRestartException(ex, cacheItem);
                return checkPresenter();
            }
        }

        public List<SystemImport> GetSupportedImports(string jobId, string hashCode)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);
            Func<List<SystemImport>> getImports = () =>
            {
                // Null means not fetched yet or invalidated; an empty list returned by the service
                // stays cached.
                if (cacheItem.SupportedImports == null)
                {
                    cacheItem.SupportedImports = _presenter.GetSupportedImports(jobId, hashCode);
                }
                return cacheItem.SupportedImports;
            };

            try
            {
                return getImports();                
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return getImports();
            }
        }

        public string GetImportType(string jobId, string hashCode)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);
            Func<string> importType = () =>
            {
                // An empty string counts as unset, so an empty import type returned by the service
                // is fetched again on the next call.
                if (string.IsNullOrEmpty(cacheItem.ImportType))
                {
                    cacheItem.ImportType = _presenter.GetImportType(jobId, hashCode);
                }
                return cacheItem.ImportType;
            };

            try
            {
                return importType();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return importType();
            }
        }

        public void SetImportType(string jobId, string hashCode, string importType)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);
            Action setType = () =>
            {
                _presenter.SetImportType(jobId, hashCode, importType);
                cacheItem.ImportType = importType;

                // invalidate any cached data
                cacheItem.Views = null;
                // Views and field descriptions depend on the import type, so they are dropped to
                // force a refetch.
                cacheItem.FieldDescriptions = null;
            };

            try
            {
                // Skips the remote call when the type is unchanged, which keeps the cached views
                // and fields.
                if (cacheItem.ImportType != importType)
                {
                    setType();
                }
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                // The retry runs without the comparison: the restart replays the previously cached
                // import type, and this call then applies the requested one.
                setType();
            }
        }

        public List<RecordAttributes> Views(string jobId, string hashCode)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);
            Func<List<RecordAttributes>> getViews = () =>
            {
                if (cacheItem.Views == null)
                {
                    cacheItem.Views = _presenter.Views(jobId, hashCode);
                }
                return cacheItem.Views;
            };

            try
            {
                return getViews();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);
                return getViews();
            }
        }

        public RecordAttributes GetFieldDescriptions(string jobId, string hashCode, string viewId)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);

            Func<RecordAttributes> getFnieldDescriptions = () =>
                {
                    // Only one view's field descriptions are kept, so asking for view 1, then 2,
                    // then 1 makes three remote calls.
                    if ((cacheItem.FieldDescriptions == null) || (cacheItem.FieldDescriptions.Id != viewId))
                    {
                        cacheItem.FieldDescriptions = _presenter.GetFieldDescriptions(jobId, hashCode, viewId);
                    }            

                    return cacheItem.FieldDescriptions;
                };

            try
            {                
                return getFnieldDescriptions();
            }
            catch (Exception ex)
            {
                TryRestartException(ex, cacheItem);                
                return getFnieldDescriptions();
            }
        }

        public void CloseMetaPresenter(string jobId, string hashCode)
        {
            MetaPresenterProxyCache cacheItem = GetCacheItem(jobId, hashCode);
            Action closePresenter = () =>
            {
                _presenter.CloseMetaPresenter(jobId, hashCode);
                // The entry is removed only after the service call succeeds.
                RemoveCacheItem(jobId, hashCode);
            };

            try
            {
                closePresenter();
            }
            catch (Exception ex)
            {
                // there is nothing to be gained from restarting a presenter that is going to 
                // be removed anyway
                try
                {
                    // Failures of the restart or of the second close attempt are swallowed, so
                    // this method never throws; if the retry fails, the cache entry stays.
                    TryRestartException(ex, cacheItem);
                    closePresenter();
                }
                catch
                {
                }
            }
        }

        public void ClosePresentersByJob(string jobId)
        {
            Action closePresenter = () =>
            {
                _presenter.ClosePresentersByJob(jobId);
                RemoveAllByJob(jobId);
            };

            try
            {
                closePresenter();
            }
            catch (Exception ex)
            {
                // there is nothing to be gained from restarting presenters that are going to 
                // be removed anyway. However we need a valid presenter account to attempt
                // close them so we take and finger and retry
                try
                {
                    // Any entry of the job serves to drive the restart, because
                    // TryRestartException needs one to decide and replay; when the job has no
                    // cached entry, First throws and the empty catch ends the attempt.
                    MetaPresenterProxyCache cacheItem = _proxyCache.Values.First(x => x.JobId == jobId);
                    if (cacheItem != null)
                    {
                        TryRestartException(ex, cacheItem);
                        closePresenter();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Reconnects when the proxy classes the fault as restartable or this entry never recorded
        /// a connection; otherwise ReGenerateException throws a wrapped exception.
        /// </summary>
        private void TryRestartException(Exception ex, MetaPresenterProxyCache cacheItem)
        {
            if (_proxy.ShouldRestart(ex) || (!cacheItem.HasConnection))
            {
                // restart connection
                // this should repopulate any cached presenter data as part of the connection opening process!
                try
                {
                    // State is replayed in dependency order, because the presenter must exist
                    // before its import type is set; Views is called to regenerate the views on
                    // the new session, and its result is discarded in favour of the cached list.
                    _presenter = _proxy.TryRestartConnection();
                    if (!string.IsNullOrEmpty(cacheItem.JobId))
                    {
                        _presenter.CreateMetaPresenter(cacheItem.JobId, cacheItem.HashCode, cacheItem.SystemId, cacheItem.ConnectorType);
                        cacheItem.HasConnection = true;
                    }
                    if (!string.IsNullOrEmpty(cacheItem.ImportType))
                    {
                        _presenter.SetImportType(cacheItem.JobId, cacheItem.HashCode, cacheItem.ImportType);
                    }
                    if (!string.IsNullOrEmpty(cacheItem.HashCode))
                    {
                        _presenter.Views(cacheItem.JobId, cacheItem.HashCode);
                    }
                }
                catch (Exception restartEx)
                {
                    // if we cannot successfully reopen the client we have to regenerate the exception 
                    // unless the exception is one of our Exceptions passed through from the actual connector
                    if (_proxy.ShouldRestart(restartEx))
                    {
                        // If the restart itself fails with a restartable fault, the original
                        // exception is wrapped and thrown; other restart errors propagate
                        // unchanged.
                        ConnectorMetaPresenterProxy.ReGenerateException(ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            else
            {
                ConnectorMetaPresenterProxy.ReGenerateException(ex);
            }
        }

        /// <summary>
        /// Creates entries on first lookup, so every public call, even a read, leaves an entry
        /// behind until a close removes it.
        /// </summary>
        private MetaPresenterProxyCache GetCacheItem(string jobId, string hashCode)
        {
            string cacheKey = GenerateCacheKey(jobId, hashCode);
            if (!_proxyCache.ContainsKey(cacheKey))
            {
                _proxyCache.Add(cacheKey, new MetaPresenterProxyCache() { JobId = jobId, HashCode = hashCode });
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
            // Builds the prefix "jobId-" and removes each key that starts with it; the keys are
            // copied to a list first because the dictionary cannot be modified while its keys are
            // being enumerated.
            string cacheKey = GenerateCacheKey(jobId, string.Empty);
            foreach (string key in _proxyCache.Keys.ToList())
            {
                if (key.StartsWith(cacheKey))
                {
                    _proxyCache.Remove(key);
                }
            }
        }

        private string GenerateCacheKey(string jobId, string hashCode)
        {
            // Joins job and hash with a hyphen, e.g. job "7" and hash "ab" give "7-ab"; an empty
            // hash gives the job prefix used by RemoveAllByJob.
            return jobId + "-" + hashCode;
        }

        #endregion


    }
}
