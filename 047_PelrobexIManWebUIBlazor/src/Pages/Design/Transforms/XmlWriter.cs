/*
 * Checks the XML writer's exported field rows before a save and reports the first problem as a
 * message, or null when every row passes. ValidateExportedFieldsAsync walks each record's fields,
 * wraps each field's values in a FieldMappingRow and hands it to ValidateRowAsync. That method
 * checks the attribute name against a pattern, then the element path through the injected path
 * validator, then the return path via ValidateReturnPathAsync. Return paths are checked only while
 * ResponseWriteEnabled holds, which comes from the setup's IO controller type and its keyedtext
 * property.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class XmlWriter : WriterEditorBase
{
    #region Members

    private const string OPTION_INIT_PATH = "initxpath";
    private const string OPTION_OMIT_HEADER = "omitheader";
    private const string OPTION_TEMPLATE = "template";
    private const string OPTION_REWRITE = "rewrite";
    private const string OPTION_RETURN_PATH = "returnpath";
    private const string OPTION_COMMIT_TRAN = "committran";
    private const string OPTION_FILE_NO_TRAN = "filenotran";
    private const string OPTION_BATCH_SIZE = "batchsize";

    private const string ATTR_XPATH = "xpath";
    private const string ATTR_RETURN_PATH = "returnpath";
    private const string VALUE_EXPORT = "export";
    private const string VALUE_XPATH = "xpath";
    private const string VALUE_IS_RELATIVE = "isrelative";
    private const string VALUE_ATTRIB_NAME = "attribname";
    private const string VALUE_RETURN_PATH = "returnpath";
    private const string VALUE_RETURN_IS_RELATIVE = "returnisrel";

    private string _initPath = string.Empty;
    private bool _omitHeader;
    private string _template = string.Empty;
    private int _rewrite;
    private string _returnPath = string.Empty;
    private List<KeyValuePair<int, string>> _rewriteItems = new();
    private List<string> _namespaceDeclarations = new();
    /// <summary>
    /// The first character must be a letter, underscore or colon and at least one more character
    /// must follow, so "a" fails while "a1" or "x:y" pass.
    /// </summary>
    private const string ATTRIBUTE_NAME_PATTERN = @"^[a-zA-Z_:][-a-zA-Z0-9_:.]+$";
    private const string ATTRIBUTE_NAME_ERROR = "Attribute fields may only contain characters A-Z, 0-9, _, :, .";

    [Inject] private IPathValidationService? PathValidator { get; set; }

    #endregion Members

    #region Properties

    private bool ControllerIsHttp => Setup?.IOController?.Type == (int)Pelrobex.Resources.IOControllerType.eHttpController;
    /// <summary>
    /// The keyedtext property counts as set when it equals "True" ignoring case, so "true" also
    /// matches; a missing property or controller gives false.
    /// </summary>
    private bool IsKeyedText => Setup?.IOController?.Properties.TryGetValue("keyedtext", out string? keyed) == true
        && string.Equals(keyed, bool.TrueString, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Return paths are validated only when the controller is HTTP and keyed text is off.
    /// </summary>
    private bool ResponseWriteEnabled => ControllerIsHttp && !IsKeyedText;
    /// <summary>
    /// Empty when no writer record is selected or it has no xpath attribute.
    /// </summary>
    private string RecordXPath => SelectedWriterRecord?.Attributes.TryGetValue(ATTR_XPATH, out string? xpath) == true ? xpath : string.Empty;
    private string RecordReturnPath => SelectedWriterRecord?.Attributes.TryGetValue(ATTR_RETURN_PATH, out string? returnPath) == true ? returnPath : string.Empty;

    #endregion Properties

    #region Methods

    /// <summary>
    /// Validation stops at the first failing row, and a null field map is treated as having no
    /// records.
    /// </summary>
    internal async Task<string?> ValidateExportedFieldsAsync()
    {
        // Every mode checks attribute names and paths; return paths only with response write on.
        foreach (FieldMapRecordDto record in FieldMap?.Records ?? new List<FieldMapRecordDto>())
        {
            foreach (FieldMapFieldDto field in record.Fields)
            {
                // Only the values are read during validation, so the row gets an empty key.
                FieldMappingRow row = new() { RowKey = string.Empty, Values = field.Values };
                string? message = await ValidateRowAsync(row);
                if (message != null)
                {
                    return message;
                }
            }
        }

        return null;
    }

    private async Task<string?> ValidateRowAsync(FieldMappingRow row)
    {
        // Rows not marked for export skip every check.
        bool export = row.GetBoolValue(VALUE_EXPORT);
        if (!export)
        {
            return null;
        }

        string rowAttributeName = row.GetValue(VALUE_ATTRIB_NAME);
        // An empty attribute name is allowed; only a non-empty one must match the pattern.
        bool attributeNameValid = rowAttributeName.Length == 0 || System.Text.RegularExpressions.Regex.IsMatch(rowAttributeName, ATTRIBUTE_NAME_PATTERN);
        if (!attributeNameValid)
        {
            return ATTRIBUTE_NAME_ERROR;
        }

        string rowXPath = row.GetValue(VALUE_XPATH);
        // An empty xpath is not sent to the validator.
        if (rowXPath.Length > 0)
        {
            Pelrobex.JobDefinition.Model.PathValidator.ValidationResult result = await PathValidator!.ValidateAsync(rowXPath, PathValidationSyntax.Xml, row.GetBoolValue(VALUE_IS_RELATIVE), _namespaceDeclarations);
            if (!result.IsSuccess)
            {
                // A failed result without exception text is reported as the validation service
                // being unavailable.
                return string.IsNullOrEmpty(result.Exception)
                    ? "The path could not be validated: the validation service is unavailable."
                    : result.Exception;
            }
        }

        return await ValidateReturnPathAsync(row);
    }

    /// <summary>
    /// Validates a field row's return path when response write is enabled.
    /// </summary>
    private async Task<string?> ValidateReturnPathAsync(FieldMappingRow row)
    {
        // Return paths are only checked while response write is on.
        if (!ResponseWriteEnabled)
        {
            return null;
        }

        string returnPath = row.GetValue(VALUE_RETURN_PATH);
        if (returnPath.Length == 0)
        {
            return null;
        }

        Pelrobex.JobDefinition.Model.PathValidator.ValidationResult result = await PathValidator!.ValidateAsync(returnPath, PathValidationSyntax.Xml, row.GetBoolValue(VALUE_RETURN_IS_RELATIVE), _namespaceDeclarations);
        if (result.IsSuccess)
        {
            return null;
        }

        return string.IsNullOrEmpty(result.Exception)
            ? "The path could not be validated: the validation service is unavailable."
            : result.Exception;
    }
    #endregion Methods
}
