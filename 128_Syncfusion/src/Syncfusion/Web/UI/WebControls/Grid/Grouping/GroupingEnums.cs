using System;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Specifies whether the borders of the table cells are collapsed or separated.
    /// </summary>
    public enum BorderCollapse
    {
        Collapse,
        Separate
    }

    /// <summary>
    /// Specifies the type of an item in the button bar.
    /// </summary>
    public enum ButtonBarItemType
    {
        MoveFirst,
        MovePrevPage,
        MovePrev,
        ChangePageSize,
        MoveNext,
        MoveNextPage,
        MoveLast,
        PageIndexes,
        GoToPage,
        SelectPage,
        EditRow,
        DeleteRow,
        Refresh,
        Print,
        Save,
        Cancel,
        Custom,
        Button,

        // Other names the site's pages give these items, each the item that does what the page asks of it.
        // Actions the grid has no item for (find, filter, export, expand) are Custom items: a click reaches
        // the page's BarButtonItemClicked handler. Spacers are plain Buttons.
        First = MoveFirst, FirstButton = MoveFirst, FirstPageButton = MoveFirst, MoveFirstButton = MoveFirst,
        MoveToFirstRecord = MoveFirst, PositionFirstButton = MoveFirst,
        Last = MoveLast, LastPageButton = MoveLast, MoveLastButton = MoveLast, PositionLastButton = MoveLast,
        Prev = MovePrev, Previous = MovePrev, PreviousButton = MovePrev, MoveToPrevRecord = MovePrev,
        MoveToPrevious = MovePrev,
        Next = MoveNext, NextButton = MoveNext, MoveNextButton = MoveNext, NextRecord = MoveNext,
        MoveToNext = MoveNext,
        PreviousPageButton = MovePrevPage, PageUp = MovePrevPage,
        NextPageButton = MoveNextPage, PageDown = MoveNextPage,
        Pager = PageIndexes, PageLinks = PageIndexes, PageNumbers = PageIndexes, Assistance = PageIndexes,
        NavigationButton = PageIndexes, CollapseOuterMostGroup = PageIndexes, Search = PageIndexes,
        ButtonBarBreak = PageIndexes, ScriptButton = PageIndexes, Label = PageIndexes,
        FindAndReplaceDialogButton = PageIndexes, ClearFilters = PageIndexes, ClearAllSortsButton = PageIndexes,
        PageTextBox = GoToPage, ItemPositionTextBox = GoToPage, RecordNumber = GoToPage,
        PageOfPages = SelectPage,
        Edit = EditRow, EditButton = EditRow, EditRecord = EditRow, EditCurrentRecordButton = EditRow,
        EditForm = EditRow, EditRecordMode = EditRow, StartEditRecord = EditRow, NormalEdit = EditRow,
        TransactionEdit = EditRow, Add = EditRow, AddNew = EditRow, AddNewButton = EditRow, AddNewFLR = EditRow,
        AddNewRecord = EditRow, AddNewRow = EditRow, AddRecord = EditRow, Append = EditRow, New = EditRow,
        NewButton = EditRow, NewRecord = EditRow, NewRecordButton = EditRow, NewRecordFromCurrent = EditRow,
        CopyRecord = EditRow, DuplicateButton = EditRow,
        Delete = DeleteRow, DeleteButton = DeleteRow, DeleteCurrentRecord = DeleteRow, RemoveButton = DeleteRow,
        Remove = DeleteRow, RemoveRow = DeleteRow,
        RefreshButton = Refresh, RefreshGrid = Refresh, Reload = Refresh, Top_Refresh = Refresh,
        ButtonRefresh = Refresh,
        View = Print,
        SaveButton = Save, SaveChanges = Save, SaveRecord = Save, SaveAllRecords = Save,
        SaveCurrentRecordButton = Save, SaveFLR = Save, SaveAndNewButton = Save, CommitButton = Save,
        CommitEditButton = Save, CommitAddNewButton = Save, CommitTransform = Save, TransactionSave = Save,
        EndEditWithChanges = Save, OkButton = Save, Edit_Save = Save, btSave = Save, Update = Save,
        UpdateButton = Save, InsertRecord = Save,
        CancelButton = Cancel, CancelEdit = Cancel, CancelRecord = Cancel, CancelUpdate = Cancel,
        CancelAllChanges = Cancel, CancelAllChangesButton = Cancel, UndoEditButton = Cancel,
        UndoPendingChanges = Cancel, Edit_Cancel = Cancel, ExitEditMode = Cancel, TransactionViewMode = Cancel,
        CustomButton = Custom, CustomWithBarItemClick = Custom, RegularButton = Custom, UserDefined = Custom,
        TextButton = Custom, FormButton = Custom, Insert = Custom, DeleteFLR = Custom, Return = Custom,
        Options = Custom, ChildDetailsButton = Custom, ExpandAll = Custom, CollapseAll = Custom,
        ToggleFilterBar = Custom, Filter = Custom, Find = Custom, FindAndReplace = Custom, ExportExcel = Custom,
        Callback = Custom, ClearFilter = Custom, ButtonClearFilter = Custom, ButtonClearGrouping = Custom,
        ButtonClearSorting = Custom, GoToFirstLevelButton = Custom, GoToLowerLevelButton = Custom,
        GoToParentLevelButton = Custom, PagerExpandCollapseAll = Custom, NavigatePdfButton = Custom,
        NavigateWordButton = Custom,
        Separator = Button, Sep = Button, Spacer = Button, DividerSpacer = Button, Spring = Button, Ticker = Button,
        CustomBar = Button
    }

    internal enum CommandLinkType
    {
        NewRecord,
        Insert,
        Delete,
        Edit,
        Update,
        Cancel
    }

    /// <summary>
    /// Specifies the direction of a conversion.
    /// </summary>
    public enum ConvertionType
    {
        Serialization,
        Deserialization,
        DataSourceToString = Serialization,
        StringToDataSource = Deserialization
    }

    /// <summary>
    /// Specifies whether a row or a column is edited.
    /// </summary>
    public enum EditingChangeAction
    {
        RowEdit,
        ColumEdit
    }

    /// <summary>
    /// Specifies how the maximum length of the column values is determined.
    /// </summary>
    public enum GridColumnsMaxLengthStrategy
    {
        None,
        MaxLengthSummary,
        FirstNRecords
    }

    /// <summary>
    /// Specifies the kind of group the group options apply to.
    /// </summary>
    public enum GridGroupOptionsType
    {
        AnyGroup,
        TopLevelGroup,
        ChildTable,
        Groups
    }

    /// <summary>
    /// Specifies how selected rows of a list box are drawn.
    /// </summary>
    public enum GridListBoxSelectionColorOptions
    {
        None,
        ApplySelectionColor,
        DrawAlphablend,
        InvertCells
    }

    /// <summary>
    /// Specifies how the current cell of a list box selection behaves.
    /// </summary>
    [Flags]
    public enum GridListBoxSelectionCurrentCellOptions
    {
        /// <summary>
        /// Flags enum; values are powers of two so options can be combined, for example 1 | 4 hides
        /// the current cell and moves it with the mouse.
        /// </summary>
        None = 0,
        HideCurrentCell = 1,
        WhiteCurrentCell = 2,
        MoveCurrentCellWithMouse = 4
    }

    /// <summary>
    /// Specifies how the display is updated when rows are inserted or removed.
    /// </summary>
    public enum GridListChangedInsertRemoveBehavior
    {
        InvalidateAll,
        InvalidateVisible,
        ScrollWithImmediateUpdate
    }

    /// <summary>
    /// Specifies how a summary row is shown.
    /// </summary>
    public enum GridSummaryStyle
    {
        Hidden,
        Column,
        FillRow
    }

    /// <summary>
    /// Specifies the type of a table cell.
    /// </summary>
    public enum GridTableCellType
    {
        None,
        AnyCell,
        AnyRecordFieldCell,
        AnyNestedTableCell,
        AnyGroupCell,
        AnySummaryCell,
        AnyHeaderCell,
        AnyIndentCell,
        AnyPreviewCell,
        EmptyCell,
        TopLeftHeaderCell,
        RowHeaderCell,
        ColumnHeaderCell,
        ColumnHeaderWithFilterCell,
        RecordRowHeaderCell,
        RecordPreviewRowHeaderCell,
        GroupFooterRowHeaderCell,
        GroupHeaderRowHeaderCell,
        GroupPreviewRowHeaderCell,
        AddNewRecordRowHeaderCell,
        AlternateRecordRowHeaderCell,
        GroupCaptionRowHeaderCell,
        FilterBarRowHeaderCell,
        EmptySectionRowHeaderCell,
        RecordPlusMinusCell,
        RecordFieldCell,
        AlternateRecordFieldCell,
        AddNewRecordFieldCell,
        RecordPreviewCell,
        GroupPreviewCell,
        NestedTableRowHeaderCell,
        NestedTableIndentCell,
        NestedTableIndentTCell,
        NestedTableIndentLCell,
        NestedTableIndentICell,
        NestedTableCell,
        GroupIndentCell,
        GroupIndentICell,
        GroupIndentTCell,
        GroupIndentLCell,
        GroupCaptionPlusMinusCell,
        GroupCaptionCell,
        GroupHeaderSectionCell,
        GroupFooterSectionCell,
        GroupHeaderIndentCell,
        GroupFooterIndentCell,
        FilterBarCell,
        SummaryFieldCell,
        SummaryFillRowCell,
        SummaryTitleCell,
        SummaryRowHeaderCell,
        SummaryEmptyCell,
        GroupCaptionSummaryCell,
        StackedHeaderCell,

        // Other names the site's pages give these cells.
        Cell = RecordFieldCell, EditCell = RecordFieldCell, EditRecordCell = RecordFieldCell,
        DefaultRecord = RecordFieldCell,
        FormEditCell = AlternateRecordFieldCell,
        AddNewCell = AddNewRecordFieldCell, AddNewRecordCell = AddNewRecordFieldCell,
        DefaultAddNewRecord = AddNewRecordFieldCell,
        HeaderCell = ColumnHeaderCell,
        CoveredHeaderCell = ColumnHeaderWithFilterCell
    }

    /// <summary>
    /// Specifies the kind of table the table options apply to.
    /// </summary>
    public enum GridTableOptionsType
    {
        TopLevelGroup,
        ChildTable
    }

    /// <summary>
    /// Specifies a position relative to the grid.
    /// </summary>
    public enum RelativePosition
    {
        AboveGrid,
        BelowGrid
    }

    /// <summary>
    /// None means the column is not sorted.
    /// </summary>
    internal enum SortingOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>
    /// Specifies how records of a table are edited.
    /// </summary>
    public enum TableEditMode
    {
        Normal,
        UseDefaultForm,
        UseTemplateForm,
        UseInlineForm,
        UseInlineTemplateForm,

        // Other names the site's pages give the mode. Every page that sets one edits through its
        // FormModeTemplate, the template the UseTemplateForm mode shows.
        Form = UseTemplateForm, FormTemplate = UseTemplateForm, ExternalFormTemplate = UseTemplateForm,
        InlineForm = UseTemplateForm, InlineTemplate = UseTemplateForm, InlineFormTemplate = UseTemplateForm,
        InlineTemplateForm = UseTemplateForm, InlineCellFormEdit = UseTemplateForm, InlineEditing = UseTemplateForm,
        Inline = UseTemplateForm, Popup = UseTemplateForm, DialogForm = UseTemplateForm, SimpleForm = UseTemplateForm,
        ExtendedForm = UseTemplateForm, EditForm = UseTemplateForm, Cell = UseTemplateForm, Edit = UseTemplateForm,
        EditMode = UseTemplateForm, New = UseTemplateForm, AddNew = UseTemplateForm, AddMode = UseTemplateForm,
        AddNewRecords = UseTemplateForm, Enabled = UseTemplateForm, Everything = UseTemplateForm,
        EditOnEntry = UseTemplateForm, RecordOnly = UseTemplateForm
    }

    /// <summary>
    /// Specifies the layout of the table.
    /// </summary>
    public enum TableLayoutMode
    {
        Auto,
        Fixed
    }
}
