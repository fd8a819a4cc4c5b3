/*
 * Immutable message carrying a transform hash, a record hash and a view id. SystemConnectorEffects
 * posts all three in one request and, when the save succeeds, reloads the field map for the
 * transform hash.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class SetSystemConnectorViewAction
	{
		private readonly String transformHash;
		private readonly String recordHash;
		private readonly String viewId;

		public SetSystemConnectorViewAction(String transformHash, String recordHash, String viewId)
		{
		    this.transformHash = transformHash;
		    this.recordHash = recordHash;
		    this.viewId = viewId;
		}

		public String TransformHash => transformHash;
		public String RecordHash => recordHash;
		public String ViewId => viewId;
	}
}
