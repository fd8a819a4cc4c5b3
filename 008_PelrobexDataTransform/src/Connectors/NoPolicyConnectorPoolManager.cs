using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Connectors
{
    /// <summary>
    /// This pool creator has no policies other than:
    /// 1. ensuring object handed back are disposed
    /// 2. maintaining the same object throughout the transformation to ensure transaction capabilities
    /// </summary>
    /// <typeparam name="T">Connector type which will be a Reader or Writer.</typeparam>
    public class NoPolicyConnectorPoolManager<T> : IConnectorPoolManager<T>
        where T : class
    {
        private NoPolicyConnectorPool<T> _pool;

        public NoPolicyConnectorPoolManager(ConnectorLoadDelegate<T> connectorLoadDelegate)
        {
            _pool = new NoPolicyConnectorPool<T>(connectorLoadDelegate);
        }

        public T LoadConnector(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode)
        {
            // Every call loads a new connector from the inner pool.
            return _pool.Get(tfmDef, systemConnectorDTO, designMode).Item;
        }

        public void ReturnConnector(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, T connector)
        {
            // The returned connector is disposed, not cached.
            _pool.Return(systemConnectorDTO, connector);
        }
    }
}
