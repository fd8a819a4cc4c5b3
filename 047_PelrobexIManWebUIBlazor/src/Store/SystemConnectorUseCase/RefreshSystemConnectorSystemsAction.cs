/*
 * Immutable message holding one transform hash. SystemConnectorEffects answers it by fetching the
 * list of system options for that hash.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class RefreshSystemConnectorSystemsAction
	{
		private readonly String transformHash;

		public RefreshSystemConnectorSystemsAction(String transformHash)
		{
		    this.transformHash = transformHash;
		}

		public String TransformHash => transformHash;
	}
}
