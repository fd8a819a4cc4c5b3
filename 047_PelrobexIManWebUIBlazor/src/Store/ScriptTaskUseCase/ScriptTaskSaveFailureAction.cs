/*
 * Immutable message pairing a transform hash with error text for a failed script-task save. Both
 * are set once in the constructor and only read afterwards.
 */
using System;
namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase
{
	public class ScriptTaskSaveFailureAction
	{
		private readonly String transformHash;
		private readonly String errorMessage;

		public ScriptTaskSaveFailureAction(String transformHash, String errorMessage)
		{
		    this.transformHash = transformHash;
		    this.errorMessage = errorMessage;
		}

		public String TransformHash => transformHash;
		public String ErrorMessage => errorMessage;
	}
}
