/*
 * Keeps the grid's own cloned rows and edits them in three ways: a row form that works on a
 * further copy held in _editRow, in-place batch editing, and a find strip. On each parameter set,
 * OnParametersSet reseeds _rows from the caller only when the list instance changes and no batch
 * is open. It also rebuilds the toolbar items and their signature. Find state in _find drives
 * which rows are drawn, the match ticks and the current-row highlight. InvalidateGrid bumps
 * _gridVersion after changes that alter what the cells show. Deletes and unselects are held as
 * pending rows until a confirmation dialog's content reads them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// The field mapping grid's other half: seeding its own rows from the caller's, the drawn columns and
/// cells, the row edit form and its name rule, delete, the find strip's state and the batch edit.
/// </summary>
public partial class FieldMappingGrid
{
    /// <summary>
    /// DEFAULT_COLUMNS is the name and type pair that EffectiveColumns falls back to when
    /// SchemaColumns is empty.
    /// </summary>
    static FieldMappingGrid()
    {
        DEFAULT_COLUMNS = new List<FieldMapColumnDto>
        {
            new() { Key = "name", Header = "Field", Kind = nameof(FieldMapColumnKind.Text), Visible = true },
            new() { Key = "type", Header = "Type", Kind = nameof(FieldMapColumnKind.FieldType), Visible = true },
        };
    }

    public FieldMappingGrid()
    {
        _find = new FieldMappingFind();
        // A fresh GUID per instance gives each grid's find input its own element id when several
        // grids share a page.
        _findInputId = "field-mapping-find-" + Guid.NewGuid().ToString("N");
        _toolbarBuilder = new FieldMappingToolbarBuilder();
        _rows = new List<FieldMappingRow>();
        // -1 means there is no row to scroll back to; CloseFind sets it to the index the current
        // match had.
        _revealCloseIndex = -1;
    }

    /// <summary>A new row list from the caller reseeds the grid's own copies, unless a batch is being edited.</summary>
    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // The test is by reference, so a new list with the same content still reseeds and the same
        // instance never does. While a batch is open, reseeding is skipped so the unsaved in-place
        // edits are not overwritten.
        if (!ReferenceEquals(Rows, _seededFrom) && !_batchEditing)
        {
            // The rows are cloned, so grid edits do not touch the caller's objects; a null Rows
            // gives an empty grid.
            _rows = Rows?.Select(r => r.Clone()).ToList() ?? new List<FieldMappingRow>();
            _seededFrom = Rows;
            // The open search is rerun so its matches and current key refer to the reseeded rows.
            if (_find.IsOpen)
                _find.Search(_find.Term, _rows);
            InvalidateGrid();
        }
        _deleteAllowed = Capabilities.HasFlag(FieldMapCapabilities.SelectableFields) || AllowDelete;
        _toolbarItems = BuildToolbarItems();
        // Only ItemModel entries count. For example, items "A" (enabled) and "B" (disabled) give
        // "A1|B0", so a change in the Disabled state alone changes the signature.
        _toolbarSignature = string.Join("|", _toolbarItems.OfType<ItemModel>().Select(i => i.Id + (i.Disabled ? "0" : "1")));
    }

    /// <summary>The rows drawn: all of them, or only the find's matches when it shows matches only.</summary>
    protected List<FieldMappingRow> ViewRows =>
        _find.IsOpen && _find.MatchesOnly ? _rows.Where(r => _find.Matches.Contains(r.RowKey)).ToList() : _rows;

    /// <summary>The schema's drawn columns, or the default name and type columns where the caller gives none.</summary>
    protected List<EffectiveColumnView> EffectiveColumns
    {
        get
        {
            // A caller with no schema columns gets the two default columns.
            IReadOnlyList<FieldMapColumnDto> source = SchemaColumns.Count > 0 ? SchemaColumns : DEFAULT_COLUMNS;
            // The list is kept while the columns are the same, so ReferenceEquals on its views holds.
            if (_effectiveColumns == null || !ReferenceEquals(_effectiveColumnSource, Columns))
            {
                _effectiveColumnSource = Columns;
                // Kind is parsed case-insensitively, so "boolean" gives Boolean; an unknown or
                // null kind falls back to Text.
                _effectiveColumns = source.Select(c => new EffectiveColumnView
                {
                    Column = c,
                    Key = c.Key,
                    Kind = Enum.TryParse(c.Kind, true, out FieldMapColumnKind kind) ? kind : FieldMapColumnKind.Text
                }).ToList();
            }
            return _effectiveColumns;
        }
    }

    /// <summary>
    /// The drag column exists only when the capability flag is set and a RowsReordered handler is
    /// bound.
    /// </summary>
    protected bool ReorderColumnPresent => Capabilities.HasFlag(FieldMapCapabilities.ReorderableFields) && RowsReordered.HasDelegate;

    /// <summary>Rows can't be dragged while a batch is edited or only the matches are shown.</summary>
    protected bool ReorderColumnInactive => ReorderColumnPresent && (_batchEditing || _find.MatchesOnly);

    /// <summary>
    /// For example, an open find showing all rows, with term "id" and current key "r3", gives
    /// "f:id:r3". Matches-only mode gives "m:id:r3", and a closed find gives an empty string.
    /// </summary>
    protected string FindSignature => _find.IsOpen ? (_find.MatchesOnly ? "m:" : "f:") + _find.Term + ":" + _find.CurrentKey : "";

    /// <summary>
    /// The match rail is hidden in matches-only mode, because every drawn row is then a match.
    /// </summary>
    protected bool FindRailVisible => _find.IsOpen && _find.HasMatches && !_find.MatchesOnly;

    /// <summary>One tick per match, placed at the row's share of the list.</summary>
    protected IEnumerable<FindTick> FindTicks => _find.Matches.Select(key => new FindTick
    {
        RowKey = key,
        Label = _rows.FirstOrDefault(r => r.RowKey == key)?.FieldName ?? key,
        Top = (100.0 * _rows.FindIndex(r => r.RowKey == key) / Math.Max(1, _rows.Count)).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "%",
        Current = key == _find.CurrentKey
    });

    protected bool IsFindCurrent(FieldMappingRow row) => _find.IsOpen && row.RowKey == _find.CurrentKey;

    private string WidthFor(EffectiveColumnView view)
    {
        // Precedence: a caller width for the key comes first, then the batch cell column while
        // batching, then the width for the column's kind.
        if (ColumnWidths != null && ColumnWidths.TryGetValue(view.Key, out string? width))
            return width;
        if (_batchEditing && view.Key == BatchCellColumnKey)
            return BATCH_CELL_COLUMN_WIDTH;
        return view.Kind switch
        {
            FieldMapColumnKind.Expression => EXPRESSION_COLUMN_WIDTH,
            FieldMapColumnKind.Boolean => BOOLEAN_COLUMN_WIDTH,
            FieldMapColumnKind.Integer or FieldMapColumnKind.PositiveInteger => NUMERIC_COLUMN_WIDTH,
            FieldMapColumnKind.FieldType => FIELD_TYPE_COLUMN_WIDTH,
            _ => TEXT_COLUMN_WIDTH
        };
    }

    /// <summary>Makes the next render rebuild the grid.</summary>
    private void InvalidateGrid() => _gridVersion++;

    /// <summary>
    /// A disabled grid gets no toolbar items at all, and that includes ExtraToolbarItems.
    /// </summary>
    private List<object> BuildToolbarItems()
    {
        var items = new List<object>();
        if (!Enabled)
            return items;
        items.Add(new ItemModel { Id = FieldMappingToolbarBuilder.FIND_ID, Text = "Find", IconCss = "e-search" });
        if (AllowBatchEdit)
        {
            // While a batch is open, Save and Cancel take the place of Edit. That is why
            // BeginBatchEdit and SaveBatchAsync rebuild the list after changing the batch state.
            if (_batchEditing)
            {
                items.Add(new ItemModel { Id = FieldMappingToolbarBuilder.BATCH_SAVE_ID, Text = "Save" });
                items.Add(new ItemModel { Id = FieldMappingToolbarBuilder.BATCH_CANCEL_ID, Text = "Cancel" });
            }
            else
                items.Add(new ItemModel { Id = FieldMappingToolbarBuilder.BATCH_EDIT_ID, Text = "Edit", Disabled = !CanBeginBatchEdit });
        }
        // Caller items always come after the built-in ones.
        if (ExtraToolbarItems != null)
            items.AddRange(ExtraToolbarItems);
        return items;
    }

    #region Rendering

    private void RenderRecordSelector(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "field-mapping-record-selector");
        builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<string, RecordOption>>(2);
        // A null Records shows an empty drop-down instead of failing.
        builder.AddComponentParameter(3, "DataSource", Records ?? Array.Empty<RecordOption>());
        builder.AddComponentParameter(4, "Value", RecordId);
        // The nested fragment has its own sequence numbers, so starting again at 0 does not clash
        // with the outer builder.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(inner =>
        {
            inner.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(0);
            inner.AddComponentParameter(1, "Value", nameof(RecordOption.Id));
            inner.AddComponentParameter(2, "Text", nameof(RecordOption.Label));
            inner.CloseComponent();
            inner.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListEvents<string, RecordOption>>(3);
            inner.AddComponentParameter(4, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, RecordOption>>(this, OnRecordChanged));
            inner.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderGrid(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfGrid<FieldMappingRow>>(0);
        // In matches-only mode this is the filtered list, so the grid holds only matching rows.
        builder.AddComponentParameter(1, "DataSource", (IEnumerable<FieldMappingRow>)ViewRows);
        builder.AddComponentParameter(2, "Toolbar", (object)ToolbarItems);
        // Dragging is off when reordering isn't offered, or while a batch is open or only matches
        // are shown.
        builder.AddComponentParameter(3, "AllowRowDragAndDrop", ReorderColumnPresent && !ReorderColumnInactive);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(inner =>
        {
            inner.OpenComponent<GridEvents<FieldMappingRow>>(0);
            inner.AddComponentParameter(1, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, OnToolbarClick));
            inner.AddComponentParameter(2, "RowDropped", EventCallback.Factory.Create<RowDroppedEventArgs<FieldMappingRow>>(this, OnRowDropped));
            // A double-click opens the row form through OnRowOpened, which ignores it when batch
            // editing is allowed.
            inner.AddComponentParameter(3, "OnRecordDoubleClick", EventCallback.Factory.Create<RecordDoubleClickEventArgs<FieldMappingRow>>(this, e => OnRowOpened(e.RowData)));
            inner.CloseComponent();
            inner.OpenComponent<GridColumns>(4);
            inner.AddAttribute(5, "ChildContent", (RenderFragment)RenderGridColumns);
            inner.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(6, grid => _grid = (SfGrid<FieldMappingRow>)grid);
        builder.CloseComponent();

        // The form is drawn as a sibling after the grid, and only while a row is being edited.
        if (_editRow != null)
            RenderEditForm(builder);
    }

    /// <summary>The row being edited: the caller's form, or the name and the editable columns.</summary>
    private void RenderEditForm(RenderTreeBuilder builder)
    {
        // The check at the call site guarantees _editRow is set here.
        FieldMappingRow row = _editRow!;
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "field-mapping-edit");
        builder.AddAttribute(22, "style", $"width: {DialogWidth}; min-height: {DialogMinHeight}");
        // A caller template replaces only the fields; the error line and the Save, Cancel and
        // Delete buttons are still drawn below it.
        if (EditFormTemplate != null)
            builder.AddContent(23, EditFormTemplate(row));
        else
        {
            builder.OpenElement(24, "label");
            builder.AddContent(25, "Field Name");
            builder.OpenElement(26, "input");
            builder.AddAttribute(27, "class", "field-mapping-edit-name");
            builder.AddAttribute(28, "value", row.FieldName);
            builder.AddAttribute(29, "disabled", !RenamableEnabled);
            // Changes are written into the copy only; the row in _rows stays as it was until the
            // edit is saved.
            builder.AddAttribute(30, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => row.FieldName = e.Value?.ToString()));
            builder.CloseElement();
            builder.CloseElement();
            // Read-only columns get no input in the form.
            foreach (EffectiveColumnView view in EffectiveColumns.Where(v => !v.Column.ReadOnly))
            {
                builder.OpenElement(31, "label");
                // Keying each label by column key lets the renderer match the inputs correctly
                // when the set of editable columns changes.
                builder.SetKey(view.Key);
                builder.AddContent(32, view.Column.Header);
                builder.OpenElement(33, "input");
                builder.AddAttribute(34, "class", "field-mapping-edit-value");
                builder.AddAttribute(35, "data-key", view.Key);
                builder.AddAttribute(36, "value", row.GetValue(view.Key));
                builder.AddAttribute(37, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => row.SetValue(view.Key, e.Value?.ToString())));
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        // The error is worked out again on every render, so it follows each change.
        // OtherFieldNames leaves out the row with this row's key, so the row's own old name never
        // clashes. RowValidator is consulted only when the name passes.
        string? error = ValidateFieldName(row.FieldName, OtherFieldNames()) ?? RowValidator?.Invoke(row);
        if (!string.IsNullOrEmpty(error))
        {
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "field-mapping-edit-error");
            builder.AddContent(42, error);
            builder.CloseElement();
        }
        builder.OpenElement(43, "button");
        builder.AddAttribute(44, "type", "button");
        builder.AddAttribute(45, "class", "e-btn e-primary field-mapping-edit-save");
        builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveEditFormAsync));
        builder.AddContent(47, "Save");
        builder.CloseElement();
        builder.OpenElement(48, "button");
        builder.AddAttribute(49, "type", "button");
        builder.AddAttribute(50, "class", "e-btn field-mapping-edit-cancel");
        builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelEditAsync));
        builder.AddContent(52, "Cancel");
        builder.CloseElement();
        if (DeleteEnabled)
        {
            builder.OpenElement(53, "button");
            builder.AddAttribute(54, "type", "button");
            builder.AddAttribute(55, "class", "e-btn field-mapping-edit-delete");
            // Delete is requested for the copy; RequestDelete only opens the confirmation.
            builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RequestDelete(row)));
            builder.AddContent(57, "Delete");
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private RenderFragment CellTemplate(object context, EffectiveColumnView view, string key, FieldMapColumnKind kind, bool markerColumn) => builder =>
    {
        var row = (FieldMappingRow)context;
        // A formatter that returns null falls back to the row's raw value.
        string? value = ValueFormatter?.Invoke(key, row) ?? row.GetValue(key);
        builder.OpenElement(0, "span");
        // The current-match highlight goes only on the marker column. A null suffix adds nothing
        // to the class.
        builder.AddAttribute(1, "class", "field-mapping-cell" + (markerColumn && IsFindCurrent(row) ? " field-mapping-find-current" : null));
        // Order: the caller's batch template for the batch column, then an input for any
        // non-read-only column while batching, then plain text.
        if (_batchEditing && key == BatchCellColumnKey && BatchCellTemplate != null)
            builder.AddContent(2, BatchCellTemplate(row));
        else if (_batchEditing && !view.Column.ReadOnly)
        {
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "type", kind == FieldMapColumnKind.Boolean ? "checkbox" : "text");
            if (kind == FieldMapColumnKind.Boolean)
                builder.AddAttribute(5, "checked", row.GetBoolValue(key));
            else
                builder.AddAttribute(6, "value", value);
            builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => row.SetValue(key, e.Value?.ToString())));
            builder.CloseElement();
        }
        else
            builder.AddContent(8, value);
        builder.CloseElement();
    };

    private RenderFragment ImportCellTemplate(object context) => builder =>
    {
        var row = (FieldMappingRow)context;
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "checkbox");
        builder.AddAttribute(2, "class", "field-mapping-import");
        builder.AddAttribute(3, "checked", row.Selected);
        // When batch editing is allowed, the import checkbox can change only inside an open batch.
        builder.AddAttribute(4, "disabled", !Enabled || (AllowBatchEdit && !_batchEditing));
        // Any value other than a boolean true counts as unchecked.
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => OnSelectionToggledAsync(row, e.Value is true)));
        builder.CloseElement();
    };

    private RenderFragment MultiValueCellTemplate(object context) => builder =>
    {
        var row = (FieldMappingRow)context;
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "checkbox");
        builder.AddAttribute(2, "checked", row.AllowMultipleValues);
        builder.AddAttribute(3, "disabled", !_batchEditing);
        builder.AddAttribute(4, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => row.AllowMultipleValues = e.Value is true));
        builder.CloseElement();
    };

    /// <summary>
    /// With no pending row, the name between the quotes is empty.
    /// </summary>
    private void RenderDeleteConfirmContent(RenderTreeBuilder builder) =>
        builder.AddContent(0, $"Delete the field '{_pendingDeleteRow?.FieldName}'?");

    private void RenderUnselectConfirmContent(RenderTreeBuilder builder) =>
        builder.AddContent(0, $"Remove the field '{_pendingUnselectRow?.FieldName}' from the transform?");

    private void RenderDiscardBatchConfirmContent(RenderTreeBuilder builder) =>
        builder.AddContent(0, "Changing the transaction discards the unsaved batch edits. Continue?");

    #endregion

    #region Editing

    /// <summary>
    /// The rule every row's name rests on: a name is required, and no other field of the record may
    /// have it (compared trimmed and case-insensitive); the message, or null when the name is valid.
    /// </summary>
    public static string? ValidateFieldName(string? name, IEnumerable<string?> otherNames)
    {
        // Example: " Id " with other names ["id"] trims to "Id", which matches "id" ignoring case,
        // and gives "A field with the name 'Id' already exists.". A null or blank name gives
        // "Enter a field name.".
        string trimmed = (name ?? string.Empty).Trim();
        if (trimmed.Length == 0)
            return "Enter a field name.";
        if (otherNames.Any(other => string.Equals((other ?? string.Empty).Trim(), trimmed, StringComparison.OrdinalIgnoreCase)))
            return $"A field with the name '{trimmed}' already exists.";
        return null;
    }

    /// <summary>The names of the rows other than the one being edited.</summary>
    private List<string?> OtherFieldNames() =>
        _rows.Where(r => r.RowKey != _editRow?.RowKey).Select(r => r.FieldName).ToList();

    private void OnRowOpened(FieldMappingRow row)
    {
        // The row form is offered only on an enabled grid without batch editing; a null row is
        // ignored.
        if (Enabled && !AllowBatchEdit && row != null)
            SetEditRow(row);
    }

    /// <summary>The form edits a copy, so a cancelled edit leaves the row as it was.</summary>
    private void SetEditRow(FieldMappingRow? row)
    {
        // A null row closes the form. Clearing the suppression flag makes sure the change renders.
        _editRow = row?.Clone();
        _suppressNextRender = false;
    }

    /// <summary>Puts the saved copy in the row's place.</summary>
    private void Reconcile(FieldMappingRow row)
    {
        // A key not yet in the list is appended, so a new row is added at the end.
        int index = _rows.FindIndex(r => r.RowKey == row.RowKey);
        if (index >= 0)
            _rows[index] = row;
        else
            _rows.Add(row);
    }

    /// <summary>The form's Save: the form closes once the row has passed the checks and taken its place.</summary>
    private async Task SaveEditFormAsync()
    {
        // The copy is captured before the await. The form closes only if _rows contains it once
        // SaveEditAsync has finished, so a save that failed its checks leaves the form open.
        FieldMappingRow? row = _editRow;
        await SaveEditAsync();
        if (row != null && _rows.Contains(row))
            _editRow = null;
    }

    private void RequestDelete(FieldMappingRow row)
    {
        // The row is kept until the confirmation dialog, whose text reads _pendingDeleteRow, is
        // answered.
        _pendingDeleteRow = row;
        _showDeleteConfirm = true;
    }

    private void CancelDelete()
    {
        _showDeleteConfirm = false;
        _pendingDeleteRow = null;
    }

    private async Task DeleteAsync(FieldMappingRow row)
    {
        // The form closes before the parent is told. _rows itself is not changed here.
        _editRow = null;
        await RowDeleted.InvokeAsync(row);
    }

    private void CancelUnselect()
    {
        _showUnselectConfirm = false;
        _pendingUnselectRow = null;
    }

    private void CancelDiscardBatch()
    {
        _showDiscardBatchConfirm = false;
        // Dropping the pending record id keeps the current transaction selected.
        _pendingRecordId = null;
    }

    /// <summary>Takes the page's edit lock and makes the grid's rows editable in place.</summary>
    private void BeginBatchEdit()
    {
        // The flag is set first so BuildToolbarItems shows Save and Cancel. InvalidateGrid then
        // redraws the cells as inputs.
        _batchEditing = true;
        EditLock?.SetLocked(true);
        _batchPanel?.Reset();
        _toolbarItems = BuildToolbarItems();
        InvalidateGrid();
    }

    /// <summary>Saves the batch through the panel, which validates it and confirms the fields it deletes.</summary>
    public async Task SaveBatchAsync()
    {
        // Without a panel nothing is saved, but the toolbar is still rebuilt.
        if (_batchPanel != null)
            await _batchPanel.SaveAsync();
        _toolbarItems = BuildToolbarItems();
    }

    #endregion

    #region Find

    private void ToggleFind()
    {
        if (_find.IsOpen)
        {
            CloseFind();
            return;
        }
        _find.Open();
        // Focus is only requested here, for the render that follows.
        _focusFindInput = true;
    }

    private void CloseFind()
    {
        // The current match's index is read before Close clears the key, so the grid can scroll
        // back to that row. It is -1 when there was no current match or its row is gone.
        int index = _find.CurrentKey == null ? -1 : _rows.FindIndex(r => r.RowKey == _find.CurrentKey);
        _find.Close();
        _findText = null;
        // Cancelling any pending search stops a late result from reappearing after close.
        _findDebounce?.Cancel();
        _revealCloseIndex = index;
    }

    private void OnFindInput(ChangeEventArgs e)
    {
        _findText = e.Value?.ToString();
        _findDebounce?.Cancel();
        // Each keystroke replaces the token, so only the last input within the debounce runs a
        // search.
        _findDebounce = new CancellationTokenSource();
        // Renders are held back while typing; ApplyDebouncedFind clears the flag when it searches.
        _suppressNextRender = true;
        _ = DebounceFindAsync(_findDebounce.Token);
    }

    private void ApplyDebouncedFind(CancellationToken token)
    {
        // A search whose input has been superseded is dropped.
        if (token.IsCancellationRequested)
            return;
        _suppressNextRender = false;
        _find.Search(_findText, _rows);
        _revealFindCurrent = true;
        InvalidateGrid();
        // The search runs outside a UI event callback, so the render is requested explicitly.
        StateHasChanged();
    }

    private void OnFindKeyDown(KeyboardEventArgs e)
    {
        _suppressNextRender = false;
        // Enter moves forward, Shift+Enter moves back and Escape closes; any other key keeps
        // renders suppressed.
        if (e.Key == "Enter")
        {
            if (e.ShiftKey)
                FindPrevious();
            else
                FindNext();
        }
        else if (e.Key == "Escape")
            CloseFind();
        else
            _suppressNextRender = true;
    }

    private void FindNext()
    {
        _find.Next();
        _revealFindCurrent = true;
    }

    private void FindPrevious()
    {
        _find.Previous();
        _revealFindCurrent = true;
    }

    /// <summary>
    /// Only a boolean true turns matches-only mode on.
    /// </summary>
    private void OnFindMatchesOnlyChanged(ChangeEventArgs e) => _find.SetMatchesOnly(e.Value is true);

    private void OnFindTickClick(FindTick tick)
    {
        // A tick click makes its row the current match and asks for it to be revealed.
        _find.MoveTo(tick.RowKey);
        _revealFindCurrent = true;
    }

    #endregion
}
