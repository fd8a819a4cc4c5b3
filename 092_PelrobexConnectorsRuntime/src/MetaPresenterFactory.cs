/*
 * Creates and caches meta extenders keyed by tenant, job and hash code. Both creation paths check
 * the cache first and build an extender only on a miss: a connector or reader presenter from the
 * addin loader, or a writer presenter chosen by output type. They then push the connector settings
 * when the SystemId differs from the one the extender holds. GetMetaExtender fetches an entry with
 * the same three values, and CloseExtender disposes and removes entries, so every method must
 * receive the same tenant, job id and hash code to reach one entry.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.Connectors.Runtime
{
    public class MetaPresenterFactory : IMetaPresenterFactory
    {
        private readonly ICustomMetaExtender _customConnectorLoader;
        private readonly ITransformWritePresenterLoader _transformWritePresenterLoader;
        private readonly CustomMetaExtenderCache _customMetaExtenderCache;

        public MetaPresenterFactory(ICustomMetaExtender customConnectorLoader, 
                                    ITransformWritePresenterLoader transformWritePresenterLoader, 
                                    CustomMetaExtenderCache customMetaExtenderCache)
        {
            _customConnectorLoader = customConnectorLoader;
            _transformWritePresenterLoader = transformWritePresenterLoader;
            _customMetaExtenderCache = customMetaExtenderCache;
        }

        public Pelrobex.Connectors.ICustomMetaExtender CreateConnectorMetaExtender(string jobId, string hashCode, bool isReader, SystemConnectorDTO systemConnector, ITenantInfo tenantInfo)
        {
            var cacheKey = GenerateCacheKey(jobId, hashCode, tenantInfo);

            if (!_customMetaExtenderCache.TryGetValue(cacheKey, out var extender))
            {
                // Loads the addin model for the assembly named in the connector settings.
                var model = _customConnectorLoader.LoadAddin(systemConnector.Assembly);

                // A missing reader or connector model counts as not implementing a presenter, so
                // the condition becomes false.
                var condition = isReader ? 
                                model.ReaderModel?.ImplementsPresenter ?? false
                                : 
                                model.ConnectorModel?.ImplementsPresenter ?? false;

                // Validates the model before it is used. The message names the assembly and
                // whether a Reader or a Connector was requested.
                ExceptionExtensions.Check<MetaExtenderFactoryException>(condition, 
                                    string.Format(ConnectorsRsrc.META_EXTEND_FACTORY_CONNECTOR_NOT_VALID, systemConnector.Assembly, isReader ? "Reader" : "Connector"));

                var connectorModel = isReader ? model.ReaderModel : model.ConnectorModel;
                extender = _customConnectorLoader.GetExtender(model.ConnectorFile, connectorModel);

                // Cached before settings are applied. If the settings assignment throws, the entry
                // stays in the cache and the next call finds it and tries the assignment again.
                _customMetaExtenderCache.Add(cacheKey, extender);
            }
            // Need to check whether the old connector settings has the same credentials
            var requiresSettingsChange = extender.ConnectorSettings?.SystemId != systemConnector.SystemId;

            if(requiresSettingsChange)
                extender.ConnectorSettings = systemConnector;

            return extender;
        }

        public Pelrobex.Connectors.ICustomMetaExtender CreateWriterExtender(string jobId, string hashCode, SystemConnectorDTO systemConnector, eOutputWriterType writerType, ITenantInfo tenantInfo)
        {
            var cacheKey = GenerateCacheKey(jobId, hashCode, tenantInfo);

            if(!_customMetaExtenderCache.TryGetValue(cacheKey, out var extender))
            {
                // Writer extenders are chosen by output type alone. systemConnector is used only
                // for the settings step below.
                extender = _transformWritePresenterLoader.GetMetaExtender(writerType);
                _customMetaExtenderCache.Add(cacheKey, extender);
            }

            // Need to check whether the old connector settings has the same credentials
            var requiresSettingsChange = extender.ConnectorSettings?.SystemId != systemConnector.SystemId;

            if (requiresSettingsChange)
                extender.ConnectorSettings = systemConnector;


            return extender;
        }

        public bool HasLoadedExtender(string jobId, string hashCode, ITenantInfo tenantInfo)
        {
            // The out value is discarded, because only the presence of the entry matters.
            return _customMetaExtenderCache.TryGetValue(GenerateCacheKey(jobId, hashCode, tenantInfo), out var extender);
        }

        public Pelrobex.Connectors.ICustomMetaExtender GetMetaExtender(string jobId, string hashCode, ITenantInfo tenantInfo)
        {
            var cacheKey = GenerateCacheKey(jobId, hashCode, tenantInfo);

            if (_customMetaExtenderCache.TryGetValue(cacheKey, out var extender))
            {
                return extender;
            }

            // A miss throws instead of returning null.
            throw new MetaExtenderFactoryException(string.Format(ConnectorsRsrc.META_EXTEND_FACTORY_NOT_LOADED, jobId, hashCode));
        }

        public void CloseExtender(string jobId, string hashCode, ITenantInfo tenantInfo)
        {
            var cacheKey = GenerateCacheKey(jobId, hashCode, tenantInfo);

            // Disposes the extender before removing it. The overload that takes a list of hashes
            // does the same for each entry.
            if (_customMetaExtenderCache.TryGetValue(cacheKey, out var extender))
            {
                (extender as IDisposable)?.Dispose();

                _customMetaExtenderCache.Remove(cacheKey);
            }
        }

        public void CloseExtender(string jobId, List<string> hashCodes, ITenantInfo tenantInfo)
        {
            foreach (var hashCode in hashCodes)
            {
                var cacheKey = GenerateCacheKey(jobId, hashCode, tenantInfo);
                // Hash codes with no loaded extender are skipped without error. For the rest, the
                // key is rebuilt by each helper call before disposal and removal.
                var validConnector = HasLoadedExtender(jobId, hashCode, tenantInfo);

                if (validConnector)
                {
                    (GetMetaExtender(jobId, hashCode, tenantInfo) as IDisposable)?.Dispose();

                    _customMetaExtenderCache.Remove(cacheKey);
                }
            }
        }

        private string GenerateCacheKey(string jobId, string hashCode, ITenantInfo tenantInfo )
        {
            // For example, tenant "t1", job "J7" and hash "ab" produce "t1-J7-ab".
            return $"{tenantInfo.Id}-{jobId}-{hashCode}";
        }
    }
}
