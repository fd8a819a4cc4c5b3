namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Microsoft.AspNetCore.Components;
using Model;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model;

/// <summary>
/// Code-behind for <see cref="FixedWidthWriterFieldEditForm"/>, the per-field edit form for a Fixed
/// Width Writer target record. It shows the Export, Left Justify and Allow Truncate flags, the
/// position and the field length read from the record's options. The rendering lives in the .razor
/// file.
/// </summary>
public partial class FixedWidthWriterFieldEditForm : ComponentBase
{
    private const string VALUE_EXPORT = "export";
    private const string VALUE_LEFT_JUSTIFY = "leftjustify";
    private const string VALUE_ALLOW_TRUNCATE = "allowtruncate";
    private const string VALUE_POSITION = "position";
    private const string VALUE_LENGTH = "length";
    private const string VALUE_MAP_TO = "mapto";

    [Parameter] public FieldMappingRow Row { get; set; }

    /// <summary>
    /// A null row or a type missing from the descriptions leaves the description at the dictionary
    /// default instead of throwing.
    /// </summary>
    private string TypeDescription => EnumFormatHelper.GetEnumOptions<Pelrobex.Resources.IntManFieldTypeEnum>().FirstOrDefault(o => o.Key == Row?.FieldType)?.Value;

    /// <summary>
    /// Flags are read from the row's options on every render, so the form always reflects the
    /// current options without its own copy.
    /// </summary>
    private bool Export => Row?.GetBoolValue(VALUE_EXPORT) == true;

    private bool LeftJustify => Row?.GetBoolValue(VALUE_LEFT_JUSTIFY) == true;

    private bool AllowTruncate => Row?.GetBoolValue(VALUE_ALLOW_TRUNCATE) == true;

    /// <summary>
    /// Position and length are parsed from the same option text as the flags; the form keeps no
    /// separate numeric state.
    /// </summary>
    private int Position => int.TryParse(Row?.GetValue(VALUE_POSITION), out int value) ? value : 0;

    private int Length => int.TryParse(Row?.GetValue(VALUE_LENGTH), out int value) ? value : 0;

    /// <summary>
    /// An unmapped field shows as an empty string rather than null, so the bound text never sees
    /// null.
    /// </summary>
    private string MapTo => Row?.GetValue(VALUE_MAP_TO) ?? string.Empty;
}
