/*
 * Supplies the connector's version description and comment from resource strings, ignoring the
 * language argument passed to either method.
 */
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Description of the connector version.
    /// </summary>
    public class ConnectorVersion : IConnectorVersion
    {
        public string Description(string language)
        {
            return SageCRMRsrc.CONNECTOR_VERSION_DESC_72;
        }

        public string Comment(string language)
        {
            return SageCRMRsrc.CONNECTOR_VERSION_COMMENT_72;
        }
    }
}
