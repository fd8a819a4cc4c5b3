/*
 * Checks the paths in a JSON writer's field-mapping rows. The editor holds the writer's state:
 * init path, omit-header flag, rewrite mode, return path and rewrite items. The integer rewrite
 * mode decides two things: whether the writer uses keyed text and whether return paths apply.
 * ValidateRecordEditAttrAsync sends the row's main path and then, when rewriting is on, its return
 * path to the injected path-validation service using JSON syntax. It returns null when the row
 * passes, otherwise the first error message.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Localization;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store.TransformUseCase;
using Pelrobex.JobDefinition.IOControllers;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.JobDefinition.Transformers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Design-time editor for a JSON writer transform.
/// </summary>
public partial class JsonWriter : WriterEditorBase
{
    private const string OPTION_INIT_PATH = "initxpath";
    private const string OPTION_OMIT_HEADER = "omitouter";
    private const string OPTION_REWRITE = "rewrite";
    private const string OPTION_RETURN_PATH = "returnpath";
    private const string OPTION_COMMIT_TRAN = "committran";
    private const string OPTION_FILE_NO_TRAN = "filenotran";
    private const string OPTION_BATCH_SIZE = "batchsize";
    private const string ATTR_XPATH = "xpath";
    private const string ATTR_RETURN_PATH = "returnpath";
    private const string VALUE_XPATH = "xpath";
    private const string VALUE_IS_RELATIVE = "isrelative";
    private const string VALUE_RETURN_PATH = "returnpath";
    private const string VALUE_RETURN_IS_RELATIVE = "returnisrel";

    private string _initPath;
    private bool _omitHeader;
    /// <summary>
    /// Rewrite mode as an integer: 0 turns off the return path, and comparing against KeyedText
    /// gives IsKeyedText.
    /// </summary>
    private int _rewrite;
    private string _returnPath;
    private List<KeyValuePair<int, string>> _rewriteItems;

    [Inject]
    private IPathValidationService PathValidator { get; set; }

    /// <summary>
    /// True for an HTTP (web service) outcome controller.
    /// </summary>
    private bool ControllerIsHttp =>
        Setup?.IOController?.Type == (int)Pelrobex.Resources.IOControllerType.eHttpController;

    /// <summary>
    /// True when the writer rewrites keyed text.
    /// </summary>
    private bool IsKeyedText => _rewrite == (int)Pelrobex.Resources.WriterRewriteType.KeyedText;

    /// <summary>
    /// A rewrite mode other than <c>0</c> enables the return path, which is
    /// then validated as well.
    /// </summary>
    private bool ResponseWriteEnabled => _rewrite != 0;

    /// <summary>
    /// A null init path is exposed as an empty string.
    /// </summary>
    private string RecordJPath => _initPath ?? string.Empty;

    private string RecordReturnPath => _returnPath ?? string.Empty;

    protected override async Task<string> ValidateRecordEditAttrAsync(
        FieldMappingRow row)
    {
        var xpath = row.GetValue(VALUE_XPATH);

        // An empty main path skips this check but does not end the method, so the return path may
        // still be validated.
        if (xpath.Length > 0)
        {
            // No namespace list is passed to the JSON validation; the relative flag comes from the
            // row's isrelative value.
            var result = await PathValidator.ValidateAsync(
                xpath,
                PathValidationSyntax.JSON,
                row.GetBoolValue(VALUE_IS_RELATIVE),
                null);

            if (!result.IsSuccess)
            {
                // A failed result without a message gets a fixed text, so the user never sees an
                // empty error.
                return string.IsNullOrEmpty(result.Exception)
                    ? "The path could not be validated: the validation service is unavailable."
                    : result.Exception;
            }
        }

        // With _rewrite = 0 the return path is ignored, and the row passes once its main path did.
        if (!ResponseWriteEnabled)
        {
            return null;
        }

        var returnPath = row.GetValue(VALUE_RETURN_PATH);

        // An empty return path is accepted without calling the service.
        if (returnPath.Length == 0)
        {
            return null;
        }

        // Same check as the main path, but relativity comes from the row's returnisrel value.
        var returnResult = await PathValidator.ValidateAsync(
            returnPath,
            PathValidationSyntax.JSON,
            row.GetBoolValue(VALUE_RETURN_IS_RELATIVE),
            null);

        if (returnResult.IsSuccess)
        {
            return null;
        }

        return string.IsNullOrEmpty(returnResult.Exception)
            ? "The path could not be validated: the validation service is unavailable."
            : returnResult.Exception;
    }
}
