/*
 * Immutable message pairing a transform hash with an integer update-operation code.
 * SystemConnectorEffects sends both in an update-operation request.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class UpdateSystemConnectorOperationAction
	{
		private readonly String transformHash;
		private readonly Int32 updateOperation;

		public UpdateSystemConnectorOperationAction(String transformHash, Int32 updateOperation)
		{
		    this.transformHash = transformHash;
		    this.updateOperation = updateOperation;
		}

		public String TransformHash => transformHash;
		public Int32 UpdateOperation => updateOperation;
	}
}
