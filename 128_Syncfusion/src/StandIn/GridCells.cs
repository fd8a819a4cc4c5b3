// Written from its callers: the HTML rows and cells the grid control renders for display elements
// (GridRow, GridCell and its templated and editor variants, the form edit cell), the derived drop-down
// list, and the filter-bar cell model and filter box. These classes of the grid web control's own
// assembly are not among the files.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>The HTML row of one display element.</summary>
    public class GridRow : TableRow, IDataItemContainer
    {
        /// <summary>
        /// Stores the four values without checking them. A null displayElement makes Record null
        /// and Level 0, and makes GetKey fall back to the row index as text.
        /// </summary>
        public GridRow(Element displayElement, GridTable table, GridGroupingControl grid, int rowIndex)
        {
            DisplayElement = displayElement;
            Table = table;
            Grid = grid;
            RowIndex = rowIndex;
        }

        /// <summary>
        /// All four properties are get-only and are set in the constructor alone.
        /// </summary>
        public Element DisplayElement { get; }
        public GridTable Table { get; }
        public GridGroupingControl Grid { get; }
        public int RowIndex { get; }

        /// <summary>The record the row shows, null for captions, headers and summaries.</summary>
        public Record Record => DisplayElement?.GetRecord();

        /// <summary>Group level of the row's element.</summary>
        public int Level => DisplayElement?.GroupLevel ?? 0;

        /// <summary>The key that identifies the row's element in element ids.</summary>
        public string GetKey() => DisplayElement != null ? Utils.GetTableElementKey(DisplayElement) : RowIndex.ToString();

        /// <summary>
        /// Binding expressions inside the row see Record as the data item. RowIndex serves as both
        /// the data item index and the display index.
        /// </summary>
        object IDataItemContainer.DataItem => Record;
        int IDataItemContainer.DataItemIndex => RowIndex;
        int IDataItemContainer.DisplayIndex => RowIndex;
    }

    /// <summary>Base of the grid's cells: the cell's style, element, column, row and table.</summary>
    public class GridCellBase : TableCell, IDataItemContainer
    {
        /// <summary>
        /// An internal field that GridControl exposes; GridCellTemplated reads it directly.
        /// </summary>
        internal GridGroupingControl grid;

        /// <summary>
        /// Leaves every property and the grid field null, so DataItem is null and both indexes are
        /// -1.
        /// </summary>
        public GridCellBase() { }

        /// <summary>
        /// Stores all nine values as given, without any null checks.
        /// </summary>
        public GridCellBase(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName)
        {
            this.grid = grid;
            CellStyle = style;
            RowElement = rowElement;
            ColumnDescriptor = column;
            CellRange = cellRange;
            Row = row;
            Table = table;
            Template = template;
            CellName = cellName;
        }

        public GridTableCellStyleInfo CellStyle { get; }
        public Element RowElement { get; }
        public GridColumnDescriptor ColumnDescriptor { get; }
        public GridRangeInfo CellRange { get; }
        public GridRow Row { get; }
        public GridTable Table { get; }
        public ITemplate Template { get; }
        public string CellName { get; }
        public GridGroupingControl GridControl => grid;
        /// <summary>
        /// Null when the cell has no grid.
        /// </summary>
        public string ClientObjectId => grid?.ClientObjectID;

        /// <summary>
        /// Virtual, so a derived cell can supply a different data item. The base version gives the
        /// record of the row element, or null without an element.
        /// </summary>
        public virtual object DataItem => RowElement?.GetRecord();
        /// <summary>
        /// Both indexes come from the row's RowIndex and are -1 when the cell has no row.
        /// </summary>
        int IDataItemContainer.DataItemIndex => Row?.RowIndex ?? -1;
        int IDataItemContainer.DisplayIndex => Row?.RowIndex ?? -1;
    }

    /// <summary>
    /// Adds only StyleInfo, another name for CellStyle. The templated and editor cells derive from
    /// this class.
    /// </summary>
    public class GridCell : GridCellBase
    {
        public GridCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName) { }

        /// <summary>The cell's style: its value, text and cell type.</summary>
        public GridTableCellStyleInfo StyleInfo => CellStyle;
    }

    /// <summary>A cell whose content comes from a template, bound to the row's record.</summary>
    public class GridCellTemplated : GridCell, INamingContainer
    {
        /// <summary>
        /// The template is instantiated in the constructor after the base has stored the values, so
        /// its controls exist as soon as the cell is built. A null template leaves the cell empty.
        /// </summary>
        public GridCellTemplated(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            template?.InstantiateIn(this);
        }

        /// <summary>True when the cell is in the grid's current row.</summary>
        public bool CurrentRow => grid?.CurrentTable.CurrentRecord != null && Row?.Record == grid.CurrentTable.CurrentRecord;

        /// <summary>True when the cell is in an add-new row.</summary>
        public bool IsAddNewRecordRow => RowElement?.Kind == DisplayElementKind.AddNew;
    }

    /// <summary>A button bar cell whose content comes from the bar item's template.</summary>
    public class GridButtonBarItemCellTemplated : TableCell, INamingContainer
    {
        /// <summary>
        /// Text, Width and Height set the TableCell's own properties. cellName is not stored, and
        /// the template is stored without being instantiated.
        /// </summary>
        public GridButtonBarItemCellTemplated(GridGroupingControl grid, TableRow row, ButtonBarItemType itemType, string imageUrl, string text,
            Unit width, Unit height, ITemplate template, string cellName)
        {
            Grid = grid;
            Row = row;
            ButtonBarItemType = itemType;
            ImageUrl = imageUrl;
            Text = text;
            Width = width;
            Height = height;
            Template = template;
        }

        public GridGroupingControl Grid { get; }
        public TableRow Row { get; }
        public ButtonBarItemType ButtonBarItemType { get; }
        public string ImageUrl { get; }
        public ITemplate Template { get; }
    }

    /// <summary>The cell that holds the edit form of a record.</summary>
    public class GridFormEditCell : TableCell, INamingContainer, IDataItemContainer
    {
        /// <summary>
        /// The record may be null. In that case DataItem and all three record views are null and
        /// both indexes are -1.
        /// </summary>
        public GridFormEditCell(Record record) { Record = record; }

        public Record Record { get; }
        public object DataItem => Record;

        /// <summary>The record the form shows.</summary>
        public GridRecord CurrentRecord => Record as GridRecord;

        /// <summary>The record the form edits, when it is one of the table's records (null while a record is added).</summary>
        public GridRecord CurrentEditRecord => Record != null && !Record.IsAddNew ? CurrentRecord : null;

        /// <summary>The record the form adds, while a new record is added (else null).</summary>
        public GridRecord CurrentAddNewRecord => Record != null && Record.IsAddNew ? CurrentRecord : null;
        /// <summary>
        /// The record's GetSourceIndex result serves as the data item index and its GetRowIndex
        /// result as the display index.
        /// </summary>
        int IDataItemContainer.DataItemIndex => Record?.GetSourceIndex() ?? -1;
        int IDataItemContainer.DisplayIndex => Record?.GetRowIndex() ?? -1;
    }

    /// <summary>A cell that edits its value with a text box (added to the cell at once).</summary>
    public class GridTextBoxCell : GridCell
    {
        /// <summary>
        /// textBox must not be null. Its ID is replaced only when cellName is non-empty, and it is
        /// added to the cell's Controls immediately.
        /// </summary>
        public GridTextBoxCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, TextBox textBox)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            TextBox = textBox;
            if (!string.IsNullOrEmpty(cellName))
                textBox.ID = cellName;
            Controls.Add(textBox);
        }

        public TextBox TextBox { get; }
    }

    public class GridDDCalControlCell : GridCell
    {
        /// <summary>
        /// This cell and the editor cells below it only store the control and rename it. None of
        /// them adds the control to the cell's Controls.
        /// </summary>
        public GridDDCalControlCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, DropDownCalendarControl control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            DropDownCalendarControl = control;
            // A null or empty cellName leaves the control's ID as it was.
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public DropDownCalendarControl DropDownCalendarControl { get; }
    }

    public class GridCheckBoxCell : GridCell
    {
        public GridCheckBoxCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, CheckBox control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            CheckBox = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public CheckBox CheckBox { get; }
    }

    public class GridNumericTextBoxCell : GridCell
    {
        public GridNumericTextBoxCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, NumericTextBox control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            NumericTextBox = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public NumericTextBox NumericTextBox { get; }
    }

    public class GridMaskedEditTextBoxCell : GridCell
    {
        public GridMaskedEditTextBoxCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, MaskedEditTextBox control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            MaskedEditTextBox = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public MaskedEditTextBox MaskedEditTextBox { get; }
    }

    public class GridCurrencyTextBoxCell : GridCell
    {
        public GridCurrencyTextBoxCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, CurrencyTextBox control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            CurrencyTextBox = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public CurrencyTextBox CurrencyTextBox { get; }
    }

    public class GridDropDownListCell : GridCell
    {
        public GridDropDownListCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, DropDownList control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            DropDownList = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public DropDownList DropDownList { get; }
    }

    public class GridMultiColumnDropDownListCell : GridCell
    {
        public GridMultiColumnDropDownListCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, MultiColumnDropDownCombo control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            // The multi-column combo is kept under the property name GridDDL.
            GridDDL = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public MultiColumnDropDownCombo GridDDL { get; }
    }

    public class GridRadioButtonListCell : GridCell
    {
        public GridRadioButtonListCell(GridGroupingControl grid, GridTableCellStyleInfo style, Element rowElement, GridColumnDescriptor column,
            GridRangeInfo cellRange, GridRow row, GridTable table, ITemplate template, string cellName, RadioButtonList control)
            : base(grid, style, rowElement, column, cellRange, row, table, template, cellName)
        {
            RadioButtonList = control;
            if (!string.IsNullOrEmpty(cellName)) control.ID = cellName;
        }

        public RadioButtonList RadioButtonList { get; }
    }

    /// <summary>A drop-down list that selects MySelectedValue once its items are bound.</summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class DerivedDropDownList : DropDownList
    {
        /// <summary>
        /// A null value means data binding leaves the selection as the base class set it.
        /// </summary>
        public string MySelectedValue;

        /// <summary>
        /// With view state off, the items and selection are not restored from view state on
        /// postback.
        /// </summary>
        public DerivedDropDownList() { EnableViewState = false; }

        protected override void OnDataBinding(EventArgs e)
        {
            // The base class binds the items first, so FindByValue below can see the bound items.
            base.OnDataBinding(e);
            if (MySelectedValue != null)
            {
                ListItem li = Items.FindByValue(MySelectedValue);
                if (li != null)
                {
                    // ClearSelection runs first because a DropDownList with more than one selected
                    // item throws when it renders. If the value is not found, the selection is
                    // left unchanged.
                    ClearSelection();
                    li.Selected = true;
                }
            }
        }
    }

    /// <summary>The model of a filter-bar cell: fills the filter drop-down with the column's distinct values.</summary>
    public class GridTableFilterBarCellModel : GridStaticCellModel
    {
        public GridTableFilterBarCellModel(GridModel grid) : base(grid) { }

        /// <summary>Fills the combo with "(All)", optional empty and custom entries, then the column's distinct values in order.</summary>
        public void FillWithChoices(ListControl comboFilter, GridTableCellStyleInfo style, bool[] addChoices, out bool empty, GridLocalizationStrings localization)
        {
            // Clearing first means repeated calls do not pile up items. The item order is "(All)",
            // then Custom when addChoices[1] is set, then Empty, then the values. The length
            // checks accept shorter arrays: an empty array enables neither optional entry, and a
            // one-element array can enable only Empty.
            comboFilter.Items.Clear();
            comboFilter.Items.Add(new ListItem(localization.FilterBarAll, localization.FilterBarAll));
            if (addChoices.Length > 1 && addChoices[1])
                comboFilter.Items.Add(new ListItem(localization.FilterBarCustom, localization.FilterBarCustom));
            // empty is assigned before the early return, so the out parameter is always set.
            // Without a column, the list holds only "(All)" and possibly Custom.
            empty = false;
            GridTableCellStyleInfoIdentity id = style.TableCellIdentity;
            if (id?.Column == null)
                return;
            // The keys are the values' string forms, sorted by SortedList's default comparer, so
            // numbers sort as text: 9, 10 and 100 come out as "10", "100", "9".
            var values = new SortedList();
            foreach (Record r in id.Table.Records)
            {
                // The value is read through the column's MappingName.
                object v = r.GetValue(id.Column.MappingName);
                // null and DBNull are both counted as empty and are never listed. Values with the
                // same string form are listed once.
                if (v == null || v is DBNull)
                    empty = true;
                else if (!values.ContainsKey(Convert.ToString(v)))
                    values.Add(Convert.ToString(v), v);
            }
            // The Empty entry is added only when an empty value was found and addChoices[0] is
            // set, and it comes before the distinct values.
            if (empty && addChoices.Length > 0 && addChoices[0])
                comboFilter.Items.Add(new ListItem(localization.FilterBarEmpty, localization.FilterBarEmpty));
            // The string key serves as both the item's text and its value. The stored original
            // object is not used.
            foreach (DictionaryEntry kv in values)
                comboFilter.Items.Add(new ListItem((string)kv.Key, (string)kv.Key));
        }
    }

    /// <summary>The text filter box of a filter-bar cell.</summary>
    public class FilterBox : WebControl, INamingContainer
    {
        /// <summary>
        /// Both fields are set only in the constructor.
        /// </summary>
        private readonly GridGroupingControl grid;
        private readonly GridColumnDescriptor column;

        public FilterBox(GridGroupingControl grid, GridColumnDescriptor column, bool activeFilteringMode, bool allowExpressionFilter,
            bool showStatusMessage, int statusBarWidth, string clientId, string statusBarCssClass)
            : base(HtmlTextWriterTag.Div)
        {
            this.grid = grid;
            this.column = column;
            ActiveFilteringMode = activeFilteringMode;
            AllowExpressionFilter = allowExpressionFilter;
            ShowStatusMessage = showStatusMessage;
            StatusBarWidth = statusBarWidth;
            StatusBarCssClass = statusBarCssClass;
        }

        public bool ActiveFilteringMode { get; }
        public bool AllowExpressionFilter { get; }
        public bool ShowStatusMessage { get; }
        public int StatusBarWidth { get; }
        public string StatusBarCssClass { get; }

        /// <summary>
        /// The text box always gets the ID "FilterText", which stays distinct per filter box
        /// because FilterBox is a naming container. It is prefilled with the CompareText of the
        /// last condition of the filter found under the column's Name. When there is no column, the
        /// lookup gives null or the filter has no conditions, the box stays empty.
        /// </summary>
        protected override void CreateChildControls()
        {
            var box = new TextBox { ID = "FilterText" };
            RecordFilterDescriptor filter = column != null ? grid.TableDescriptor.RecordFilters[column.Name] : null;
            if (filter != null && filter.Conditions.Count > 0)
                box.Text = filter.Conditions[filter.Conditions.Count - 1].CompareText;
            Controls.Add(box);
        }
    }
}
