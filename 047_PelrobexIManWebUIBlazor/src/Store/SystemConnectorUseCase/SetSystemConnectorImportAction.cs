/*
 * Immutable message pairing a transform hash with an import id. SystemConnectorEffects posts both
 * and, when the save succeeds, dispatches a field-map reload.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class SetSystemConnectorImportAction
	{
		private readonly String transformHash;
		private readonly String importId;

		public SetSystemConnectorImportAction(String transformHash, String importId)
		{
		    this.transformHash = transformHash;
		    this.importId = importId;
		}

		public String TransformHash => transformHash;
		public String ImportId => importId;
	}
}
