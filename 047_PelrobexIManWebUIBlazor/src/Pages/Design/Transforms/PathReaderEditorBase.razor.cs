using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Localization;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformUseCase;
using Pelrobex.JobDefinition.IOControllers;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.JobDefinition.Model.ReaderSetup;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// File-tree (Xml/Json) reader transform with a hierarchical setup and a
/// path-addressed record model.
/// </summary>
public abstract partial class PathReaderEditorBase : ReaderEditorBase
{
    /// <summary>
    /// Keys must match the row values PathReaderFieldEditForm edits through
    /// Constants.AttributeXPath and AttributeIsRelative.
    /// </summary>
    protected const string VALUE_XPATH = "xpath";
    protected const string VALUE_IS_RELATIVE = "isrelative";

    protected const string STEPPED_TOP_RECORD_PATH_HELP =
        "The top transaction is stepped, so the entry point selects the seed list and this path is applied to each stepped response instead. Leave it empty to read the stepped response from its root.";

    private string _entryPoint;
    /// <summary>
    /// Shape overrides collected before they are sent; exposed read-only through
    /// PendingShapeOverrides.
    /// </summary>
    private readonly List<ReaderSchemaShapeOverrideDto> _pendingShapeOverrides = new();
    /// <summary>
    /// When set and non-empty, this replaces SchemaSchemaToken as the cache key.
    /// </summary>
    private string _schemaTokenOverride;

    /// <summary>Path-language syntax this transform validates field paths with.</summary>
    protected abstract PathValidationSyntax PathSyntax { get; }

    protected override bool AllowRowAdditions => false;

    [Inject]
    private IPathValidationService PathValidator { get; set; }

    protected override bool IsHierarchical => true;

    protected override bool DeleteCascades => true;

    protected string EntryPoint => _entryPoint;

    /// <summary>
    /// True for an HTTP (web service) outcome controller.
    /// </summary>
    protected bool ControllerIsHttp =>
        Setup?.IOController?.Type == (int)Pelrobex.Resources.IOControllerType.eHttpController;

    /// <summary>
    /// True when the selected record is stepped: read per response of a stepped (HTTP) source. This version's
    /// hierarchy carries no entry points, so a record is stepped only as the top record of an HTTP controller.
    /// </summary>
    protected bool SelectedRecordIsStepped => HierarchySetup is not null
        && ControllerIsHttp && SelectedRecordIsTop && !string.IsNullOrEmpty(EntryPoint);

    /// <summary>
    /// Whether the record path column is shown for the selected record.
    /// </summary>
    protected bool ShowRecordPath => !SelectedRecordIsStepped || !SelectedRecordIsTop;

    protected IReadOnlyList<ReaderSchemaShapeOverrideDto> PendingShapeOverrides => _pendingShapeOverrides;

    /// <summary>
    /// Updates the in-memory record first so the UI shows the change at once, then dispatches the
    /// same attributes to be persisted.
    /// </summary>
    private void PersistRecordAttributes(Dictionary<string, string> attributes)
    {
        foreach (var entry in attributes)
        {
            SelectedReaderRecord.Attributes[entry.Key] = entry.Value;
        }

        Dispatcher.Dispatch(new UpdateReaderRecordAction(TransformHash, SelectedReaderRecord.RecordHash, attributes));
    }

    /// <summary>
    /// Namespace bindings of the selected record, passed to path validation.
    /// </summary>
    protected virtual IReadOnlyList<string> ValidationNamespaces => Setup?.NamespaceDeclarations;

    /// <remarks>
    /// An empty path is accepted without contacting the validation service.
    /// </remarks>
    protected override async Task<string> ValidateRecordEditAttrAsync(FieldMappingRow row)
    {
        var xpath = row.GetValue(VALUE_XPATH);

        if (string.IsNullOrEmpty(xpath))
        {
            return null;
        }

        // Namespace bindings go along with the path so that prefixed paths resolve.
        var result = await PathValidator.ValidateAsync(
            xpath,
            PathSyntax,
            row.GetBoolValue(VALUE_IS_RELATIVE),
            ValidationNamespaces);

        if (result.IsSuccess)
        {
            return null;
        }

        return string.IsNullOrEmpty(result.Exception)
            ? "The path could not be validated: the validation service is unavailable."
            : result.Exception;
    }

    /// <summary>Resolved cache key for the current schema change record.</summary>
    private string CurrentSchemaToken => string.IsNullOrEmpty(_schemaTokenOverride)
        ? ReaderSchemaSlot.Schema?.DefinitionToken
        : _schemaTokenOverride;

    /// <summary>
    /// Null when no setup is loaded or no record matches the selected hash.
    /// </summary>
    protected ReaderRecordDto SelectedReaderRecord
        => Setup?.Records.FirstOrDefault(r => r.RecordId == SelectedRecordId);

    /// <summary>
    /// True when the selected record is the setup's top record.
    /// </summary>
    protected bool SelectedRecordIsTop
        => SelectedReaderRecord is { } record
            && Setup?.Records.FirstOrDefault() is { } top
            && top.RecordHash == record.RecordHash;

    /// <summary>
    /// The walk path applied per stepped response for the top record, or
    /// null when the selected record is not a stepped top record.
    /// </summary>
    protected string SteppableUrl
    {
        get
        {
            // Read from the record's own path: this version's hierarchy has no entry points of its own.
            if (!SelectedRecordIsStepped || RecordPath is not { Length: > 0 } path)
            {
                return null;
            }

            // The result is the source, then the separator, then the path.
            return EntryPoint + "/" + path;
        }
    }

    /// <summary>
    /// The path that locates the selected record (its record attribute), or null.
    /// </summary>
    protected string RecordPath => HierarchySetup is not null
        && (SelectedRecordIsStepped || !SelectedRecordIsTop)
        && SelectedReaderRecord?.Attributes.GetValueOrDefault(VALUE_XPATH) is { Length: > 0 } entryPoint
        ? entryPoint
        : null;
}
