namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

/// <summary>
/// Code-behind for the Form URL Writer Target Mapping Tool. It holds the Post Type and Rewrite
/// selections, the response return path and the Attachment flag for the whole mapping. Each row's
/// return path is validated through the path validation service.
/// </summary>
public partial class FormUrlWriter : WriterEditorBase
{
    /// <summary>
    /// Mapping-wide option keys, as distinct from the per-row value keys below.
    /// </summary>
    private const string OPTION_POST_TYPE = "posttype";
    private const string OPTION_REWRITE = "rewrite";
    private const string OPTION_RETURN_PATH = "returnpath";
    private const string OPTION_MAKE_FILE_AS_ATTACHMENT = "makefileattachment";
    private const string ATTR_RETURN_PATH = "returnpath";
    private const string VALUE_RETURN_PATH = "returnpath";
    private const string VALUE_FORM_FIELD_TYPE = "formfldtype";
    private const string VALUE_EXPORT = "export";

    private List<KeyValuePair<int, string>> _postTypeItems;
    private List<KeyValuePair<int, string>> _rewriteItems;

    // Fixed selections for the whole mapping; edited via the select dropdowns.
    private int _postType;
    private int _rewrite;

    // Return path for Response Write records.
    private string _returnPath;

    // Attachment flag, edited by its checkbox.
    private bool _makeFileAsAttachment;

    [Inject] private IPathValidationService PathValidator { get; set; }

    /// <summary>
    /// True when the writer rewrites the response as sequential text (Response Write), as its field map schema.
    /// </summary>
    private bool ResponseWriteEnabled => _rewrite == (int)Pelrobex.Resources.WriterRewriteType.SequentialText;

    /// <summary>
    /// True only for the Multipart Post Type option.
    /// </summary>
    private bool IsMultipart => _postType == (int)Pelrobex.Resources.PostURLType.MultipartFormData;

    /// <summary>
    /// True when the writer's controller is an HTTP listener.
    /// </summary>
    private bool ControllerIsHttpListener =>
        Setup?.IOController?.Type == (int)Pelrobex.Resources.IOControllerType.eHttpListenerController;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        // The dropdown items are the post types and rewrite modes; the selections are read from
        // the writer's options once its setup has loaded.
        _postTypeItems = EnumItems<Pelrobex.Resources.PostURLType>();
        _rewriteItems = EnumItems<Pelrobex.Resources.WriterRewriteType>();
    }

    /// <summary>
    /// The mapping's Post Type and Rewrite selections, saved with its options.
    /// </summary>
    protected override Dictionary<string, string> PreSaveOptionSeed() => new()
    {
        [OPTION_POST_TYPE] = _postType.ToString(),
        [OPTION_REWRITE] = _rewrite.ToString()
    };

    /// <summary>
    /// Rejects a save of new Response Write records on an HTTP listener controller while no return
    /// path is set.
    /// </summary>
    protected override Task<bool> ValidateSaveAsync()
    {
        // The check applies only on an HTTP listener controller, with no return path, while the
        // writer writes the response.
        if (ControllerIsHttpListener &&
            _returnPath.Length == 0 &&
            ResponseWriteEnabled)
        {
            // The message is shown through the form error and the save is refused.
            _formError = "A response channel is required: this controller's endpoint is an HTTP " +
                "listener, which publishes the response to a return path.";
            return Task.FromResult(false);
        }
        return Task.FromResult(true);
    }

    /// <summary>
    /// True when a return path is set.
    /// </summary>
    private bool MakeFileAsAttachmentVisible => _returnPath.Length > 0;

    private string RecordReturnPath => SelectedWriterRecord?.Attributes.GetValueOrDefault(ATTR_RETURN_PATH) ?? string.Empty;

    /// <summary>
    /// Validates a row's return path through the path validation service. Returns null when Response
    /// Write is off, the path is empty or it is valid; otherwise returns the error message.
    /// </summary>
    private async Task<string> ValidateReturnPathAsync(FieldMappingRow row)
    {
        // When Response Write is off the row's return path is not used, so it is not validated.
        if (!ResponseWriteEnabled)
        {
            return null;
        }
        string path = row.GetValue(VALUE_RETURN_PATH);
        if (path.Length == 0)
        {
            return null;
        }
        // Validation goes to the service with no path syntax and no extra context.
        Pelrobex.JobDefinition.Model.PathValidator.ValidationResult result = await PathValidator.ValidateAsync(
            path, Pelrobex.JobDefinition.Model.PathValidator.PathValidationSyntax.None, false, null);
        // A failure with no message is reported as the service being unavailable instead of as an
        // empty error.
        return result.IsSuccess
            ? null
            : string.IsNullOrEmpty(result.Exception)
                ? "The path could not be validated: the validation service is unavailable."
                : result.Exception;
    }
}
