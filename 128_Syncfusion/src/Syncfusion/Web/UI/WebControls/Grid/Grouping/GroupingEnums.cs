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
        Button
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
        StackedHeaderCell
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
        UseInlineTemplateForm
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
