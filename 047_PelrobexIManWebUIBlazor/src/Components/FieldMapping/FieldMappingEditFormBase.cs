using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// Base for the forms that edit a field mapping row's name.
/// </summary>
public abstract class FieldMappingEditFormBase : ComponentBase
{
    private FieldMappingRow _lastRow;
    private IReadOnlyCollection<string> _lastExistingFieldNames;

    // The row being edited.
    [Parameter] public FieldMappingRow Row { get; set; }
    // The field names of the other existing mappings.
    [Parameter] public IReadOnlyCollection<string> ExistingFieldNames { get; set; }

    // The name's error message, or null.
    protected virtual string NameError => null;

    /// <summary>The edited row's value under a key, or null.</summary>
    protected string GetValue(string key) => Row?.GetValue(key);

    /// <summary>The edited row's value under a key read as a flag.</summary>
    protected bool GetBoolValue(string key) => Row?.GetBoolValue(key) ?? false;
}
