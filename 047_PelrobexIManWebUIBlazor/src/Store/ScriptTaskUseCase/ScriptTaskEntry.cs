/*
 * Immutable record of one script task's UI state: the task, loading and saving flags, and an error
 * message. Empty is a shared default whose task and error are null and whose flags are false. The
 * init accessors allow values to be set only at creation or in a with-expression.
 */
using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase
{
	public record ScriptTaskEntry
	{
		public static readonly ScriptTaskEntry Empty = new();

		private readonly ScriptTask scriptTask;
		private readonly Boolean isLoading;
		private readonly Boolean isSaving;
		private readonly String errorMessage;

		public ScriptTask ScriptTask { get => scriptTask; init => scriptTask = value; }
		public Boolean IsLoading { get => isLoading; init => isLoading = value; }
		public Boolean IsSaving { get => isSaving; init => isSaving = value; }
		public String ErrorMessage { get => errorMessage; init => errorMessage = value; }
	}
}
