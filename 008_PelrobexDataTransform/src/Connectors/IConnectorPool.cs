/*
 * Pool of connectors of reference type T. Get hands out a pooled item wrapper, and Return takes
 * back the bare connector.
 */
namespace Pelrobex.Data.Transform.Connectors;

using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

internal interface IConnectorPool<T> where T : class
{
    ConnectorObjectPoolItem<T> Get(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode);
    void Return(SystemConnectorDTO systemConnectorDTO, T item);
}
