/*
 * Immutable message holding one transform hash. SystemConnectorEffects turns it into a POST to the
 * refresh-metadata endpoint.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class RefreshSystemConnectorMetaDataAction
	{
		private readonly String transformHash;

		public RefreshSystemConnectorMetaDataAction(String transformHash)
		{
		    this.transformHash = transformHash;
		}

		public String TransformHash => transformHash;
	}
}
