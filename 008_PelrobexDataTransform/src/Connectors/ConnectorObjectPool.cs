/*
 * Pools connectors by SystemId and caps how many can be leased at once with a semaphore sized to
 * the lease limit. Get waits on the semaphore, then under a lock either reuses an idle item with a
 * matching SystemId or loads a new one. Return puts the connector at the front of the idle list
 * and releases the semaphore. A successful Get is balanced by one Return, even with a null
 * connector, or that slot stays taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Connectors
{
    /// <summary>
    /// Pool of connection objects.
    /// </summary>
    /// <typeparam name="T">Connector type, which will be a Reader or a Writer.</typeparam>
    internal class ConnectorObjectPool<T>
        : IConnectorPool<T>
        , IDisposable
        where T : class
    {
        /// <summary>
        /// Idle connectors, most recently returned first; Get removes any item it hands out, so no
        /// item is leased to two callers at once.
        /// </summary>
        private readonly List<ConnectorObjectPoolItem<T>> _objects;
        private readonly int _maxLeases;
        private readonly ConnectorLoadDelegate<T> _connectorLoadDelegate;
        private readonly SemaphoreSlim _semaphore;
        private readonly object _syncLock;

        private bool _disposed;

        public ConnectorObjectPool(int maxLeases, ConnectorLoadDelegate<T> connectorLoadDelegate)
        {
            _semaphore = new SemaphoreSlim(maxLeases);
            _maxLeases = maxLeases;
            _connectorLoadDelegate = connectorLoadDelegate;
            _objects = new List<ConnectorObjectPoolItem<T>>();
            _syncLock = new object();
        }

        public ConnectorObjectPoolItem<T> Get(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode)
        {
            // With a limit of 3, a fourth concurrent caller blocks here until some caller calls
            // Return.
            _semaphore.Wait();

            try
            {
            lock (_syncLock)
            {
                // Only the first idle item with this SystemId is considered.
                var existing = _objects.FirstOrDefault(i => i.SystemId == systemConnectorDTO.SystemId);
                if (existing != null)
                {
                    // Sage200 items are taken out, disposed and reloaded; others are taken
                    // out and handed over as they are.
                    if (Sage200Util.IsSage200Connector(systemConnectorDTO))
                    {
                        // Check Global Connectors - Always make a new instance
                        _objects.Remove(existing);
                        DisposePoolItem(existing);
                        existing.Item = ConnectorLoadDelegateHandler.Load(_connectorLoadDelegate, tfmDef, systemConnectorDTO, designMode);
                    }
                    else
                    {
                        // Remove the record if this item exists meaning that the next time the item is requested that it will be reloaded
                        _objects.Remove(existing);
                    }

                    return existing;
                }

                var newPoolItem = new ConnectorObjectPoolItem<T>
                {
                    SystemId = systemConnectorDTO.SystemId,
                    Item = ConnectorLoadDelegateHandler.Load(_connectorLoadDelegate, tfmDef, systemConnectorDTO, designMode)
                };

                // The count is of idle items, not leases. Example: limit 3 and idle [A, B, C]
                // makes C, the longest idle, get removed and disposed; the new item is returned
                // and idle becomes [A, B].
                var leaseCount = _objects.Count;

                if (leaseCount >= _maxLeases)
                {
                    var last = _objects[leaseCount - 1];
                    _objects.RemoveAt(leaseCount - 1);
                    DisposePoolItem(last);
                }

                return newPoolItem;
            }
            }
            catch
            {
                // A failed load releases the slot taken above, so a failure does not permanently
                // shrink the pool.
                _semaphore.Release();
                throw;
            }
        }

        public void Return(SystemConnectorDTO systemConnectorDTO, T item)
        {
            // A null connector is not kept, but the slot is still released below.
            if (item != null)
            {
                lock (_syncLock)
                {
                    _objects.Insert(0, new ConnectorObjectPoolItem<T>
                    {
                        SystemId = systemConnectorDTO.SystemId,
                        Item = item
                    });
                }
            }

            _semaphore.Release();
        }

        private void DisposePoolItem(ConnectorObjectPoolItem<T> poolItem)
        {
            // Items that are not IDisposable are left alone and keep their reference.
            if (poolItem.Item is IDisposable disposableLease)
            {
                disposableLease.Dispose();
                poolItem.Item = default(T);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once; the finalizer path passes false and does nothing, so pooled connectors
            // are disposed only through Dispose().
            if (disposing & !_disposed)
            {
                _disposed = true;

                _semaphore?.Dispose();

                lock (_syncLock)
                {
                    foreach (var item in _objects)
                    {
                        DisposePoolItem(item);
                    }
                }
            }
        }

        ~ConnectorObjectPool()
        {
            Dispose(false);
        }
    }
}
