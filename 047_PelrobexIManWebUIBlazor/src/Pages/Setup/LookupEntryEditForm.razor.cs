/*
 * Blazor form for one lookup entry: the parent passes in the entry, its table definition and a
 * read-only flag, and the change handlers write edits straight into that entry. GetFieldDefinition
 * reads a field's JSON definition from the table and deserializes it into the DTO that matches the
 * field's type. When that JSON is empty or can't be parsed, it falls back to
 * CreateDefaultDefinition.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.Inputs;
using System.Text.Json;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

/// <summary>
/// Form for editing or viewing a <see cref="LookupEntryDto"/> with its dynamic fields.
/// </summary>
public partial class LookupEntryEditForm : ComponentBase
{
    [Parameter]
    public LookupEntryDto? Entry { get; set; }

    [Parameter]
    public LookupTableDto? TableDefinition { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    [Parameter]
    public EventCallback<LookupEntryDto> EntryChanged { get; set; }

    /// <summary>
    /// Shows "Value" when there is no table definition or the table has no label of its own.
    /// </summary>
    protected string ValueLabel => TableDefinition?.LookupValueLabel ?? "Value";

    #region Field Value Changed Handlers

    /// <summary>
    /// These handlers change the shared Entry instance in place, so the parent's object holds the
    /// edits. Entry must be set before any of them runs.
    /// </summary>
    private async Task OnIdChanged(string value) => Entry!.LookupKey = value;

    private async Task OnDescriptionChanged(string value) => Entry!.Description = value;

    private async Task OnValueChanged(string? value) => Entry!.LookupResult = value;

    /// <summary>
    /// Gets the field definition for a specific field.
    /// </summary>
    protected object? GetFieldDefinition(int fieldIndex)
    {
        // The :00 format pads the index to two digits, so index 3 reads property Fld03Def. If no
        // property has that name, the result is null and the default path below is taken.
        var defJson = (string?)typeof(LookupTableDto).GetProperty($"Fld{fieldIndex:00}Def")?.GetValue(TableDefinition);

        if (string.IsNullOrEmpty(defJson))
        {
            // Return default definition based on type
            return CreateDefaultDefinition(GetFieldType(fieldIndex));
        }

        try
        {
            var fieldType = GetFieldType(fieldIndex);
            // Field types other than string, numeric and checkbox return null, not a default
            // definition.
            return fieldType switch
            {
                DynamicFieldType.eStringFld => JsonSerializer.Deserialize<StringFieldDefinitionDto>(defJson),
                DynamicFieldType.eNumericFld => JsonSerializer.Deserialize<NumericFieldDefinitionDto>(defJson),
                DynamicFieldType.eCheckBox => JsonSerializer.Deserialize<BooleanFieldDefinitionDto>(defJson),
                _ => null
            };
        }
        catch
        {
            // Malformed JSON gives the type's default definition instead of throwing.
            return CreateDefaultDefinition(GetFieldType(fieldIndex));
        }
    }

    #endregion
}
