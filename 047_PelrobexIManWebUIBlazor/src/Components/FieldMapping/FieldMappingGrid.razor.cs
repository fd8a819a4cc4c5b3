using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Notifications;
using System.Globalization;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// The shared Syncfusion grid of the field-mapping tool: schema-derived columns, the
/// toolbar, the find strip, batch editing and the destructive-action confirms. The caller
/// owns the rows and supplies target-specific behaviour through the component's parameters.
/// </summary>
public partial class FieldMappingGrid : FluxorComponent, IHandleEvent
{
    private const int FIND_DEBOUNCE_MILLISECONDS = 200;
    private const int FIND_REVEAL_ATTEMPTS = 5;
    private const int FIND_REVEAL_RETRY_MILLISECONDS = 50;
    private const string SCROLL_ROW_INTO_VIEW = "Pelrobex.FieldMapping.scrollRowIntoView";
    private const string CAPTURE_FIND_FOCUS = "Pelrobex.FieldMapping.captureFindFocus";
    private const string RESTORE_FIND_FOCUS = "Pelrobex.FieldMapping.restoreFindFocus";
    private const string FIND_CURRENT_SELECTOR = ".field-mapping-find-current";
    private const string ROW_AT_SELECTOR = ".e-gridcontent tr.e-row:nth-child({0})";

    /// <summary>
    /// The find state: the search text, whether the strip is open, the current match and
    /// whether only matching rows are shown.
    /// </summary>
    private readonly FieldMappingFind _find;

    /// <summary>
    /// Markup id of the find strip's search input, stable for the component's lifetime.
    /// </summary>
    private readonly string _findInputId;

    /// <summary>
    /// The component's own root element (the `.field-mapping-grid` wrapper), which holds both
    /// the find strip's search input and the grid - the region
    /// <see cref="CaptureFindFocusAsync"/> / <see cref="RestoreFindFocusAsync"/> work on.
    /// </summary>
    private ElementReference _rootElement;

    /// <summary>
    /// The find strip's own `&lt;input type="text"&gt;`, focused by
    /// <see cref="AfterRenderFindAsync"/> when the strip has just opened.
    /// </summary>
    private ElementReference _findInput;
    private string? _findText;

    /// <summary>
    /// The debounce behind the find input: each keystroke cancels the previous pending
    /// search and schedules a new one.
    /// </summary>
    private CancellationTokenSource? _findDebounce;

    /// <summary>
    /// Set once the find strip has just (re)opened, so the next render pass focuses its
    /// input - one pass only.
    /// </summary>
    private bool _focusFindInput;

    /// <summary>
    /// Requests a reveal pass on the next render: the current match is selected and
    /// scrolled into view (<see cref="RevealFindCurrentAsync"/>). Cleared after one pass.
    /// </summary>
    private bool _revealFindCurrent;

    /// <summary>
    /// The view index of a row to select and scroll to on the next render pass, or `-1`
    /// for none.
    /// </summary>
    private int _revealCloseIndex;

    private List<FieldMappingRow> _findView = new();

    private const string TEXT_COLUMN_WIDTH = "200";
    private const string EXPRESSION_COLUMN_WIDTH = "300";
    private const string BOOLEAN_COLUMN_WIDTH = "110";
    private const string NUMERIC_COLUMN_WIDTH = "120";
    private const string FIELD_TYPE_COLUMN_WIDTH = "110";
    private const string BATCH_CELL_COLUMN_WIDTH = "170";

    /// <summary>Default script-editor dialog width.</summary>
    private const string SCRIPT_DIALOG_WIDTH = "65%";

    /// <summary>Default script-editor dialog height.</summary>
    private const string SCRIPT_DIALOG_HEIGHT = "80%";

    /// <summary>
    /// Default script-editor dialog min-height - large enough that a short viewport still gets a usable (scrollable) editor.
    /// </summary>
    private const string SCRIPT_DIALOG_MIN_HEIGHT = "700px";

    /// <summary>
    /// Width of the compact dialogs, which hold a short form rather than a code editor.
    /// </summary>
    private const string COMPACT_DIALOG_WIDTH = "480px";

    private const string SET_DATA_SOURCE = "Pelrobex.Ej2FieldSelect.setDataSource";

    private static readonly IReadOnlyList<FieldMapColumnDto> DEFAULT_COLUMNS;

    private SfGrid<FieldMappingRow>? _grid;
    private FieldMappingBatchPanel? _batchPanel;
    private bool _suppressNextRender;
    private bool _forwardingClick;
    private IReadOnlyList<FieldMapColumnDto>? _effectiveColumnSource;
    private List<EffectiveColumnView>? _effectiveColumns;
    private List<FieldMappingRow> _rows;
    private FieldMappingRow? _editRow;
    private IReadOnlyList<FieldMappingRow>? _seededFrom;
    private bool _showDeleteConfirm;
    private FieldMappingRow? _pendingDeleteRow;
    private bool _deleteAllowed;
    private bool _showUnselectConfirm;
    private FieldMappingRow? _pendingUnselectRow;
    private bool _showDiscardBatchConfirm;
    private string? _pendingRecordId;
    private bool _batchEditing;
    private List<object>? _toolbarItems;
    private string? _toolbarSignature;
    private readonly FieldMappingToolbarBuilder _toolbarBuilder;
    private int _gridVersion;

    [Inject]
    protected IJSRuntime JS { get; set; } = default!;

    /// <summary>
    /// The shared save-in-progress lock cascaded by the page, or `null` where the page
    /// supplies none.
    /// </summary>
    [CascadingParameter]
    public FieldMapEditLock? EditLock { get; set; }

    /// <summary>The grid's row data, owned by the caller.</summary>
    [Parameter]
    public IReadOnlyList<FieldMappingRow> Rows { get; set; } = [];

    /// <summary>The columns to display, keyed to the schema by <see cref="FieldMapColumnDto.Key"/>.</summary>
    [Parameter]
    public IReadOnlyList<FieldMapColumnDto> Columns { get; set; } = [];

