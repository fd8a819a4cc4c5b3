/*
 * Immutable message pairing a transform hash with a ScriptTask object. Both references are stored
 * once in the constructor and read back through two properties.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase
{
	public class UpdateScriptTaskAction
	{
		private readonly String transformHash;
		private readonly ScriptTask scriptTask;

		public UpdateScriptTaskAction(String transformHash, ScriptTask scriptTask)
		{
		    this.transformHash = transformHash;
		    this.scriptTask = scriptTask;
		}

		public String TransformHash => transformHash;
		public ScriptTask ScriptTask => scriptTask;
	}
}
