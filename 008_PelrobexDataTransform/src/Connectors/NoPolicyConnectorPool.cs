using System;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Connectors
{
    /// <summary>
    /// Handles creating and disposing connector items however 
    /// does nothing to maintain or cache objects between requests.
    /// </summary>
    /// <typeparam name="T">Connector type, which will be a Reader or a Writer.</typeparam>
    internal class NoPolicyConnectorPool<T>
       : IConnectorPool<T>
       where T : class
    {
        private readonly ConnectorLoadDelegate<T> _connectorLoadDelegate;

        public NoPolicyConnectorPool(ConnectorLoadDelegate<T> connectorLoadDelegate)
        {
            _connectorLoadDelegate = connectorLoadDelegate;
        }

        /// <summary>
        /// Loads a new connector on every request.
        /// </summary>
        public ConnectorObjectPoolItem<T> Get(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode)
        {
            return new ConnectorObjectPoolItem<T>
            {
                SystemId = systemConnectorDTO.SystemId,
                Item = ConnectorLoadDelegateHandler.Load(_connectorLoadDelegate, tfmDef, systemConnectorDTO, designMode)
            };
        }

        public void Return(SystemConnectorDTO systemConnectorDTO, T item)
        {
            // The returned connector is disposed at once and never reused.
            if (item is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