    /// <summary>What the current target supports.</summary>
    [Parameter]
    public FieldMapCapabilities Capabilities { get; set; } = FieldMapCapabilities.RenamableFields | FieldMapCapabilities.SelectableFields | FieldMapCapabilities.ReorderableFields;

    [Parameter] public EventCallback<FieldMappingRow> RowChanged { get; set; }
    [Parameter] public EventCallback<FieldMappingRow> RowDeleted { get; set; }
    [Parameter] public EventCallback<FieldMappingRow> RowSelectionChanged { get; set; }
    [Parameter] public EventCallback<IReadOnlyList<FieldMappingRow>> RowsReordered { get; set; }

    /// <summary>
    /// Identity of the transform package being edited, or `null`.
    /// </summary>
    [Parameter]
    public string? TransformHash { get; set; }

    /// <summary>The selected record id (the mapping's two-way key), or `null`.</summary>
    [Parameter]
    public string? RecordId { get; set; }

    /// <summary>
    /// Notifies two-way binding of <see cref="RecordId"/>; raised only when the picked record
    /// actually differs from the current one.
    /// </summary>
    [Parameter]
    public EventCallback<string> RecordIdChanged { get; set; }

    /// <summary>
    /// The selector dropdown's options, or `null`/empty to hide it.
    /// </summary>
    [Parameter]
    public IReadOnlyList<RecordOption>? Records { get; set; }

    /// <summary>Whether editing is allowed - `false` for a read-only consumer.</summary>
    [Parameter]
    public bool Enabled { get; set; } = true;

    /// <summary>Shows the busy indicator while the host loads or validates the field map.</summary>
    [Parameter]
    public bool Loading { get; set; }

    /// <summary>
    /// Optional host status shown above the grid.
    /// </summary>
    [Parameter]
    public string? ToolbarStatus { get; set; }

    /// <summary>
    /// Whether a field's value may span multiple values - adds the Multi-Value column beside
    /// the expression column.
    /// </summary>
    [Parameter]
    public bool AllowMultipleValues { get; set; }

    /// <summary>
    /// When <c>true</c>, the field-type dialog exposes the LOG KEY option.
    /// </summary>
    [Parameter]
    public bool ShowLogKey { get; set; }

    /// <summary>Content rendered between the record selector and the grid, if any.</summary>
    [Parameter]
    public RenderFragment? RecordOptions { get; set; }

    /// <summary>
    /// When supplied, a record-area card groups <see cref="RecordOptions" /> on the left and
    /// this visualisation on the right; when absent, <see cref="RecordOptions" /> stays
    /// full-width above the grid.
    /// </summary>
    [Parameter]
    public RenderFragment? RecordVisualisation { get; set; }

    /// <summary>
    /// Consumer-rendered form fields for the row being edited.
    /// </summary>
    [Parameter]
    public RenderFragment<FieldMappingRow>? EditFormTemplate { get; set; }

    /// <summary>
    /// Synchronous consumer row validation; a non-empty result gates the row's save.
    /// </summary>
    [Parameter]
    public Func<FieldMappingRow, string?>? RowValidator { get; set; }

    /// <summary>
    /// Async counterpart to <see cref="RowValidator" /> - awaited after the synchronous check.
    /// </summary>
    [Parameter]
    public Func<FieldMappingRow, Task<string?>>? RowValidatorAsync { get; set; }

    /// <summary>
    /// Optional per-target rendering transform for a column's value.
    /// </summary>
    [Parameter]
    public Func<string, FieldMappingRow, string?>? ValueFormatter { get; set; }

    /// <summary>Whether the toolbar's add button is shown.</summary>
    [Parameter]
    public bool AllowAdd { get; set; } = true;

    /// <summary>Whether the toolbar's delete button is shown.</summary>
    [Parameter]
    public bool AllowDelete { get; set; } = true;

    /// <summary>
    /// Whether batch editing is available.
    /// </summary>
    [Parameter]
    public bool AllowBatchEdit { get; set; }

    /// <summary>
    /// Whether the toolbar's batch-edit button may begin editing.
    /// </summary>
    [Parameter]
    public bool CanBeginBatchEdit { get; set; }

    /// <summary>
    /// Raised after the batch panel saves its rows - the caller persists the change.
    /// </summary>
    [Parameter] public EventCallback<IReadOnlyList<FieldMappingRow>> RowsBatchSaved { get; set; }

    /// <summary>
    /// Key of the one column whose cell the caller swaps for a custom control in batch edit,
    /// or `null` when no column is swapped.
    /// </summary>
    [Parameter]
    public string? BatchCellColumnKey { get; set; }

    /// <summary>
    /// The caller's batch-edit cell control, rendered bound to a row.
    /// </summary>
    [Parameter] public RenderFragment<FieldMappingRow>? BatchCellTemplate { get; set; }

    /// <summary>
    /// Optional per-column grid width override, keyed by <see cref="FieldMapColumnDto.Key" />.
    /// </summary>
    [Parameter]
    public IReadOnlyDictionary<string, string>? ColumnWidths { get; set; }

    [Parameter] public List<ItemModel>? ExtraToolbarItems { get; set; }
    [Parameter] public EventCallback<ClickEventArgs> OnToolbarAction { get; set; }

    /// <summary>
    /// Whether the record selector dropdown is allowed.
    /// </summary>
    [Parameter]
    public bool ShowRecordSelector { get; set; } = true;

    /// <summary>
    /// Keeps the record selector visible even when <see cref="Records" /> is empty.
    /// </summary>
    [Parameter]
    public bool AlwaysShowRecordSelector { get; set; }

    /// <summary>
    /// The selector is hidden while batch editing or while the shared edit lock is held, so that
    /// the record cannot be switched away from unsaved or in-flight work.
    /// </summary>
    protected bool RecordSelectorVisible =>
        ShowRecordSelector && !_batchEditing && !(EditLock?.Locked ?? false) && (AlwaysShowRecordSelector || Records is { Count: > 0 });

