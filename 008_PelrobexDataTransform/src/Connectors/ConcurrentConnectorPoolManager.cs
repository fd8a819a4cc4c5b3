/*
 * Hands out connectors from per-key pools held in a thread-safe dictionary, creating a key's pool
 * on its first request. Keys are the job id plus the transform id, except for Sage200 connectors,
 * which share one pool per SystemId across jobs and transforms. Callers hand each connector back
 * through ReturnConnector with the same transform and connector settings so it reaches the same
 * pool.
 */
using System.Collections.Concurrent;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Connectors
{
    internal class ConcurrentConnectorPoolManager<T> : IConnectorPoolManager<T>
        where T : class
    {
        private readonly ConnectorLoadDelegate<T> _connectorLoadDelegate;

        private readonly ConcurrentDictionary<string, IConnectorPool<T>> _cachedConnectors =
            new ConcurrentDictionary<string, IConnectorPool<T>>();

        public ConcurrentConnectorPoolManager(ConnectorLoadDelegate<T> connectorLoadDelegate)
        {
            _connectorLoadDelegate = connectorLoadDelegate;
        }

        public T LoadConnector(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode)
        {
            var itemCacheKey = GetCacheKey(tfmDef, systemConnectorDTO);

            IConnectorPool<T> cachedConnector;
            var cacheExists = _cachedConnectors.TryGetValue(itemCacheKey, out cachedConnector);

            if (!cacheExists)
            {
                // The pool size comes from TryGetCachePolicy: 1 lease for a Sage200 connector, 3
                // for any other.
                cachedConnector = TryGetCachePolicy(tfmDef, systemConnectorDTO, out var maxConnectors)
                    ? new ConnectorObjectPool<T>(maxConnectors, _connectorLoadDelegate)
                    : (IConnectorPool<T>) new NoPolicyConnectorPool<T>(_connectorLoadDelegate);

                // If another thread stored a pool for this key first, GetOrAdd returns that pool
                // and the one built here is dropped, so every caller shares one pool per key.
                cachedConnector = _cachedConnectors.GetOrAdd(itemCacheKey, cachedConnector);
            }

            var item = cachedConnector.Get(tfmDef, systemConnectorDTO, designMode);
            return item.Item;
        }

        public void ReturnConnector(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, T connector)
        {
            var itemCacheKey = GetCacheKey(tfmDef, systemConnectorDTO);

            // With no pool under this key, the connector is neither pooled nor disposed here.
            if (!_cachedConnectors.TryGetValue(itemCacheKey, out var cachedConnector))
            {
                return;
            }

            cachedConnector.Return(systemConnectorDTO, connector);
        }

        private string GetCacheKey(TransformDefinition tfmDef, SystemConnectorDTO connector)
        {
            // Example: job "J1" with transform 4 gives the key "J1-4".
            return !Sage200Util.IsSage200Connector(connector)
                ? tfmDef.JobDefinition.JobId + "-" + tfmDef.TransformId
                : connector.SystemId;
        }

        private bool TryGetCachePolicy(TransformDefinition tfmDef, SystemConnectorDTO connector, out int maxInstances)
        {
            maxInstances = Sage200Util.IsSage200Connector(connector) ? 1 : 3;
            return true;
        }
    }
}
