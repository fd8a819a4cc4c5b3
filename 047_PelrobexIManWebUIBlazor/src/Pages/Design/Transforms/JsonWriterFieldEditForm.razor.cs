using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Localization;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The <see cref="JsonWriter"/> field-mapping row edit form.
/// </summary>
public partial class JsonWriterFieldEditForm : FieldMappingEditFormBase
{
    /// <summary>
    /// Row value keys; xpath, isrelative, returnpath and returnisrel must match the keys JsonWriter
    /// validates.
    /// </summary>
    private const string VALUE_EXPORT = "export";
    private const string VALUE_IS_RELATIVE = "isrelative";
    private const string VALUE_XPATH = "xpath";
    private const string VALUE_DEFAULT_VALUE = "defvalue";
    private const string VALUE_REWRITE_KEY = "rewritekey";
    private const string VALUE_RETURN_PATH = "returnpath";
    private const string VALUE_RETURN_IS_RELATIVE = "returnisrel";

    /// <summary>
    /// True for a keyed-text transform.  Supplied by
    /// <see cref="JsonWriter"/>'s transform editor.
    /// </summary>
    [Parameter] public bool IsKeyedText { get; set; }

    /// <summary>
    /// True when a rewrite mode is set, so the return-path controls apply.
    /// </summary>
    [Parameter] public bool ResponseWriteEnabled { get; set; }

    private bool Export => Row.GetBoolValue(VALUE_EXPORT);

    private bool IsRelative => Row.GetBoolValue(VALUE_IS_RELATIVE);

    private string JPath => Row.GetValue(VALUE_XPATH);

    private string DefaultValue => Row.GetValue(VALUE_DEFAULT_VALUE);

    private bool RewriteKey => Row.GetBoolValue(VALUE_REWRITE_KEY);

    /// <summary>
    /// Shown and edited only when ResponseWriteEnabled is true; the value stays on the row either
    /// way.
    /// </summary>
    private string ReturnPath => Row.GetValue(VALUE_RETURN_PATH);

    private bool ReturnIsRelative => Row.GetBoolValue(VALUE_RETURN_IS_RELATIVE);
}
