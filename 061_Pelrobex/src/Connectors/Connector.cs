using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.JobDefinition;
using Pelrobex.InternalServices.MetaData.Client;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Factory interface for creating a concrete instance of an implementation of a Connector.
    /// </summary>
    public delegate Connector GetConnector(string assembly);
}
