/*
 * Immutable message holding a transform hash and error text. PostSetup fills the text from the
 * error response body, the reason phrase, or an exception message.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public class SystemConnectorSaveFailureAction
	{
		private readonly String transformHash;
		private readonly String errorMessage;

		public SystemConnectorSaveFailureAction(String transformHash, String errorMessage)
		{
		    this.transformHash = transformHash;
		    this.errorMessage = errorMessage;
		}

		public String TransformHash => transformHash;
		public String ErrorMessage => errorMessage;
	}
}
