/*
 * Immutable message holding a transform hash and error text. SystemConnectorEffects dispatches it
 * when the setup fetch throws, passing the exception's message as the text.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class LoadSystemConnectorSetupFailureAction
	{
		private readonly String transformHash;
		private readonly String errorMessage;

		public LoadSystemConnectorSetupFailureAction(String transformHash, String errorMessage)
		{
		    this.transformHash = transformHash;
		    this.errorMessage = errorMessage;
		}

		public String TransformHash => transformHash;
		public String ErrorMessage => errorMessage;
	}
}