    /// <summary>The columns actually drawn, in schema order.</summary>
    protected IReadOnlyList<FieldMapColumnDto> SchemaColumns => Columns.Where(c => c.Visible).ToList();

    /// <summary>
    /// Whether the Field column renames as a dropdown.
    /// </summary>
    protected bool RenamableEnabled => Capabilities.HasFlag(FieldMapCapabilities.RenamableFields);

    /// <summary>
    /// The find strip's match counter text.
    /// </summary>
    protected string FindCounter => _find.Counter;
    protected bool FindHasMatches => _find.HasMatches;

    /// <summary>
    /// These three are tied to AllowBatchEdit. When batch editing is available, the grid is
    /// read-only, selection checkboxes appear, and row edits go through the batch panel.
    /// </summary>
    protected bool BatchReadOnly => AllowBatchEdit;
    public bool BatchEditing => _batchEditing;
    protected bool SelectionEnabled => AllowBatchEdit;
    protected string MultiValueColumnWidth => AllowMultipleValues ? FieldMappingBatchPanel.MULTI_VALUE_WIDTH : "90";

    /// <summary>Content-derived grid signature; the grid re-renders only when it changes.</summary>
    protected string GridSignature => _gridVersion + "|" +
        _toolbarSignature + "|" +
        (ToolbarItems?.Count ?? 0) + "|" +
        (Enabled ? '1' : '0') +
        (AllowBatchEdit ? '1' : '0') + (_batchEditing ? '1' : '0') +
        (ReorderColumnPresent ? '1' : '0') + (SelectionEnabled ? '1' : '0') + (RenamableEnabled ? '1' : '0') +
        (AllowAdd ? '1' : '0') + (AllowDelete ? '1' : '0') +
        (AllowMultipleValues ? '1' : '0') + (ShowLogKey ? '1' : '0') +
        (EditFormTemplate != null ? '1' : '0') +
        (BatchCellTemplate != null ? '1' : '0') + (ValueFormatter != null ? '1' : '0') +
        '|' + TransformHash + '|' + RecordId + '|' + BatchCellColumnKey + '|' + DialogWidth + ',' + DialogHeight + ',' + DialogMinHeight + '|' + MultiValueColumnWidth + '|' + FindSignature +
        String.Concat(EffectiveColumns.Select(e => '|' + e.Key + ':' + e.Column.Header + ':' + e.Kind + ':' + (e.Column.ReadOnly ? '1' : '0') + ':' + WidthFor(e)));

    protected bool ToolbarStatusVisible => AllowAdd || AllowDelete || AllowBatchEdit || !string.IsNullOrEmpty(ToolbarStatus);

