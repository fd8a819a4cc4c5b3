/*
 * Immutable message holding a transform hash and the SystemConnectorSetupDto returned by a
 * successful POST in PostSetup. The setup is null if the response body was JSON null.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class SystemConnectorSetupSavedAction
	{
		private readonly String transformHash;
		private readonly SystemConnectorSetupDto setup;

		public SystemConnectorSetupSavedAction(String transformHash, SystemConnectorSetupDto setup)
		{
		    this.transformHash = transformHash;
		    this.setup = setup;
		}

		public String TransformHash => transformHash;
		public SystemConnectorSetupDto Setup => setup;
	}
}
