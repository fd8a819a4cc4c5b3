/*
 * Loads connectors of reference type T for a transform and system connector, and takes them back
 * through ReturnConnector.
 */
namespace Pelrobex.Data.Transform.Connectors;

using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

public interface IConnectorPoolManager<T> where T : class
{
    T LoadConnector(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool designMode);

    void ReturnConnector(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, T connector);
}
