/*
 * Immutable message pairing a transform hash with a ScriptTask object. The constructor stores both
 * references, and the two properties only read them back, so the task object itself is not copied.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase
{
	public class LoadScriptTaskSuccessAction
	{
		private readonly String transformHash;
		private readonly ScriptTask scriptTask;

		public LoadScriptTaskSuccessAction(String transformHash, ScriptTask scriptTask)
		{
		    this.transformHash = transformHash;
		    this.scriptTask = scriptTask;
		}

		public String TransformHash => transformHash;
		public ScriptTask ScriptTask => scriptTask;
	}
}