    /// <summary>
    /// Takes over Blazor's default event handling so that the Syncfusion grid does not re-render
    /// after every UI event. The grid rebuilds only when GridSignature changes, and InvalidateGrid
    /// is what changes it.
    /// </summary>
    Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object? arg)
    {
        bool renderElsewhere;
        Task task;
        try
        {
            // Invokes the handler before anything else so that the flags it sets, _forwardingClick
            // and _suppressNextRender, can be read once it returns or throws.
            task = callback.InvokeAsync(arg);
        }
        finally
        {
            // A click forwarded to the caller through OnToolbarAction re-renders through the
            // caller's own parameters, so the grid is not invalidated here. The flag is cleared in
            // the finally block so that a throwing handler cannot leave it set for the next event.
            renderElsewhere = _forwardingClick;
            _forwardingClick = false;
        }
        if (!_suppressNextRender && !renderElsewhere)
            InvalidateGrid();
        // A faulted task also counts as asynchronous here, so RenderAfterAsync awaits it and the
        // fault reaches the renderer. Only completed or cancelled tasks finish on this path.
        bool asynchronous = task.Status is not (TaskStatus.RanToCompletion or TaskStatus.Canceled);
        // Renders at once in every case, so dialogs and the find strip update before an
        // asynchronous handler finishes. The grid itself is still held back by the RenderGate
        // signature.
        StateHasChanged(); // render the non-grid changes now
        // An unfinished handler gets a second invalidate-and-render pass when it completes, which
        // picks up the state it changed after its first await.
        return asynchronous ? RenderAfterAsync(task, renderElsewhere) : Task.CompletedTask;
    }

    /// <summary>Whether any row's delete is currently allowed.</summary>
    public bool DeleteEnabled => Enabled && _deleteAllowed && AllowDelete;

    public bool DeleteConfirmVisible => _showDeleteConfirm;

    public bool UnselectConfirmVisible => _showUnselectConfirm;

    public bool BatchDirty => _batchPanel?.Dirty ?? false;
    /// <summary>
    /// While batch editing, this reads the panel's working copy. It falls back to _rows if the
    /// panel has not been captured yet.
    /// </summary>
    public IReadOnlyList<FieldMappingRow> WorkingRows => _batchEditing ? (_batchPanel?.Rows ?? _rows) : _rows;
    public string? BatchError => _batchPanel?.Error;

    public bool BatchRemoveConfirmVisible => _batchPanel?.RemoveConfirmVisible ?? false;

    public IReadOnlyList<string> BatchRemovals => _batchPanel?.Removals ?? Array.Empty<string>();
    public bool DiscardBatchConfirmVisible => _showDiscardBatchConfirm;

    protected List<object>? ToolbarItems => _toolbarItems;

    /// <summary>Dialog width - defaults to the script editor's (<see cref="SCRIPT_DIALOG_WIDTH" />); compact dialogs use <see cref="COMPACT_DIALOG_WIDTH" />.</summary>
    [Parameter]
    public string DialogWidth { get; set; } = SCRIPT_DIALOG_WIDTH;

    /// <summary>Dialog height - defaults to <see cref="SCRIPT_DIALOG_HEIGHT" />.</summary>
    [Parameter]
    public string DialogHeight { get; set; } = SCRIPT_DIALOG_HEIGHT;

    /// <summary>
    /// Dialog min-height - defaults to <see cref="SCRIPT_DIALOG_MIN_HEIGHT" />; compact dialogs pass an empty string to disable it.
    /// </summary>
    [Parameter]
    public string DialogMinHeight { get; set; } = SCRIPT_DIALOG_MIN_HEIGHT;

    private static readonly Dictionary<IntManFieldTypeEnum, string> FIELD_TYPE_NAMES = new()
    {
        [IntManFieldTypeEnum.eString] = FieldTypeNames.STRING,
        [IntManFieldTypeEnum.eLongInt] = FieldTypeNames.INT,
        [IntManFieldTypeEnum.eDecimal] = FieldTypeNames.FLOAT,
        [IntManFieldTypeEnum.eBoolean] = FieldTypeNames.BOOL,
        [IntManFieldTypeEnum.eDate] = FieldTypeNames.DATETIME,
    };

    /// <summary>
    /// The field-type options, in display order.
    /// </summary>
    public static readonly List<EnumOption<IntManFieldTypeEnum>> FieldTypeOptions =
        Enum.GetValues<IntManFieldTypeEnum>()
            .Where(FIELD_TYPE_NAMES.ContainsKey)
            .Select(v => new EnumOption<IntManFieldTypeEnum>(v, FIELD_TYPE_NAMES[v]))
            .ToList();

    /// <summary>
    /// The key under which the field-type options are registered with the client-side
    /// field select on first render.
    /// </summary>
    public const string FIELD_TYPE_DATASOURCE_KEY = "fieldMappingFieldTypes";

    private static readonly List<FieldTypeItem> FIELD_TYPE_ITEMS = FieldTypeOptions
        .Select(o => new FieldTypeItem { Id = o.Key.ToString(), Text = o.Value })
        .ToList();

    public sealed class FieldTypeItem
    {
        public string? Id { get; set; }
        public string? Text { get; set; }
    }

    /// <summary>A marker on the find rail: the matching row, its label, its position and whether it is the current match.</summary>
    protected sealed record FindTick
    {
        public string RowKey { get; init; } = default!;
        public string Label { get; init; } = default!;
        public string Top { get; init; } = default!;
        public bool Current { get; init; }
    }

    /// <summary>A drawn column together with its key and kind.</summary>
    protected sealed record EffectiveColumnView
    {
        public FieldMapColumnDto Column { get; init; } = default!;
        public string Key { get; init; } = default!;
        public FieldMapColumnKind Kind { get; init; }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // This is the scoped-CSS attribute. It must match the attribute written into the literal
        // icon markup below, or the scoped styles will not apply to those icons.
        const string cssScope = "b-5jglqo33ux";

        // The parts are joined by spaces, so a false condition leaves an extra space in the class
        // list. This does not affect the browser.
        string rootClass = $"field-mapping-grid {(_find.IsOpen ? "field-mapping-find-open" : null)} {(_deleteAllowed ? null : "delete-disabled")} {(ReorderColumnInactive ? "reorder-column-inactive" : null)} {(Loading ? "field-mapping-grid-loading" : null)} {(ToolbarStatusVisible ? "toolbar-status-visible" : null)}";

        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", rootClass);
        __builder.AddAttribute(2, cssScope);
        __builder.AddElementReferenceCapture(3, element => _rootElement = element);

        // The fragment is built once and then placed in whichever branch renders, so both layouts
        // show the same selector.
        RenderFragment recordSelector = RenderRecordSelector;

        if (RecordVisualisation != null)
        {
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "field-mapping-record-area");
            __builder.AddAttribute(12, cssScope);
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "field-mapping-record-main");
            __builder.AddAttribute(15, cssScope);
            // RecordOptions is still rendered when the selector is hidden. Only the dropdown
            // depends on RecordSelectorVisible.
            if (RecordSelectorVisible)
                __builder.AddContent(16, recordSelector);
            __builder.AddContent(17, RecordOptions);
            __builder.CloseElement();
            __builder.OpenElement(18, "div");
            __builder.AddAttribute(19, "class", "field-mapping-record-visualisation");
            __builder.AddAttribute(20, cssScope);
            __builder.AddContent(21, RecordVisualisation);
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            if (RecordSelectorVisible)
                __builder.AddContent(22, recordSelector);
            __builder.AddContent(23, RecordOptions);
        }

        if (_find.IsOpen)
        {
            __builder.OpenElement(30, "div");
            __builder.AddAttribute(31, "class", "field-mapping-find");
            __builder.AddAttribute(32, "role", "search");
            __builder.AddAttribute(33, cssScope);

            __builder.OpenElement(34, "label");
            __builder.AddAttribute(35, "class", "field-mapping-find-label");
            __builder.AddAttribute(36, "for", _findInputId);
            __builder.AddAttribute(37, cssScope);
            __builder.AddContent(38, BlazorUIRsrc.FIELD_MAPPING_FIND_LABEL);
            __builder.CloseElement();

            __builder.OpenElement(39, "input");
            __builder.AddAttribute(40, "id", _findInputId);
            __builder.AddAttribute(41, "type", "text");
            __builder.AddAttribute(42, "class", "e-input field-mapping-find-input");
            __builder.AddAttribute(43, "autocomplete", "off");
            __builder.AddAttribute(44, "placeholder", BlazorUIRsrc.FIELD_MAPPING_FIND_PLACEHOLDER);
            // The value is bound only one way from _findText. OnFindInput must keep _findText in
            // step with the input, or the next render will overwrite what the user typed.
            __builder.AddAttribute(45, "value", _findText);
            __builder.AddAttribute(46, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFindInput));
            __builder.AddAttribute(47, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnFindKeyDown));
            __builder.AddAttribute(48, cssScope);
            __builder.AddElementReferenceCapture(49, element => _findInput = element);
            __builder.CloseElement();

            __builder.OpenElement(50, "span");
            __builder.AddAttribute(51, "class", "field-mapping-find-counter");
            __builder.AddAttribute(52, "aria-live", "polite");
            __builder.AddAttribute(53, cssScope);
            __builder.AddContent(54, FindCounter);
            __builder.CloseElement();

            __builder.OpenElement(55, "button");
            __builder.AddAttribute(56, "type", "button");
            __builder.AddAttribute(57, "class", "e-btn e-flat field-mapping-find-previous");
            __builder.AddAttribute(58, "title", BlazorUIRsrc.FIELD_MAPPING_FIND_PREVIOUS);
            __builder.AddAttribute(59, "aria-label", BlazorUIRsrc.FIELD_MAPPING_FIND_PREVIOUS);
            __builder.AddAttribute(60, "disabled", !FindHasMatches);
            __builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FindPrevious()));
            __builder.AddAttribute(62, cssScope);
            __builder.AddMarkupContent(63, "<span class=\"e-icons e-chevron-up\" aria-hidden=\"true\" b-5jglqo33ux></span>");
            __builder.CloseElement();

            __builder.OpenElement(64, "button");
            __builder.AddAttribute(65, "type", "button");
            __builder.AddAttribute(66, "class", "e-btn e-flat field-mapping-find-next");
            __builder.AddAttribute(67, "title", BlazorUIRsrc.FIELD_MAPPING_FIND_NEXT);
            __builder.AddAttribute(68, "aria-label", BlazorUIRsrc.FIELD_MAPPING_FIND_NEXT);
            __builder.AddAttribute(69, "disabled", !FindHasMatches);
            __builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => FindNext()));
            __builder.AddAttribute(71, cssScope);
            __builder.AddMarkupContent(72, "<span class=\"e-icons e-chevron-down\" aria-hidden=\"true\" b-5jglqo33ux></span>");
            __builder.CloseElement();

            __builder.OpenElement(73, "label");
            __builder.AddAttribute(74, "class", "field-mapping-find-only");
            __builder.AddAttribute(75, cssScope);
            __builder.OpenElement(76, "input");
            __builder.AddAttribute(77, "type", "checkbox");
            __builder.AddAttribute(78, "class", "field-mapping-find-only-toggle");
            __builder.AddAttribute(79, "checked", _find.MatchesOnly);
            __builder.AddAttribute(80, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFindMatchesOnlyChanged));
            __builder.AddAttribute(81, cssScope);
            __builder.CloseElement();
            __builder.AddContent(82, BlazorUIRsrc.FIELD_MAPPING_FIND_MATCHES_ONLY);
            __builder.CloseElement();

            __builder.OpenElement(83, "button");
            __builder.AddAttribute(84, "type", "button");
            __builder.AddAttribute(85, "class", "e-btn e-flat field-mapping-find-close");
            __builder.AddAttribute(86, "title", BlazorUIRsrc.FIELD_MAPPING_FIND_CLOSE);
            __builder.AddAttribute(87, "aria-label", BlazorUIRsrc.FIELD_MAPPING_FIND_CLOSE);
            __builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseFind));
            __builder.AddAttribute(89, cssScope);
            __builder.AddMarkupContent(90, "<span class=\"e-icons e-close\" aria-hidden=\"true\" b-5jglqo33ux></span>");
            __builder.CloseElement();

            __builder.CloseElement();
        }

        __builder.OpenElement(100, "div");
        __builder.AddAttribute(101, "class", "field-mapping-grid-body");
        __builder.AddAttribute(102, cssScope);

        if (ToolbarStatusVisible)
        {
            __builder.OpenElement(103, "div");
            __builder.AddAttribute(104, "class", "field-mapping-toolbar-status");
            __builder.AddAttribute(105, cssScope);
            __builder.AddContent(106, ToolbarStatus);
            __builder.CloseElement();
        }

        __builder.OpenElement(107, "div");
        __builder.AddAttribute(108, "class", "field-mapping-grid-main");
        __builder.AddAttribute(109, cssScope);

        __builder.OpenElement(110, "div");
        __builder.AddAttribute(111, "class", "field-mapping-grid-table");
        __builder.AddAttribute(112, cssScope);
        // RenderGate re-runs RenderGrid only when the signature changes. This is what keeps
        // ordinary renders from rebuilding the Syncfusion grid.
        __builder.OpenComponent<RenderGate>(113);
        __builder.AddComponentParameter(114, "Signature", GridSignature);
        __builder.AddAttribute(115, "ChildContent", (RenderFragment)RenderGrid);
        __builder.CloseComponent();
        __builder.CloseElement();

        if (FindRailVisible)
        {
            __builder.OpenElement(120, "div");
            __builder.AddAttribute(121, "class", "field-mapping-find-rail");
            __builder.AddAttribute(122, cssScope);
            // Each tick's click handler captures its own FindTick instance, so clicking a marker
            // acts on the match that was drawn.
            foreach (FindTick tick in FindTicks)
            {
                __builder.OpenElement(123, "button");
                __builder.AddAttribute(124, "type", "button");
                __builder.AddAttribute(125, "class", "field-mapping-find-tick " + (tick.Current ? "field-mapping-find-tick-current" : null));
                __builder.AddAttribute(126, "style", "top: " + tick.Top);
                __builder.AddAttribute(127, "title", tick.Label);
                __builder.AddAttribute(128, "aria-label", tick.Label);
                __builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnFindTickClick(tick)));
                __builder.AddAttribute(130, cssScope);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.CloseElement();

        // The batch panel exists only when batch editing is allowed and the grid is enabled.
        // Otherwise _batchPanel stays null, and BatchDirty and BatchError report false and null.
        if (AllowBatchEdit && Enabled)
        {
            __builder.OpenComponent<FieldMappingBatchPanel>(140);
            // The panel is given the component's own copy of the rows, not the caller's Rows
            // parameter.
            __builder.AddComponentParameter(141, "Rows", (IReadOnlyList<FieldMappingRow>)_rows);
            __builder.AddComponentParameter(142, "RowValidator", RowValidator);
            __builder.AddComponentParameter(143, "RowValidatorAsync", RowValidatorAsync);
            __builder.AddComponentParameter(144, "Saved", EventCallback.Factory.Create<IReadOnlyList<FieldMappingRow>>(this, OnBatchSaved));
            __builder.AddComponentReferenceCapture(145, panel => _batchPanel = (FieldMappingBatchPanel)panel);
            __builder.CloseComponent();
        }

        __builder.OpenComponent<FieldMappingConfirmDialog>(150);
        __builder.AddComponentParameter(151, "Header", "Delete Field");
        __builder.AddComponentParameter(152, "OnConfirm", EventCallback.Factory.Create(this, ConfirmDeleteAsync));
        __builder.AddComponentParameter(153, "OnCancel", EventCallback.Factory.Create(this, CancelDelete));
        __builder.AddComponentParameter(154, "Visible", _showDeleteConfirm);
        // The dialog can close itself, for example through its close button. VisibleChanged keeps
        // the flag in step without running confirm or cancel, so the pending row is kept until one
        // of those handlers runs.
        __builder.AddComponentParameter(155, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _showDeleteConfirm = visible));
        __builder.AddAttribute(156, "ChildContent", (RenderFragment)RenderDeleteConfirmContent);
        __builder.CloseComponent();

        __builder.OpenComponent<FieldMappingConfirmDialog>(160);
        __builder.AddComponentParameter(161, "Header", "Remove Field");
        __builder.AddComponentParameter(162, "OnConfirm", EventCallback.Factory.Create(this, ConfirmUnselectAsync));
        __builder.AddComponentParameter(163, "OnCancel", EventCallback.Factory.Create(this, CancelUnselect));
        __builder.AddComponentParameter(164, "Visible", _showUnselectConfirm);
        __builder.AddComponentParameter(165, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _showUnselectConfirm = visible));
        __builder.AddAttribute(166, "ChildContent", (RenderFragment)RenderUnselectConfirmContent);
        __builder.CloseComponent();

        __builder.OpenComponent<FieldMappingConfirmDialog>(170);
        __builder.AddComponentParameter(171, "Header", "Change Transaction");
        __builder.AddComponentParameter(172, "OnConfirm", EventCallback.Factory.Create(this, ConfirmDiscardBatchAsync));
        __builder.AddComponentParameter(173, "OnCancel", EventCallback.Factory.Create(this, CancelDiscardBatch));
        __builder.AddComponentParameter(174, "Visible", _showDiscardBatchConfirm);
        __builder.AddComponentParameter(175, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => _showDiscardBatchConfirm = visible));
        __builder.AddAttribute(176, "ChildContent", (RenderFragment)RenderDiscardBatchConfirmContent);
        __builder.CloseComponent();

        __builder.CloseElement();
    }

    /// <summary>
    /// The grid's columns: the hidden primary key, the Import selection column when selection
    /// is enabled, one column per drawn schema column and the Multi-Value column beside the
    /// expression column when multiple values are allowed.
    /// </summary>
    private void RenderGridColumns(RenderTreeBuilder builder)
    {
        // The hidden primary-key column lets the grid identify rows by RowKey across refreshes,
        // selection and editing.
        builder.OpenComponent<GridColumn>(0);
        builder.AddComponentParameter(1, "Field", "RowKey");
        builder.AddComponentParameter(2, "IsPrimaryKey", true);
        builder.AddComponentParameter(3, "Visible", false);
        builder.CloseComponent();

        if (SelectionEnabled)
        {
            builder.OpenComponent<GridColumn>(4);
            builder.AddComponentParameter(5, "HeaderText", "Import");
            builder.AddComponentParameter(6, "Width", "90");
            builder.AddComponentParameter(7, "AllowEditing", false);
            builder.AddComponentParameter(8, "TextAlign", TextAlign.Justify);
            builder.AddComponentParameter(9, "HeaderTextAlign", TextAlign.Justify);
            builder.AddAttribute(10, "Template", (RenderFragment<object>)ImportCellTemplate);
            builder.CloseComponent();
        }

        foreach (EffectiveColumnView view in EffectiveColumns)
        {
            FieldMapColumnDto column = view.Column;
            string key = view.Key;
            FieldMapColumnKind kind = view.Kind;
            // Only the first drawn column carries the marker. The comparison is by reference, so
            // it depends on EffectiveColumns returning the same list on each call.
            bool markerColumn = ReferenceEquals(view, EffectiveColumns[0]);

            builder.OpenComponent<GridColumn>(11);
            builder.AddComponentParameter(12, "HeaderText", column.Header);
            builder.AddComponentParameter(13, "Width", WidthFor(view));
            builder.AddComponentParameter(14, "AllowEditing", !column.ReadOnly);
            builder.AddAttribute(15, "Template", (RenderFragment<object>)(context => CellTemplate(context, view, key, kind, markerColumn)));
            builder.CloseComponent();

            // The Multi-Value column is placed straight after the "eval" column. If no visible
            // column has that key, it is never drawn, whatever AllowMultipleValues is set to.
            if (key == "eval" && AllowMultipleValues)
            {
                builder.OpenComponent<GridColumn>(16);
                builder.AddComponentParameter(17, "HeaderText", "Multi-Value");
                builder.AddComponentParameter(18, "Width", MultiValueColumnWidth);
                builder.AddAttribute(19, "Template", (RenderFragment<object>)MultiValueCellTemplate);
                builder.CloseComponent();
            }
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The field-type list is registered with the client-side field select only once per
        // component instance. A disconnected circuit is ignored because there is nothing left to
        // render into.
        if (firstRender)
        {
            try
            {
                await JS.InvokeVoidAsync(SET_DATA_SOURCE, FIELD_TYPE_DATASOURCE_KEY, FIELD_TYPE_ITEMS);
            }
            catch (JSDisconnectedException)
            {
            }
        }
        // The find post-render work runs on every render, because its flags may be set by any
        // event.
        await AfterRenderFindAsync();
    }

    /// <summary>
    /// The find strip's post-render work: focuses the freshly opened input, reveals a
    /// pending row index and reveals the current match when requested.
    /// </summary>
    private async Task AfterRenderFindAsync()
    {
        // The flag is cleared before the await so that a render triggered during focusing cannot
        // focus the input a second time. Focus errors are swallowed because the input may already
        // be gone.
        if (_focusFindInput && _find.IsOpen)
        {
            _focusFindInput = false;
            try
            {
                await _findInput.FocusAsync();
            }
            catch (JSException)
            {
            }
            catch (JSDisconnectedException)
            {
            }
        }

        // The index is reset to -1 before awaiting so that the reveal happens only once.
        if (_revealCloseIndex >= 0)
        {
            int index = _revealCloseIndex;
            _revealCloseIndex = -1;
            await SelectViewRowAsync(index);
            // nth-child counts from 1, so view index 0 maps to selector position 1. For example,
            // index 4 becomes ".e-gridcontent tr.e-row:nth-child(5)".
            await ScrollRowIntoViewAsync(string.Format(CultureInfo.InvariantCulture, ROW_AT_SELECTOR, index + 1));
        }

        // The current match is revealed after any pending index reveal, so when both are requested
        // the current match wins the final selection and scroll.
        if (_revealFindCurrent)
        {
            _revealFindCurrent = false;
            await RevealFindCurrentAsync();
        }
    }

    /// <summary>
    /// A superseded keystroke cancels the delay and returns without searching. Only a token that
    /// survives the whole 200 ms applies the search, and it does so on the renderer's
    /// synchronisation context.
    /// </summary>
    private async Task DebounceFindAsync(CancellationToken token)
    {
        try
        {
            await Task.Delay(FIND_DEBOUNCE_MILLISECONDS, token);
        }
        catch (TaskCanceledException)
        {
            return;
        }
        await InvokeAsync(() => ApplyDebouncedFind(token));
    }

    private async Task ApplySelectionAsync(FieldMappingRow row, bool selected)
    {
        // The row passed in may be a clone, such as a grid context item, rather than the instance
        // stored in _rows. Both are updated so that the next refresh shows the new state.
        row.Selected = selected;
        FieldMappingRow? stored = _rows.FirstOrDefault(r => r.RowKey == row.RowKey);
        if (stored != null && !ReferenceEquals(stored, row))
            stored.Selected = selected;
        if (_grid != null)
            await _grid.Refresh(false);
        await RowSelectionChanged.InvokeAsync(row);
    }

    /// <summary>
    /// Invalidating first ensures the grid is rebuilt with the restored rows and the read-only
    /// batch columns.
    /// </summary>
    private async Task CancelBatchEdit()
    {
        InvalidateGrid();
        _batchEditing = false;
        // Releasing the shared lock shows the record selector again and unblocks the rest of the
        // page.
        EditLock?.SetLocked(false);
        // The caller's rows are cloned so that discarded batch edits never touch the caller's
        // instances. A null Rows value gives an empty list.
        _rows = Rows?.Select(r => r.Clone()).ToList() ?? new List<FieldMappingRow>();
        // Recording the seed source stops the next parameter pass from treating the same caller
        // list as new data and reseeding.
        _seededFrom = Rows;
        _batchPanel?.Reset();
        if (_grid != null)
            await _grid.Refresh(false);
    }

    private async Task<bool> CaptureFindFocusAsync()
    {
        try
        {
            // The script reports whether focus was inside this component's find strip. Any interop
            // failure counts as "did not have focus".
            return await JS.InvokeAsync<bool>(CAPTURE_FIND_FOCUS, _rootElement);
        }
        catch (JSException)
        {
            return false;
        }
        catch (JSDisconnectedException)
        {
            return false;
        }
    }

    private async Task ConfirmDeleteAsync()
    {
        // The dialog and the pending row are cleared before any await, so a second confirm
        // arriving during the refresh finds nothing to delete.
        _showDeleteConfirm = false;
        FieldMappingRow? row = _pendingDeleteRow;
        _pendingDeleteRow = null;
        if (row == null)
            return;
        // The row is removed by RowKey, not by reference, because the pending row may be a clone
        // of the stored one.
        _rows.RemoveAll(r => r.RowKey == row.RowKey);
        if (_grid != null)
            await _grid.Refresh(false);
        // DeleteAsync runs only after the local list and the grid already show the row as gone.
        await DeleteAsync(row);
    }

    private async Task ConfirmDiscardBatchAsync()
    {
        _showDiscardBatchConfirm = false;
        string? recordId = _pendingRecordId;
        _pendingRecordId = null;
        // The record switch that was held back in OnRecordChanged is only now passed to the
        // caller. The batch changes are discarded when the caller supplies new rows.
        if (recordId != null)
            await RecordIdChanged.InvokeAsync(recordId);
    }

    private async Task ConfirmUnselectAsync()
    {
        _showUnselectConfirm = false;
        FieldMappingRow? row = _pendingUnselectRow;
        _pendingUnselectRow = null;
        if (row != null)
            await ApplySelectionAsync(row, false);
    }

    private async Task CancelEditAsync()
    {
        SetEditRow(null);
        if (_grid != null)
            await _grid.CloseEditAsync();
    }

    private async Task SaveEditAsync()
    {
        // A failed validation leaves the edit form open so the user can correct the row.
        if (!await SaveAsync())
            return;
        if (_grid != null)
        {
            await _grid.CloseEditAsync();
            await _grid.Refresh(false);
        }
    }

    private async Task OnBatchSaved(IReadOnlyList<FieldMappingRow> rows)
    {
        // The batch state is cleared and the lock released before notifying the caller, so a
        // re-render triggered by the caller already shows normal mode.
        _batchEditing = false;
        // The saved rows become the new baseline. They are cloned so that later edits to _rows do
        // not change it.
        _seededFrom = _rows.Select(r => r.Clone()).ToList();
        EditLock?.SetLocked(false);
        await RowsBatchSaved.InvokeAsync(rows);
    }

    private async Task OnSelectionToggledAsync(FieldMappingRow row, bool selected)
    {
        // In batch mode a selection change only marks the working row. It is neither confirmed nor
        // reported until the batch is saved.
        if (AllowBatchEdit)
        {
            row.Selected = selected;
            return;
        }
        await RequestSelectionChangeAsync(row, selected);
    }

    private async Task OnRecordChanged(Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, RecordOption> e)
    {
        // Picking the record that is already selected does nothing and raises no event.
        if (e.Value == RecordId)
            return;
        if (BatchDirty)
        {
            // The dropdown's change is cancelled so it keeps showing the current record while the
            // user decides whether to discard the batch.
            e.Cancel = true;
            _pendingRecordId = e.Value;
            _showDiscardBatchConfirm = true;
            return;
        }
        await RecordIdChanged.InvokeAsync(e.Value);
    }

    private async Task OnRowDropped(RowDroppedEventArgs<FieldMappingRow> args)
    {
        // Reordering is reported only outside batch mode. The caller receives a snapshot copy of
        // _rows.
        if (args == null || AllowBatchEdit)
            return;
        await RowsReordered.InvokeAsync(_rows.ToList());
    }

    private async Task OnToolbarClick(ClickEventArgs args)
    {
        string? id = args?.Item?.Id;
        if (string.IsNullOrEmpty(id))
            return;

        switch (id)
        {
            case "FieldMapBatchEdit":
                // Begin, save and cancel each check the batch state, so a stale or repeated
                // toolbar click has no effect.
                if (!_batchEditing && CanBeginBatchEdit)
                    BeginBatchEdit();
                break;
            case "FieldMapBatchSave":
                if (_batchEditing)
                    await SaveBatchAsync();
                break;
            case "FieldMapBatchCancel":
                if (_batchEditing)
                    await CancelBatchEdit();
                break;
            case "FieldMapFind":
                ToggleFind();
                break;
            default:
                // Any unknown toolbar id is passed to the caller. Setting this flag skips the grid
                // invalidation, because the caller re-renders through its own parameters.
                _forwardingClick = true;
                await OnToolbarAction.InvokeAsync(args);
                break;
        }
    }

    /// <summary>
    /// Finishes an event whose handler completed asynchronously: once it is done the grid is
    /// invalidated (unless the click was forwarded to the caller) and the component renders.
    /// </summary>
    private async Task RenderAfterAsync(Task task, bool forwarded)
    {
        try
        {
            // A cancelled handler ends quietly with no further render. Any other exception
            // propagates out of this method.
            await task;
        }
        catch when (task.IsCanceled)
        {
            return;
        }
        if (!forwarded)
            InvalidateGrid();
        StateHasChanged();
    }

    private async Task RequestSelectionChangeAsync(FieldMappingRow row, bool selected)
    {
        // A null row, or a request for the state the row already has, does nothing. Selecting
        // applies at once, while unselecting must be confirmed first.
        if (row == null || row.Selected == selected)
            return;
        if (selected)
        {
            await ApplySelectionAsync(row, true);
        }
        else
        {
            _pendingUnselectRow = row;
            _showUnselectConfirm = true;
        }
    }

    private async Task RestoreFindFocusAsync()
    {
        try
        {
            await JS.InvokeVoidAsync(RESTORE_FIND_FOCUS, _rootElement);
        }
        catch (JSException)
        {
        }
        catch (JSDisconnectedException)
        {
        }
    }

    private async Task RevealFindCurrentAsync()
    {
        // Returns without action when the current match is not among the rows in view, for example
        // after the matches-only view has changed.
        int index = ViewRows.FindIndex(IsFindCurrent);
        if (index < 0)
            return;
        await SelectViewRowAsync(index);
        await ScrollRowIntoViewAsync(FIND_CURRENT_SELECTOR);
    }

    private async Task<bool> SaveAsync()
    {
        if (_editRow == null)
            return false;
        // The name check is against the other rows' names, so a row keeping its own unchanged name
        // does not clash with itself.
        if (ValidateFieldName(_editRow.FieldName, OtherFieldNames()) != null)
            return false;
        if (RowValidator != null && !string.IsNullOrEmpty(RowValidator(_editRow)))
            return false;
        // The asynchronous validator runs only after the synchronous checks pass, and any
        // non-empty message rejects the save.
        if (RowValidatorAsync != null && !string.IsNullOrEmpty(await RowValidatorAsync(_editRow)))
            return false;
        // The edited row is reconciled into the component's own state before the caller is
        // notified.
        Reconcile(_editRow);
        await RowChanged.InvokeAsync(_editRow);
        return true;
    }

    /// <summary>
    /// Scrolls the row matched by <paramref name="selector"/> into view, retrying a few times
    /// while the grid has not rendered it yet.
    /// </summary>
    private async Task ScrollRowIntoViewAsync(string selector)
    {
        // The row may not be in the DOM yet right after a refresh. The scroll is retried up to 5
        // times, 50 ms apart, so the wait is at most about 250 ms. An interop error ends the
        // retries at once.
        for (int attempt = 0; attempt < FIND_REVEAL_ATTEMPTS; attempt++)
        {
            bool scrolled;
            try
            {
                scrolled = await JS.InvokeAsync<bool>(SCROLL_ROW_INTO_VIEW, _rootElement, selector);
            }
            catch (JSException)
            {
                return;
            }
            catch (JSDisconnectedException)
            {
                return;
            }
            if (scrolled)
                return;
            await Task.Delay(FIND_REVEAL_RETRY_MILLISECONDS);
        }
    }

    /// <summary>
    /// Selects the view row at <paramref name="index"/>, handing focus back to the find input
    /// when it had it.
    /// </summary>
    private async Task SelectViewRowAsync(int index)
    {
        // In batch mode a row is never selected programmatically, because selection there belongs
        // to the checkboxes. A negative index also does nothing.
        if (AllowBatchEdit || _grid == null || index < 0)
            return;
        // Selecting a row moves focus into the grid. Focus is captured first so that typing in the
        // find input is not interrupted while moving between matches.
        bool hadFindFocus = await CaptureFindFocusAsync();
        await _grid.SelectRowAsync(index, null, false);
        if (hadFindFocus)
            await RestoreFindFocusAsync();
    }
}
