// Stand-in for Syncfusion.Blazor.Grids: SfGrid<TValue> as a plain HTML table with a toolbar, sorting, paging,
// row selection and a simple edit form, fed by its DataSource or by the adaptor of a child SfDataManager;
// GridColumns/GridColumn, GridEditSettings, GridPageSettings and GridEvents register with the grid and the
// grid raises ActionBegin/ActionComplete/OnActionFailure/RowSelected/OnRecordDoubleClick/OnToolbarClick.
using System.Collections;
using System.Globalization;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.Grids
{
    /// <summary>
    /// Draws a grid as a plain HTML table, with a toolbar, sortable headers, a pager and an edit
    /// form. Its GridColumn, GridEditSettings, GridPageSettings and GridEvents children find the
    /// grid through the IGridParent cascading value, and an SfDataManager child finds it through
    /// IDataManagerHost. Each load builds a DataManagerRequest from the current page, sort and
    /// query parameters, and reads rows from the adaptor when there is one, or else from
    /// DataSource. Editing works on a separate record that is held until EndEditAsync saves it or
    /// CloseEditAsync drops it.
    /// </summary>
    public enum Action
    {
        None,
        Add,
        BeginEdit,
        Cancel,
        Delete,
        Edit,
        Save,
        Refresh,
        Sorting,
        Paging,
        Filtering,
        Searching
    }

    public enum TextAlign
    {
        Left,
        Right,
        Center,
        Justify
    }

    public enum EditMode
    {
        Normal,
        Dialog,
        Batch
    }

    public enum ColumnType
    {
        None,
        String,
        Number,
        Boolean,
        Date,
        DateTime,
        CheckBox
    }

    public class ActionEventArgs<TValue>
    {
        public Action RequestType { get; set; }

        /// <summary>"Add" or "Edit" while saving.</summary>
        public string Action { get; set; }

        public TValue Data { get; set; }

        public TValue RowData { get; set; }

        public TValue PreviousData { get; set; }

        public int RowIndex { get; set; }

        public object PrimaryKeyValue { get; set; }

        public bool Cancel { get; set; }

        public bool PreventRender { get; set; }
    }

    public class ActionCompleteEventArgs<TValue> : ActionEventArgs<TValue>
    {
    }

    public class FailureEventArgs
    {
        public Exception Error { get; set; }
    }

    public class RowSelectEventArgs<TValue>
    {
        public TValue Data { get; set; }

        public int RowIndex { get; set; }

        public bool IsInteracted { get; set; }

        public bool PreventRender { get; set; }
    }

    public class RowDeselectEventArgs<TValue> : RowSelectEventArgs<TValue>
    {
    }

    public class RecordDoubleClickEventArgs<TValue>
    {
        public TValue RowData { get; set; }

        public int RowIndex { get; set; }
    }

    public class RowCreatingEventArgs<TValue>
    {
        public TValue Data { get; set; }

        public bool Cancel { get; set; }
    }

    public class RowDroppedEventArgs<TValue>
    {
        public IEnumerable<TValue> Data { get; set; }

        public int FromIndex { get; set; }

        public int DropIndex { get; set; }
    }

    public class BeforeDataBoundArgs<TValue>
    {
        public IEnumerable<TValue> Result { get; set; }

        public int Count { get; set; }
    }

    /// <summary>Options of the edit dialog.</summary>
    public class DialogSettings
    {
        public bool ShowCloseIcon { get; set; }

        public string Width { get; set; }

        public string MinWidth { get; set; }

        public string Height { get; set; }

        public string MinHeight { get; set; }

        public bool AllowDragging { get; set; }

        public bool EnableResize { get; set; }

        public string CssClass { get; set; }

        public string MaxHeight { get; set; }

        public string MaxWidth { get; set; }

        public DialogPosition Position { get; set; }

        public bool RestoreFocus { get; set; }
    }

    /// <summary>Where the edit dialog stands.</summary>
    public class DialogPosition
    {
        public string Top { get; set; }

        public string Left { get; set; }
    }

    /// <summary>What the column, settings and event children of a grid register with.</summary>
    public interface IGridParent
    {
        void AddColumn(GridColumn column);

        void RemoveColumn(GridColumn column);

        void SetEditSettings(GridEditSettings settings);

        void SetPageSettings(GridPageSettings settings);

        void SetEvents(object events);

        void ColumnChanged();
    }

    public class GridColumns : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    public class GridColumn : ComponentBase, IDisposable
    {
        [CascadingParameter] internal IGridParent Grid { get; set; }

        [Parameter] public string Field { get; set; }

        [Parameter] public string HeaderText { get; set; }

        [Parameter] public string Width { get; set; }

        [Parameter] public string MinWidth { get; set; }

        [Parameter] public TextAlign TextAlign { get; set; }

        [Parameter] public TextAlign HeaderTextAlign { get; set; }

        [Parameter] public bool IsPrimaryKey { get; set; }

        [Parameter] public bool IsIdentity { get; set; }

        [Parameter] public bool Visible { get; set; } = true;

        [Parameter] public bool AllowEditing { get; set; } = true;

        [Parameter] public bool AllowSorting { get; set; } = true;

        [Parameter] public bool AllowFiltering { get; set; } = true;

        [Parameter] public bool DisplayAsCheckBox { get; set; }

        [Parameter] public string Format { get; set; }

        [Parameter] public ColumnType Type { get; set; }

        [Parameter] public object DefaultValue { get; set; }

        /// <summary>
        /// Validation rules are only stored in this stub, and nothing is checked on save, unlike
        /// Syncfusion's grid, which validates edited fields before saving.
        /// </summary>
        [Parameter] public object ValidationRules { get; set; }

        [Parameter] public RenderFragment<object> Template { get; set; }

        [Parameter] public RenderFragment<object> EditTemplate { get; set; }

        [Parameter] public RenderFragment<object> HeaderTemplate { get; set; }

        [Parameter(CaptureUnmatchedValues = true)] public IDictionary<string, object> Options { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void OnInitialized()
        {
            Grid?.AddColumn(this);
        }

        private bool _parametersSet;
        private string _shownHeaderText;

        /// <summary>A header text changed after the grid drew it is drawn again.</summary>
        protected override void OnParametersSet()
        {
            if (_parametersSet && _shownHeaderText != HeaderText)
            {
                Grid?.ColumnChanged();
            }
            _parametersSet = true;
            _shownHeaderText = HeaderText;
        }

        public void Dispose()
        {
            Grid?.RemoveColumn(this);
        }

        /// <summary>The cell text of a record: its field, formatted when a format is set.</summary>
        public string TextOf(object record)
        {
            var value = DataOperations.GetValue(record, Field);
            return value is IFormattable formattable && !string.IsNullOrEmpty(Format)
                ? formattable.ToString(Format, CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class GridEditSettings : ComponentBase
    {
        [CascadingParameter] internal IGridParent Grid { get; set; }

        [Parameter] public bool AllowAdding { get; set; }

        [Parameter] public bool AllowEditing { get; set; }

        [Parameter] public bool AllowDeleting { get; set; }

        [Parameter] public bool AllowEditOnDblClick { get; set; } = true;

        /// <summary>
        /// The stub ignores this flag and deletes without asking, whereas Syncfusion's grid shows a
        /// confirmation dialog before deleting when it is set.
        /// </summary>
        [Parameter] public bool ShowDeleteConfirmDialog { get; set; }

        [Parameter] public bool ShowConfirmDialog { get; set; } = true;

        /// <summary>
        /// The mode is ignored in this stub, which always draws its edit form after the table.
        /// Syncfusion's grid edits the row inline in Normal mode, in a popup in Dialog mode, and
        /// cell by cell in Batch mode.
        /// </summary>
        [Parameter] public EditMode Mode { get; set; }

        [Parameter] public DialogSettings Dialog { get; set; }

        [Parameter] public RenderFragment<object> Template { get; set; }

        [Parameter] public RenderFragment<object> HeaderTemplate { get; set; }

        [Parameter] public RenderFragment<object> FooterTemplate { get; set; }

        protected override void OnParametersSet()
        {
            Grid?.SetEditSettings(this);
        }
    }

    public class GridPageSettings : ComponentBase
    {
        [CascadingParameter] internal IGridParent Grid { get; set; }

        [Parameter] public int PageSize { get; set; } = 12;

        [Parameter] public object PageSizes { get; set; }

        [Parameter] public int CurrentPage { get; set; } = 1;

        protected override void OnParametersSet()
        {
            Grid?.SetPageSettings(this);
        }
    }

    public class GridEvents<TValue> : ComponentBase
    {
        [CascadingParameter] internal IGridParent Grid { get; set; }

        [Parameter] public EventCallback<ActionEventArgs<TValue>> ActionBegin { get; set; }

        [Parameter] public EventCallback<ActionEventArgs<TValue>> ActionComplete { get; set; }

        [Parameter] public EventCallback<FailureEventArgs> OnActionFailure { get; set; }

        [Parameter] public EventCallback<RowSelectEventArgs<TValue>> RowSelected { get; set; }

        /// <summary>
        /// The stub never raises this callback, while Syncfusion's grid raises it when a selected
        /// row loses its selection.
        /// </summary>
        [Parameter] public EventCallback<RowDeselectEventArgs<TValue>> RowDeselected { get; set; }

        [Parameter] public EventCallback<RecordDoubleClickEventArgs<TValue>> OnRecordDoubleClick { get; set; }

        [Parameter] public EventCallback<RowCreatingEventArgs<TValue>> RowCreating { get; set; }

        [Parameter] public EventCallback<RowDroppedEventArgs<TValue>> RowDropped { get; set; }

        [Parameter] public EventCallback<ClickEventArgs> OnToolbarClick { get; set; }

        [Parameter] public EventCallback<BeforeDataBoundArgs<TValue>> OnDataBound { get; set; }

        [Parameter] public EventCallback<object> DataBound { get; set; }

        [Parameter] public EventCallback<object> Created { get; set; }

        /// <summary>
        /// The stub never invokes this callback, while Syncfusion's grid raises it when the grid
        /// starts loading.
        /// </summary>
        [Parameter] public EventCallback<object> OnLoad { get; set; }

        protected override void OnParametersSet()
        {
            Grid?.SetEvents(this);
        }
    }

    /// <summary>The grid: rows of its DataSource or adaptor, the columns its children register, and editing.</summary>
    public class SfGrid<TValue> : SfBaseComponent, IGridParent, IDataManagerHost
    {
        private readonly List<GridColumn> _columns = new List<GridColumn>();
        private GridEditSettings _editSettings;
        private GridPageSettings _pageSettings;
        private GridEvents<TValue> _events;
        private DataManager _dataManager;
        private List<TValue> _rows = new List<TValue>();
        private int _count;
        private int _page = 1;
        private readonly List<Sort> _sorted = new List<Sort>();
        private int _selectedIndex = -1;
        private TValue _editing;
        private bool _adding;
        private bool _loaded;

        [Parameter] public IEnumerable<TValue> DataSource { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>Toolbar items: built-in names ("Add", "Edit", "Delete", "Update", "Cancel") or ItemModels.</summary>
        [Parameter] public object Toolbar { get; set; }

        [Parameter] public bool AllowPaging { get; set; }

        [Parameter] public bool AllowSorting { get; set; }

        /// <summary>
        /// Filtering is only stored in this stub, which draws no filter UI and sends no filter in
        /// its request, unlike Syncfusion's grid, which filters rows when this flag is set.
        /// </summary>
        [Parameter] public bool AllowFiltering { get; set; }

        /// <summary>
        /// This flag is only stored and has no effect, as are AllowRowDragAndDrop, AllowTextWrap,
        /// EnableHover and ShowColumnMenu below. Syncfusion's grid acts on each of them with resize
        /// handles, row dragging, wrapped text, hover styling and a column menu.
        /// </summary>
        [Parameter] public bool AllowResizing { get; set; }

        [Parameter] public bool AllowSelection { get; set; } = true;

        [Parameter] public bool AllowRowDragAndDrop { get; set; }

        [Parameter] public bool AllowTextWrap { get; set; }

        [Parameter] public bool EnableHover { get; set; } = true;

        [Parameter] public bool ShowColumnMenu { get; set; }

        [Parameter] public string Height { get; set; }

        [Parameter] public string Width { get; set; }

        /// <summary>
        /// Of the query, only its Params reach the request in this stub, whereas Syncfusion's grid
        /// applies the query's other clauses to the data as well.
        /// </summary>
        [Parameter] public Query Query { get; set; }

        [Parameter] public int SelectedRowIndex { get; set; } = -1;

        public IReadOnlyList<GridColumn> Columns => _columns;

        /// <summary>The rows currently shown (one page when paging).</summary>
        public IReadOnlyList<TValue> CurrentViewData => _rows;

        public bool IsEditing => _editing != null;

        void IGridParent.AddColumn(GridColumn column)
        {
            if (!_columns.Contains(column))
            {
                _columns.Add(column);
                StateHasChanged();
            }
        }

        void IGridParent.RemoveColumn(GridColumn column)
        {
            _columns.Remove(column);
        }

        void IGridParent.SetEditSettings(GridEditSettings settings)
        {
            _editSettings = settings;
        }

        void IGridParent.SetPageSettings(GridPageSettings settings)
        {
            _pageSettings = settings;
        }

        void IGridParent.ColumnChanged()
        {
            StateHasChanged();
        }

        void IGridParent.SetEvents(object events)
        {
            _events = events as GridEvents<TValue>;
        }

        void IDataManagerHost.SetDataManager(DataManager dataManager)
        {
            var changed = _dataManager?.Adaptor != dataManager.Adaptor;
            _dataManager = dataManager;
            if (changed && _loaded)
            {
                _ = Refresh();
            }
        }

        private int PageSize => AllowPaging ? Math.Max(1, _pageSettings?.PageSize ?? 12) : 0;

        protected override async Task OnParametersSetAsync()
        {
            _selectedIndex = SelectedRowIndex;
            await LoadAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                _loaded = true;
                if (_dataManager != null)
                {
                    // The data manager child registers during the first render.
                    await Refresh();
                }
                if (_events != null)
                {
                    await _events.Created.InvokeAsync(null);
                }
            }
        }

        /// <summary>Reads the rows again and re-renders.</summary>
        public async Task Refresh()
        {
            await LoadAsync();
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>Reloads the rows; the flag (keep the current page) changes nothing here, the stand-in has one page.</summary>
        public Task Refresh(bool resetPage) => Refresh();

        public Task RefreshColumnsAsync()
        {
            return InvokeAsync(StateHasChanged);
        }

        public Task RefreshHeaderAsync()
        {
            return InvokeAsync(StateHasChanged);
        }

        private async Task LoadAsync()
        {
            var request = new DataManagerRequest
            {
                Skip = AllowPaging ? (_page - 1) * PageSize : 0,
                Take = PageSize,
                RequiresCounts = true,
                Sorted = _sorted.Count > 0 ? _sorted.ToList() : null,
                Params = Query?.Params
            };
            try
            {
                if (_dataManager?.Adaptor != null)
                {
                    var result = await _dataManager.Adaptor.ReadAsync(request);
                    var rows = result is DataResult dataResult ? dataResult.Result : result as IEnumerable;
                    _rows = rows?.Cast<TValue>().ToList() ?? new List<TValue>();
                    _count = result is DataResult counted ? counted.Count : _rows.Count;
                }
                else
                {
                    IEnumerable<TValue> data = DataSource ?? Enumerable.Empty<TValue>();
                    data = DataOperations.PerformSorting(data, request.Sorted);
                    var all = data.ToList();
                    _count = all.Count;
                    _rows = (request.Take > 0 ? all.Skip(request.Skip).Take(request.Take) : all).ToList();
                }
                if (_events != null && _events.OnDataBound.HasDelegate)
                {
                    await _events.OnDataBound.InvokeAsync(new BeforeDataBoundArgs<TValue> { Result = _rows, Count = _count });
                }
                if (_events != null)
                {
                    await _events.DataBound.InvokeAsync(null);
                }
            }
            catch (Exception ex)
            {
                await FailAsync(ex);
            }
        }

        private Task FailAsync(Exception ex)
        {
            return _events != null && _events.OnActionFailure.HasDelegate
                ? _events.OnActionFailure.InvokeAsync(new FailureEventArgs { Error = ex })
                : Task.CompletedTask;
        }

        private async Task<ActionEventArgs<TValue>> BeginAsync(Action requestType, TValue data, string action = null)
        {
            var args = new ActionEventArgs<TValue> { RequestType = requestType, Data = data, RowData = data, Action = action, RowIndex = _selectedIndex };
            if (_events != null)
            {
                await _events.ActionBegin.InvokeAsync(args);
            }
            return args;
        }

        private async Task CompleteAsync(Action requestType, TValue data, string action = null)
        {
            if (_events != null)
            {
                await _events.ActionComplete.InvokeAsync(new ActionEventArgs<TValue> { RequestType = requestType, Data = data, RowData = data, Action = action });
            }
        }

        private TValue Selected => _selectedIndex >= 0 && _selectedIndex < _rows.Count ? _rows[_selectedIndex] : default;

        /// <summary>
        /// This gives at most one record, because the stub tracks only a single selected index,
        /// whereas Syncfusion's grid returns every selected row when multiple selection is on.
        /// </summary>
        public Task<List<TValue>> GetSelectedRecordsAsync()
        {
            var selected = Selected;
            return Task.FromResult(selected == null ? new List<TValue>() : new List<TValue> { selected });
        }

        public Task SelectRowAsync(int index, bool? isToggle, bool preventFocus) => SelectRowAsync(index, isToggle ?? false);

        /// <summary>
        /// The isToggle argument is ignored here, so selecting an already selected row keeps it
        /// selected, whereas Syncfusion's grid deselects that row when isToggle is true.
        /// </summary>
        public async Task SelectRowAsync(int index, bool isToggle = false)
        {
            _selectedIndex = index;
            if (_events != null && Selected != null)
            {
                await _events.RowSelected.InvokeAsync(new RowSelectEventArgs<TValue> { Data = Selected, RowIndex = index });
            }
            StateHasChanged();
        }

        public Task ClearSelectionAsync()
        {
            _selectedIndex = -1;
            StateHasChanged();
            return Task.CompletedTask;
        }

        /// <summary>Opens the edit form for a new record.</summary>
        public async Task AddRecordAsync(TValue data = default, int? index = null)
        {
            var record = data ?? CreateRecord();
            if (_events != null && _events.RowCreating.HasDelegate)
            {
                var creating = new RowCreatingEventArgs<TValue> { Data = record };
                await _events.RowCreating.InvokeAsync(creating);
                if (creating.Cancel)
                {
                    return;
                }
                record = creating.Data;
            }
            var args = await BeginAsync(Action.Add, record, "Add");
            if (args.Cancel)
            {
                return;
            }
            _editing = args.Data;
            _adding = true;
            StateHasChanged();
        }

        /// <summary>Opens the edit form for the selected record (a copy, kept until saved).</summary>
        public async Task StartEditAsync()
        {
            var selected = Selected;
            if (selected == null)
            {
                return;
            }
            var copy = Copy(selected);
            var args = await BeginAsync(Action.BeginEdit, copy, "Edit");
            if (args.Cancel)
            {
                return;
            }
            _editing = copy;
            _adding = false;
            StateHasChanged();
        }

        /// <summary>Saves the record of the edit form through the adaptor (or into the DataSource list).</summary>
        public async Task EndEditAsync()
        {
            if (_editing == null)
            {
                return;
            }
            var action = _adding ? "Add" : "Edit";
            var args = await BeginAsync(Action.Save, _editing, action);
            if (args.Cancel)
            {
                return;
            }
            var record = args.Data;
            try
            {
                if (_dataManager?.Adaptor != null)
                {
                    if (_adding)
                    {
                        await _dataManager.Adaptor.InsertAsync(_dataManager, record, null);
                    }
                    else
                    {
                        await _dataManager.Adaptor.UpdateAsync(_dataManager, record, PrimaryKey?.Field, null);
                    }
                }
                else if (DataSource is IList<TValue> list)
                {
                    if (_adding)
                    {
                        list.Add(record);
                    }
                    else if (_selectedIndex >= 0)
                    {
                        var index = list.IndexOf(Selected);
                        if (index >= 0)
                        {
                            list[index] = record;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await FailAsync(ex);
                return;
            }
            _editing = default;
            await CompleteAsync(Action.Save, record, action);
            await Refresh();
        }

        /// <summary>Closes the edit form without saving.</summary>
        public async Task CloseEditAsync()
        {
            if (_editing == null)
            {
                return;
            }
            var record = _editing;
            await BeginAsync(Action.Cancel, record);
            _editing = default;
            await CompleteAsync(Action.Cancel, record);
            StateHasChanged();
        }

        /// <summary>Deletes the selected record (or the one given).</summary>
        public async Task DeleteRecordAsync(TValue record = default)
        {
            record = record ?? Selected;
            if (record == null)
            {
                return;
            }
            var args = await BeginAsync(Action.Delete, record);
            if (args.Cancel)
            {
                return;
            }
            try
            {
                if (_dataManager?.Adaptor != null)
                {
                    var key = PrimaryKey == null ? (object)record : DataOperations.GetValue(record, PrimaryKey.Field);
                    await _dataManager.Adaptor.RemoveAsync(_dataManager, key, PrimaryKey?.Field, null);
                }
                else if (DataSource is IList<TValue> list)
                {
                    list.Remove(record);
                }
            }
            catch (Exception ex)
            {
                await FailAsync(ex);
                return;
            }
            _selectedIndex = -1;
            await CompleteAsync(Action.Delete, record);
            await Refresh();
        }

        private GridColumn PrimaryKey => _columns.FirstOrDefault(c => c.IsPrimaryKey);

        private static TValue CreateRecord()
        {
            return typeof(TValue).GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance<TValue>() : default;
        }

        private static TValue Copy(TValue record)
        {
            if (record == null || typeof(TValue).IsValueType)
            {
                return record;
            }
            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return (TValue)clone.Invoke(record, null);
        }

        private async Task ToolbarClickAsync(ItemModel item)
        {
            var args = new ClickEventArgs { Item = item };
            if (_events != null)
            {
                await _events.OnToolbarClick.InvokeAsync(args);
            }
            if (args.Cancel)
            {
                return;
            }
            switch ((item.Id ?? item.Text ?? string.Empty).ToLowerInvariant())
            {
                case "add":
                    await AddRecordAsync();
                    break;
                case "edit":
                    await StartEditAsync();
                    break;
                case "delete":
                    await DeleteRecordAsync();
                    break;
                case "update":
                    await EndEditAsync();
                    break;
                case "cancel":
                    await CloseEditAsync();
                    break;
            }
        }

        private IEnumerable<ItemModel> ToolbarItems()
        {
            if (Toolbar is not IEnumerable items || Toolbar is string)
            {
                yield break;
            }
            foreach (var item in items)
            {
                if (item is ItemModel model)
                {
                    yield return model;
                }
                else if (item != null)
                {
                    yield return new ItemModel { Id = item.ToString(), Text = item.ToString() };
                }
            }
        }

        /// <summary>
        /// Sorting here raises neither ActionBegin nor ActionComplete, unlike Syncfusion's grid,
        /// which raises both with RequestType Sorting and lets ActionBegin cancel the sort.
        /// </summary>
        private async Task SortAsync(GridColumn column)
        {
            if (!AllowSorting || !column.AllowSorting || string.IsNullOrEmpty(column.Field))
            {
                return;
            }
            // Each click moves the column from unsorted to ascending, to descending, and back.
            var current = _sorted.FirstOrDefault(s => s.Name == column.Field);
            _sorted.Clear();
            if (current == null)
            {
                _sorted.Add(new Sort { Name = column.Field, Direction = "ascending" });
            }
            else if (current.Direction == "ascending")
            {
                _sorted.Add(new Sort { Name = column.Field, Direction = "descending" });
            }
            await Refresh();
        }

        /// <summary>
        /// Changing the page here raises neither ActionBegin nor ActionComplete, unlike
        /// Syncfusion's grid, which raises both with RequestType Paging.
        /// </summary>
        private async Task PageAsync(int page)
        {
            _page = page;
            _selectedIndex = -1;
            await Refresh();
        }

        private async Task RowClickAsync(int index)
        {
            if (AllowSelection)
            {
                await SelectRowAsync(index);
            }
        }

        private async Task RowDoubleClickAsync(int index)
        {
            _selectedIndex = index;
            if (_events != null)
            {
                await _events.OnRecordDoubleClick.InvokeAsync(new RecordDoubleClickEventArgs<TValue> { RowData = _rows[index], RowIndex = index });
            }
            if (_editSettings?.AllowEditing == true && _editSettings.AllowEditOnDblClick)
            {
                await StartEditAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            OpenRoot(builder, "div", "e-grid");
            if (!string.IsNullOrEmpty(Height) || !string.IsNullOrEmpty(Width))
            {
                builder.AddAttribute(4, "style", $"height:{Height};width:{Width};overflow:auto");
            }

            builder.OpenComponent<CascadingValue<IGridParent>>(5);
            builder.AddComponentParameter(6, "Value", (IGridParent)this);
            builder.AddComponentParameter(7, "IsFixed", true);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(b =>
            {
                b.OpenComponent<CascadingValue<IDataManagerHost>>(0);
                b.AddComponentParameter(1, "Value", (IDataManagerHost)this);
                b.AddComponentParameter(2, "IsFixed", true);
                b.AddComponentParameter(3, "ChildContent", ChildContent);
                b.CloseComponent();
            }));
            builder.CloseComponent();

            var toolbar = ToolbarItems().ToList();
            if (toolbar.Count > 0)
            {
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "e-toolbar");
                foreach (var item in toolbar.Where(i => i.Visible))
                {
                    builder.OpenElement(12, "button");
                    builder.AddAttribute(13, "type", "button");
                    builder.AddAttribute(14, "class", "e-btn " + item.CssClass);
                    builder.AddAttribute(15, "title", item.TooltipText);
                    builder.AddAttribute(16, "disabled", item.Disabled);
                    builder.AddAttribute(17, "onclick", EventCallback.Factory.Create(this, () => ToolbarClickAsync(item)));
                    builder.AddContent(18, item.Text ?? item.Id);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            var columns = _columns.Where(c => c.Visible).ToList();
            builder.OpenElement(20, "table");
            builder.AddAttribute(21, "class", "e-table");
            builder.OpenElement(22, "thead");
            builder.OpenElement(23, "tr");
            foreach (var column in columns)
            {
                builder.OpenElement(24, "th");
                builder.AddAttribute(25, "style", $"width:{column.Width};text-align:{column.HeaderTextAlign.ToString().ToLowerInvariant()}");
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create(this, () => SortAsync(column)));
                builder.AddContent(27, column.HeaderText ?? column.Field);
                var sort = _sorted.FirstOrDefault(s => s.Name == column.Field);
                if (sort != null)
                {
                    builder.AddContent(28, sort.Direction == "ascending" ? " \u25B2" : " \u25BC");
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(30, "tbody");
            for (var index = 0; index < _rows.Count; index++)
            {
                var rowIndex = index;
                var row = _rows[index];
                builder.OpenElement(31, "tr");
                builder.SetKey(row);
                builder.AddAttribute(32, "class", rowIndex == _selectedIndex ? "e-row e-active" : "e-row");
                builder.AddAttribute(33, "onclick", EventCallback.Factory.Create(this, () => RowClickAsync(rowIndex)));
                builder.AddAttribute(34, "ondblclick", EventCallback.Factory.Create(this, () => RowDoubleClickAsync(rowIndex)));
                foreach (var column in columns)
                {
                    builder.OpenElement(35, "td");
                    builder.AddAttribute(36, "style", $"text-align:{column.TextAlign.ToString().ToLowerInvariant()}");
                    if (column.Template != null)
                    {
                        builder.AddContent(37, column.Template(row));
                    }
                    else if (column.DisplayAsCheckBox)
                    {
                        builder.OpenElement(38, "input");
                        builder.AddAttribute(39, "type", "checkbox");
                        builder.AddAttribute(40, "disabled", true);
                        builder.AddAttribute(41, "checked", DataOperations.GetValue(row, column.Field) is true);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddContent(42, column.TextOf(row));
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            if (AllowPaging && _count > PageSize)
            {
                var pages = (_count + PageSize - 1) / PageSize;
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "e-pager");
                for (var page = 1; page <= pages; page++)
                {
                    var target = page;
                    builder.OpenElement(52, "button");
                    builder.AddAttribute(53, "type", "button");
                    builder.AddAttribute(54, "class", page == _page ? "e-link e-currentitem" : "e-link");
                    builder.AddAttribute(55, "onclick", EventCallback.Factory.Create(this, () => PageAsync(target)));
                    builder.AddContent(56, page);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            if (_editing != null)
            {
                RenderEditForm(builder);
            }
            builder.CloseElement();
        }

        /// <summary>The edit form: the edit template, or a text box per editable column.</summary>
        private void RenderEditForm(RenderTreeBuilder builder)
        {
            var record = _editing;
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "e-dialog e-edit-dialog");
            builder.AddAttribute(62, "style", $"min-width:{_editSettings?.Dialog?.MinWidth};width:{_editSettings?.Dialog?.Width};min-height:{_editSettings?.Dialog?.MinHeight}");
            if (_editSettings?.Template != null)
            {
                builder.AddContent(63, _editSettings.Template(record));
            }
            else
            {
                foreach (var column in _columns.Where(c => c.AllowEditing && !string.IsNullOrEmpty(c.Field) && !c.Field.Contains('.')))
                {
                    var property = typeof(TValue).GetProperty(column.Field);
                    if (property == null || !property.CanWrite)
                    {
                        continue;
                    }
                    builder.OpenElement(64, "label");
                    builder.AddContent(65, column.HeaderText ?? column.Field);
                    if (column.EditTemplate != null)
                    {
                        builder.AddContent(66, column.EditTemplate(record));
                    }
                    else
                    {
                        builder.OpenElement(67, "input");
                        builder.AddAttribute(68, "class", "e-input");
                        builder.AddAttribute(69, "value", Convert.ToString(property.GetValue(record), CultureInfo.InvariantCulture));
                        builder.AddAttribute(70, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, e => SetValue(record, property, e.Value)));
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
            }
            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "e-footer-content");
            builder.OpenElement(73, "button");
            builder.AddAttribute(74, "type", "button");
            builder.AddAttribute(75, "class", "e-btn e-primary");
            builder.AddAttribute(76, "onclick", EventCallback.Factory.Create(this, EndEditAsync));
            builder.AddContent(77, "Save");
            builder.CloseElement();
            builder.OpenElement(78, "button");
            builder.AddAttribute(79, "type", "button");
            builder.AddAttribute(80, "class", "e-btn");
            builder.AddAttribute(81, "onclick", EventCallback.Factory.Create(this, CloseEditAsync));
            builder.AddContent(82, "Cancel");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private static void SetValue(object record, PropertyInfo property, object value)
        {
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            try
            {
                object converted = string.IsNullOrEmpty(text) && (type != property.PropertyType || !type.IsValueType)
                    ? null
                    : type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                property.SetValue(record, converted);
            }
            catch (FormatException)
            {
                // Text that the column's type cannot hold leaves the value as it was.
            }
        }
    }
}
