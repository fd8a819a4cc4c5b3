/*
 * Signature for creating a connector of type T from an assembly name and transform settings.
 */
namespace Pelrobex.Data.Transform.Connectors;

using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

public delegate T ConnectorLoadDelegate<T>(string assemblyName, TransformDefinition tfmDef,
    SystemConnectorDTO systemConnectorDTO, bool designMode);
