/*
 * Immutable message pairing a transform hash with error text. Both are set once in the constructor
 * and exposed only through read-only properties.
 */
using System;
namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase
{
	public class LoadScriptTaskFailureAction
	{
		private readonly String transformHash;
		private readonly String errorMessage;

		public LoadScriptTaskFailureAction(String transformHash, String errorMessage)
		{
		    this.transformHash = transformHash;
		    this.errorMessage = errorMessage;
		}

		public String TransformHash => transformHash;
		public String ErrorMessage => errorMessage;
	}
}
