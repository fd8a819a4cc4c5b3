/*
 * Immutable message carrying one transform hash, set once in the constructor and read back through
 * TransformHash.
 */
using System;
namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase
{
	public class LoadScriptTaskAction
	{
		private readonly String transformHash;

		public LoadScriptTaskAction(String transformHash)
		{
		    this.transformHash = transformHash;
		}

		public String TransformHash => transformHash;
	}
}
