/*
 * Supplies connector version text; Description and Comment both ignore the requested language and
 * return fixed SageCRM resource strings.
 */
using Pelrobex.Connectors.SageCRM;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SageCRM
{
	public class ConnectorVersion : IConnectorVersion
	{
		#region IConnectorVersion Members

		public string Description(string language)
		{
			return SageCRMRsrc.CONNECTOR_VERSION_DESC_72;
		}

		public string Comment(string language)
		{
			return SageCRMRsrc.CONNECTOR_VERSION_COMMENT_72;
		}

		#endregion
	}
}
