/*
 * Checkbox for one boolean field of a lookup entry; each change is stored through SetBoolValue and
 * then reported to the parent through ValueChanged.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
		public partial class LookupTableCheckboxFieldControl : ComponentBase
		{
				#region Parameters ------------------------------------
				[Parameter] public LookupEntryDto? Entry { get; set; }
				[Parameter] public int FieldIndex { get; set; } = default!;
				[Parameter] public bool IsReadOnly { get; set; } = false;
				[Parameter] public EventCallback<bool> ValueChanged { get; set; } = default!;

				[Parameter] public string Label { get; set; } = string.Empty;
				[Parameter] public BooleanFieldDefinitionDto? FieldDefinition { get; set; }
				#endregion Parameters

				#region Parameterised Properties ---------------------
				protected bool Value { get; set; }
				#endregion Parameterised Properties

				#region Event Handlers ---------------------------------
				/// <summary>
				/// Checkbox events take the same path as any other value change.
				/// </summary>
				protected async Task OnCheckboxValueChanged(bool value)
				{
						await OnValueChanged(value);
				}

				protected async Task OnValueChanged(bool value)
				{
						// Stored before the callback runs, so the component's own value is already
						// updated when the parent handles the event.
						SetBoolValue(value);
						await ValueChanged.InvokeAsync(value);
				}
				#endregion Event Handlers
		}
}
