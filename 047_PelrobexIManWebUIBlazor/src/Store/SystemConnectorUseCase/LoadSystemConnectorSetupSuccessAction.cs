/*
 * Immutable message holding a transform hash and the fetched SystemConnectorSetupDto.
 * SystemConnectorEffects dispatches it after a setup GET completes, and the setup is null if the
 * response body was JSON null.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class LoadSystemConnectorSetupSuccessAction
	{
		private readonly String transformHash;
		private readonly SystemConnectorSetupDto setup;

		public LoadSystemConnectorSetupSuccessAction(String transformHash, SystemConnectorSetupDto setup)
		{
		    this.transformHash = transformHash;
		    this.setup = setup;
		}

		public String TransformHash => transformHash;
		public SystemConnectorSetupDto Setup => setup;
	}
}
