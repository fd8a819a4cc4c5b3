/*
 * Immutable message pairing a transform hash with a system id. SystemConnectorEffects posts both
 * and, when the save succeeds, dispatches a field-map reload.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class SetSystemConnectorSystemAction
	{
		private readonly String transformHash;
		private readonly String systemId;

		public SetSystemConnectorSystemAction(String transformHash, String systemId)
		{
		    this.transformHash = transformHash;
		    this.systemId = systemId;
		}

		public String TransformHash => transformHash;
		public String SystemId => systemId;
	}
}
