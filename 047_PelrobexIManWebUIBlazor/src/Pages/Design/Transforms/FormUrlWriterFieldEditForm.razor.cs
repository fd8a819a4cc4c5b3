namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model;

/// <summary>
/// Code-behind for <see cref="FormUrlWriterFieldEditForm"/>, the per-field edit form for a Form URL
/// Writer target record. It shows the Export flag, the xpath, the return path and the
/// request-parameter type read from the record's options. The rendering lives in the .razor file.
/// </summary>
public partial class FormUrlWriterFieldEditForm : ComponentBase
{
    private const string VALUE_EXPORT = "export";
    private const string VALUE_XPATH = "xpath";
    private const string VALUE_RETURN_PATH = "returnpath";
    private const string VALUE_FORM_FIELD_TYPE = "formfldtype";

        /// <summary>
    /// Request-parameter type options shown by the parameter edit form, labelled with the request
    /// parameter type names.
    /// </summary>
    public static readonly List<KeyValuePair<int, string>> PARAMETER_TYPE_ITEMS = IRequestChannel.RequestParameterTypes
        .Select(kvp => new KeyValuePair<int, string>(kvp.Key, kvp.Value))
        .ToList();

    [Parameter] public FieldMappingRow Row { get; set; }

    // True only for the Multipart Post Type option.
    [Parameter] public bool IsMultipart { get; set; }

    [Parameter] public bool ResponseWriteEnabled { get; set; }

    private bool Export => ParseOptionsBool(Row?.Options, VALUE_EXPORT);

    private string Parameter => ParseOptionsValue(Row?.Options, VALUE_XPATH);

    private string ReturnPath => ParseOptionsValue(Row?.Options, VALUE_RETURN_PATH);

    // Empty/unrecognised fall back to a DataReader parameter.
    private int ParameterType => int.TryParse(
        ParseOptionsValue(Row?.Options, VALUE_FORM_FIELD_TYPE), out int value)
        ? value
        : IRequestChannel.REQUEST_DATA_READER_PARAMETER_VALUE;

    /// <summary>
    /// The Parameter Type control is editable only for a Multipart Post Type.
    /// </summary>
    private bool ParameterEnabled => IsMultipart;

    /// <summary>
    /// Names the Parameter Type selected for a Multipart Post Type mapping. Otherwise it names the
    /// kinds a multipart form would carry.
    /// </summary>
    private string ParameterLabel
    {
        get
        {
            // For multipart, an unknown stored type falls back to the DataReader label instead of
            // throwing on the lookup.
            if (IsMultipart)
            {
                return IRequestChannel.RequestParameterTypes.TryGetValue(ParameterType, out string selected)
                    ? selected
                    : IRequestChannel.RequestParameterTypes[IRequestChannel.REQUEST_DATA_READER_PARAMETER_VALUE];
            }
            // Outside multipart the label lists both kinds, for example "DataReader or
            // RecordMarker" style text built from the two type names.
            return string.Join(" or ",
                IRequestChannel.RequestParameterTypes[IRequestChannel.REQUEST_DATA_READER_PARAMETER_VALUE],
                IRequestChannel.RequestParameterTypes[IRequestChannel.REQUEST_RECORD_MARKER_PARAMETER_VALUE]);
        }
    }
}
