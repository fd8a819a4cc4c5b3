using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Field map editor for a System Connector transform: the connector setup,
/// the fields of the selected view, and the lookup list the grids' value
/// cells choose from.
/// </summary>
public partial class SystemConnector : FieldMapEditorBase
{
    /// <summary>Loads this transform's setup beside the field map.</summary>
    protected override void DispatchLoadActions()
    {
        base.DispatchLoadActions();
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase.LoadSystemConnectorSetupAction(TransformHash));
    }

    /// <summary>
    /// Shown as the system type name until the connector's metadata has
    /// resolved it.
    /// </summary>
    private const string FALLBACK_SYSTEM_TYPE_NAME = "System";

    private const string NOT_MAPPED_DISPLAY = "(not mapped)";

    /// <summary>
    /// Fixed widths per column key.
    /// </summary>
    private static readonly Dictionary<string, string> COLUMN_WIDTHS = new()
    {
        ["logkey"] = "130px",
        ["name"] = "30%",
        ["value"] = "45%",
        ["kind"] = "25%"
    };

    // Fetched view fields, keyed by ViewId.
    private readonly Dictionary<string, SystemConnectorFieldsDto> _fieldsByView = new();

    // The lookup list built from the current view's fields, and the fields
    // it was built from.
    private List<SystemConnectorOptionDto>? _lookupItems;
    private SystemConnectorFieldsDto? _lookupItemsSource;
    private bool _lookupItemsBuilt;

    // The last list handed to the client; the same instance is not pushed
    // again.
    private List<SystemConnectorOptionDto>? _pushedLookupItems;

    // The cached view dropdown options.
    private List<SystemConnectorOptionDto> _viewOptions = new();
    private List<SystemConnectorOptionDto>? _viewOptionsSource;
    private bool _viewOptionsBuilt;

    // Import / View confirmation state.
    private bool _showImportConfirm;
    private string? _pendingImportId;
    private bool _showViewConfirm;
    private string? _pendingViewId;

    // The selected connector changed since the last map.
    private bool _selectedConnectorChanged;

    // The last fields-fetch failure, so the map cards show what went wrong.
    private string? _fieldsError;

    [Microsoft.AspNetCore.Components.Inject]
    private SystemConnectorTransformDataManager DataManager { get; set; } = default!;

    [Microsoft.AspNetCore.Components.Inject]
    private IJSRuntime JS { get; set; } = default!;

    [Microsoft.AspNetCore.Components.Inject]
    private ILogger<SystemConnector> Logger { get; set; } = default!;

    // Key of the client-side data source the grids' value cells bind.
    public string LookupKey => "systemConnector";

    // Setup

    protected Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase.SystemConnectorEntry? SystemConnectorSlot
    {
        get
        {
            // The transform's entry of the editor state; null until its setup is asked for.
            return this.EditorSlot?.SystemConnector;
        }
    }

    protected Pelrobex.JobDefinition.Model.SystemConnectorSetupDto? Setup => this.SystemConnectorSlot?.Setup;

    public bool SetupControlsEnabled => Setup is not null;

    public bool MetaDataPending => SystemConnectorSlot?.IsMetaDataPending == true;

    public bool SetupBusy => MetaDataPending || SystemConnectorSlot?.IsSaving == true;

    public bool ImportConfirmVisible => _showImportConfirm;

    public bool ViewConfirmVisible => _showViewConfirm;

    public bool SelectedConnectorChanged => _selectedConnectorChanged;

    public bool SystemMissing => Setup?.SystemMissing == true;

    // A connector failure or a fields-fetch failure shows the error style.
    public string PresenterErrorCssClass => !string.IsNullOrEmpty(Setup?.PresenterError) ? "e-error" : _fieldsError is not null ? "e-error" : "e-valid-class";

    // The locally recorded fields-fetch failure.
    public string? FieldsError => _fieldsError;

    /// <summary>
    /// Import type stays disabled while the map holds only log keys.
    /// </summary>
    public bool ImportTypeEnabled => Setup is not null && !HasOnlyLogKeys();

    // The metadata's system type name, or a placeholder until resolved.
    public string SystemTypeName => string.IsNullOrWhiteSpace(Setup?.SystemTypeName) ? FALLBACK_SYSTEM_TYPE_NAME : Setup.SystemTypeName.Trim();

    public string SystemLabel => SystemTypeName + ' ' + "System";

    protected List<SystemConnectorOptionDto> Systems => Setup?.Systems ?? new List<SystemConnectorOptionDto>();

    protected List<SystemConnectorOptionDto> ImportTypes => Setup?.ImportTypes ?? new List<SystemConnectorOptionDto>();

    protected List<SystemConnectorUpdateOperationDto> UpdateOperations => Setup?.UpdateOperations ?? new List<SystemConnectorUpdateOperationDto>();

    protected List<SystemConnectorVisualisationNodeDto> VisualisationNodes => Setup?.VisualisationNodes ?? new List<SystemConnectorVisualisationNodeDto>();

    protected System.Collections.Generic.List<Pelrobex.IManWebUI.Blazor.Components.Visualisation.TransactionVisualisationNode> VisualisationTreeNodes => !this.VisualisationNodes.Any() ? new System.Collections.Generic.List<Pelrobex.IManWebUI.Blazor.Components.Visualisation.TransactionVisualisationNode>() : this.VisualisationNodes.Select(n => new Pelrobex.IManWebUI.Blazor.Components.Visualisation.TransactionVisualisationNode { Label = n.IncomingId, MappedLabel = n.MappedId, Mapped = !string.IsNullOrEmpty(n.MappedId), Depth = n.Depth }).ToList();

    protected override FieldMapCapabilities DefaultCapabilities => base.DefaultCapabilities;

    // The setup's entry for the selected record.
    protected SystemConnectorRecordDto? CurrentSetupRecord => Setup?.Records.FirstOrDefault(r => r.RecordId == this.SelectedRecordId);

    // The selected view: the record is the view it reads.
    public string CurrentViewValue => CurrentSetupRecord?.RecordId;

    // View dropdown options, each bound as Id and Description.
    public List<SystemConnectorOptionDto> ViewOptions
    {
        get
        {
            if (this.OptionsAreFresh(ref this._viewOptionsSource, ref this._viewOptionsBuilt))
                return this._viewOptions;

            // The first option is blank so the view dropdown can show no selection.
            List<SystemConnectorOptionDto> options = new() { new SystemConnectorOptionDto { Id = string.Empty, Description = string.Empty } };

            foreach (SystemConnectorOptionDto entry in CurrentSetupRecord?.ViewOptions ?? new List<SystemConnectorOptionDto>())
            {
                options.Add(new SystemConnectorOptionDto { Id = entry.Id, Description = entry.Description });
            }

            // The built flag is not set here, unlike LookupItems.
            this._viewOptions = options;

            return this._viewOptions;
        }
    }

    // The active view's fields, fetched on demand and cached per ViewId
    protected SystemConnectorFieldsDto? CurrentViewFields
    {
        get
        {
            string? viewId = this.SelectedRecord?.RecordId;

            // A view whose fields are not yet fetched, or a missing view id, gives null, which
            // yields a lookup list holding only the blank option.
            return !string.IsNullOrEmpty(viewId) && this._fieldsByView.TryGetValue(viewId, out SystemConnectorFieldsDto? fields) ? fields : null;
        }
    }

    // The value cells' lookup list for the current view's fields, led by a
    // blank option.
    public List<SystemConnectorOptionDto> LookupItems
    {
        get
        {
            if (this.OptionsAreFresh(ref this._lookupItemsSource, ref this._lookupItemsBuilt))
                return this._lookupItems!;

            // The built flag is set before building, so a throw from the build still counts the
            // list as built for this source.
            this._lookupItemsBuilt = true;
            this._lookupItems = BuildLookupItems(this.CurrentViewFields);

            return this._lookupItems;
        }
    }

    private static List<SystemConnectorOptionDto> BuildLookupItems(SystemConnectorFieldsDto? viewFields)
    {
        // The leading blank option lets a value cell be cleared back to no field.
        List<SystemConnectorOptionDto> items = new() { new SystemConnectorOptionDto { Id = string.Empty, Description = string.Empty } };

        foreach (SystemConnectorFieldDto field in viewFields?.Fields ?? new List<SystemConnectorFieldDto>())
        {
            items.Add(new SystemConnectorOptionDto { Id = field.Id, Description = field.Description });
        }

        return items;
    }

    protected override Pelrobex.JobDefinition.Model.FieldMapRecordDto? SelectedRecord => this.FieldMap?.Records?.FirstOrDefault(r => r.RecordId == this.SelectedRecordId);

    // The name column's header carries the system type name; the logkey
    // column takes positive integers.
    protected override System.Collections.Generic.List<Pelrobex.JobDefinition.Model.FieldMapColumnDto> PrepareColumns(System.Collections.Generic.List<Pelrobex.JobDefinition.Model.FieldMapColumnDto> columns)
    {
        System.Collections.Generic.List<FieldMapColumnDto> prepared = new(columns.Count);

        foreach (FieldMapColumnDto column in columns)
        {
            // The name column is copied rather than changed, so the caller's column list is never
            // modified.
            if (column.Key == "name")
            {
                prepared.Add(new FieldMapColumnDto()
                {
                    Key = column.Key,
                    Header = this.SystemTypeName + ' ' + "Field",
                    Kind = column.Kind,
                    ReadOnly = column.ReadOnly,
                    Visible = column.Visible,
                });
                continue;
            }

            // Only the kind changes for logkey; the other properties are carried over.
            if (column.Key == "logkey")
            {
                prepared.Add(new FieldMapColumnDto()
                {
                    Key = column.Key,
                    Header = column.Header,
                    Kind = "PositiveInteger",
                    ReadOnly = column.ReadOnly,
                    Visible = column.Visible,
                });
                continue;
            }

            prepared.Add(column);
        }

        return prepared;
    }

    protected override async ValueTask DisposeAsyncCore(bool disposing)
    {
        if (disposing)
        {
            try
            {
                // The client data source under LookupKey is removed when the component is
                // disposed.
                await this.JS.InvokeVoidAsync("Pelrobex.Ej2FieldSelect.removeDataSource", this.LookupKey);
            }
            catch (JSDisconnectedException)
            {
            }
        }

        await base.DisposeAsyncCore(disposing);
    }

    private async Task EnsureViewFieldsAsync()
    {
        if (this.Setup is null || this.SystemMissing)
            return;

        string? viewId = this.SelectedRecord?.RecordId;

        // With no view selected, or fields already cached, the lookup list is still pushed so the
        // client matches the current view.
        if (string.IsNullOrEmpty(viewId) || this._fieldsByView.ContainsKey(viewId))
        {
            await this.PushLookupItemsAsync();
            return;
        }

        SystemConnectorFieldsDto viewFields;

        try
        {
            // A null result is cached as an empty field set for the view, so the fetch is not
            // repeated for it.
            viewFields = await this.DataManager.GetRequiredFields(this.TransformHash!, viewId) ?? new SystemConnectorFieldsDto { ViewId = viewId };
        }
        catch (Exception ex)
        {
            this.Logger.LogError(ex, "Error fetching system connector view fields for view {ViewId}", viewId);
            // On failure nothing is cached, so the next call fetches this view again; the message
            // drives the error style.
            this._fieldsError = ex.Message;
            await this.InvokeAsync(this.StateHasChanged);
            return;
        }

        // A successful fetch replaces any earlier error with the presenter error the result
        // carries, which may be null.
        this._fieldsError = viewFields.PresenterError;
        this._fieldsByView[viewId] = viewFields;
        // Cells are refreshed from the new fields before the re-render and the client push that
        // follow.
        this.RefreshMapToCells(viewId);
        await this.InvokeAsync(this.StateHasChanged);
        await this.PushLookupItemsAsync();
    }

    protected async Task ImportAsync()
    {
        // Fields are fetched before attributes are stamped and the map is seeded, so both see the
        // selected view's fields.
        await this.EnsureViewFieldsAsync();

        this.StampRecordAttributes();

        this.SeedFieldMap();
    }

    private async Task PushLookupItemsAsync()
    {
        // Reading LookupItems rebuilds the list only when its source changed, so an unchanged view
        // yields the same instance and the push below is skipped.
        List<SystemConnectorOptionDto> items = this.LookupItems;

        // Reference equality, not content: a rebuilt list with identical fields is still sent to
        // the client.
        if (ReferenceEquals(items, this._pushedLookupItems))
            return;

        // Recorded before the call, so a disconnected client is not retried with the same list.
        this._pushedLookupItems = items;

        try
        {
            await this.JS.InvokeVoidAsync("Pelrobex.Ej2FieldSelect.setDataSource", this.LookupKey, items);
        }
        catch (JSDisconnectedException)
        {
        }
    }
}
