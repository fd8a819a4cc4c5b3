/*
 * Immutable message holding one transform hash. SystemConnectorEffects answers it by fetching the
 * connector setup for that hash.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class LoadSystemConnectorSetupAction
	{
		private readonly String transformHash;

		public LoadSystemConnectorSetupAction(String transformHash)
		{
		    this.transformHash = transformHash;
		}

		public String TransformHash => transformHash;
	}
}
