using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

/// <summary>
/// Controls a single string field editor within a lookup table entry.
/// Handles binding, events, and value conversion for string fields.
/// </summary>
public partial class LookupTableStringFieldControl
{
    [Parameter]
    public LookupEntryDto Entry { get; set; } = null!;

    [Parameter]
    public int FieldIndex { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public StringFieldDefinitionDto FieldDefinition { get; set; } = null!;

    protected string Value { get; set; } = string.Empty;

    /// <summary>
    /// Handles string field change events.
    /// Updates the LookupEntryDto and notifies the parent component.
    /// </summary>
    private async Task OnValueChanged(string value)
    {
        // The entry is written before the parent is notified, so the parent sees the updated field
        // when the callback runs.
        LookupTableValueConverter.SetFieldValue(Entry, FieldIndex, value);
        await ValueChanged.InvokeAsync(value);
    }
}
