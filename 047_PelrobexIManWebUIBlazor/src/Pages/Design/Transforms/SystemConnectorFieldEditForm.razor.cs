using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Shared;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// System-side field edit form for the detail dialog — assigns a chosen system connector
/// field to a field mapping row.
/// </summary>
public partial class SystemConnectorFieldEditForm : ComponentBase
{
    /// <summary>The row being edited.</summary>
    [Parameter]
    public FieldMappingRow? Row { get; set; }

    /// <summary>The row identity the form belongs to.</summary>
    [Parameter]
    public string? LookupKey { get; set; }

    /// <summary>The connector's system fields.</summary>
    [Parameter]
    public SystemConnectorFieldsDto? ViewFields { get; set; }

    /// <summary>
    /// Assigns the chosen field to the row: its name, Selected, and the field's attributes.
    /// An empty pick clears Selected.
    /// </summary>
    public static void ApplySelection(FieldMappingRow row, string? fieldId, SystemConnectorFieldsDto? viewFields)
    {
        // A null or empty pick only clears Selected; FieldName and attributes from an earlier pick
        // are left on the row.
        if (string.IsNullOrEmpty(fieldId))
        {
            row.Selected = false;
            return;
        }

        row.FieldName = fieldId;
        row.Selected = true;

        // An id missing from viewFields still sets the name and Selected, but copies no
        // attributes.
        SystemConnectorFieldDto? field = viewFields?.Fields?.FirstOrDefault(f => f.Id == fieldId);
        if (field != null)
        {
            // Attributes are written over the row's values key by key; keys the field does not
            // carry keep their old values.
            foreach (KeyValuePair<string, string> attribute in field.Attributes)
            {
                row.SetValue(attribute.Key, attribute.Value);
            }
        }
    }
}
