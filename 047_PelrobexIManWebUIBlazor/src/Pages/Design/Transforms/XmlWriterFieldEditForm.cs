/*
 * Per-field detail form for the XML writer, exposing one field mapping row's values as typed
 * properties read from the row's keyed values. The parent passes in the namespace list, whether
 * the controller uses keyed text, and whether response write is enabled, as component parameters.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model.PathValidator;
using Syncfusion.Blazor.Inputs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Xml-writer per-field detail form.
/// </summary>
public partial class XmlWriterFieldEditForm : FieldMappingEditFormBase
{
    /// <summary>
    /// These keys are the same strings the XML writer reads when it validates exported rows.
    /// </summary>
    private const string VALUE_EXPORT = "export";
    private const string VALUE_IS_RELATIVE = "isrelative";
    private const string VALUE_XPATH = "xpath";
    private const string VALUE_ATTRIB_NAME = "attribname";
    private const string VALUE_USE_CDATA = "usecdata";
    private const string VALUE_REWRITE_KEY = "rewritekey";
    private const string VALUE_RETURN_PATH = "returnpath";
    private const string VALUE_RETURN_IS_RELATIVE = "returnisrel";

    private IReadOnlyList<string>? _namespaces;
    private bool _isKeyedText;
    private bool _responseWriteEnabled;

    [Parameter]
    public IReadOnlyList<string>? Namespaces { get { return _namespaces; } set { _namespaces = value; } }

    [Parameter]
    public bool IsKeyedText { get { return _isKeyedText; } set { _isKeyedText = value; } }

    [Parameter]
    public bool ResponseWriteEnabled { get { return _responseWriteEnabled; } set { _responseWriteEnabled = value; } }

    /// <summary>
    /// Each property reads the row again on every access, so it shows edits made to the row since
    /// the last render.
    /// </summary>
    private bool Export => Row.GetBoolValue(VALUE_EXPORT);
    private bool IsRelative => Row.GetBoolValue(VALUE_IS_RELATIVE);
    private string XPath => Row.GetValue(VALUE_XPATH);
    private string AttributeName => Row.GetValue(VALUE_ATTRIB_NAME);
    private bool UseCData => Row.GetBoolValue(VALUE_USE_CDATA);
    private bool RewriteKey => Row.GetBoolValue(VALUE_REWRITE_KEY);
    private string ReturnPath => Row.GetValue(VALUE_RETURN_PATH);
    private bool ReturnIsRelative => Row.GetBoolValue(VALUE_RETURN_IS_RELATIVE);
}
