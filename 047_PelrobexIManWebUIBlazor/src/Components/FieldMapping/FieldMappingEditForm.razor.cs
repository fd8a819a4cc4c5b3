/*
 * Edit form for one field mapping that adds parameters to FieldMappingEditFormBase for transform
 * hash, record id, multiple values, the log key, and read-only name and type.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.Editor;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

public class FieldMappingEditForm : FieldMappingEditFormBase
{
	private const int LOG_KEY_MIN = 0;
	private const int LOG_KEY_MAX = 99;

	/// <summary>
	/// Built anew on each read from TransformHash, RecordId and the script reference of Scope.
	/// </summary>
	private ScriptValidationContext Context => new()
	{
		TransformHash = TransformHash,
		RecordId = RecordId,
		FieldMap = Scope.ToScriptRef()
	};

	[Parameter] public string? TransformHash { get; set; }
	[Parameter] public string? RecordId { get; set; }

	[Parameter] public bool AllowMultipleValues { get; set; }

	[Parameter] public bool ShowLogKey { get; set; }

	[Parameter] public bool NameReadOnly { get; set; }

	[Parameter] public bool TypeReadOnly { get; set; }

	protected override string? NameError { get; }
}
