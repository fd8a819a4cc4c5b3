using System.ComponentModel;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Provides the group options of an object.
    /// </summary>
    public interface IGridGroupOptionsSource
    {
        GridEngine Engine { get; }

        bool HasGroupOptions { get; }

        GridGroupOptionsStyleInfo GroupOptions { get; }

        void RaiseGroupOptionsChanged(GridGroupOptionsChangedEventArgs e);

        void RaiseGroupOptionsChanging(GridGroupOptionsChangedEventArgs e);

        IGridGroupOptionsSource GetParentGroupOptionsSource();
    }

    /// <summary>
    /// Provides the height of a row.
    /// </summary>
    public interface IGridRowHeight
    {
        bool SupportsRowHeight();

        int RowHeight { get; set; }

        bool HasRowHeight { get; }
    }

    /// <summary>
    /// Provides the appearance of table cells.
    /// </summary>
    public interface IGridTableCellAppearanceSource
    {
        GridTableCellAppearance GetAppearance();

        bool ShouldSerializeAppearance();

        GridTableCellAppearance GetBaseAppearance();

        GridEngine Engine { get; }

        void RaiseAppearanceChanged(GridTableCellStyleInfoChangedEventArgs e);

        void RaiseAppearanceChanging(GridTableCellStyleInfoChangedEventArgs e);
    }

    /// <summary>
    /// Caches the cell styles of the columns.
    /// </summary>
    public interface IGridTableCellStyleCache
    {
        GridTableCellStyleInfo GetStyleAtColumn(int colIndex);

        void SetStyleAtColumn(int colIndex, GridTableCellStyleInfo style);

        void ResetStyles();
    }

    /// <summary>
    /// Raises the notification that a table cell style changed.
    /// </summary>
    public interface IGridTableCellStyleChanged
    {
        void RaiseTableCellStyleChanged(GridTableCellStyleInfoEventArgs e);
    }

    /// <summary>
    /// Provides the table options of an object.
    /// </summary>
    public interface IGridTableOptionsSource
    {
        GridEngine Engine { get; }

        bool HasTableOptions { get; }

        GridTableOptionsStyleInfo TableOptions { get; }

        void RaiseTableOptionsChanged(GridTableOptionsChangedEventArgs e);

        void RaiseTableOptionsChanging(GridTableOptionsChangedEventArgs e);

        IGridTableOptionsSource GetParentTableOptionsSource();
    }

    /// <summary>
    /// Describes a grouping applied to the grid.
    /// </summary>
    public interface IGroupingContext
    {
        int GroupCount { get; set; }

        string Name { get; set; }

        ListSortDirection SortDirection { get; set; }
    }

    internal interface IImagePropertiesOwner : IPropertiesCollectionOwner
    {
        string ImageFilesPath { get; }

        string GetResolvedImageFilesPath(string filename);
    }

    /// <summary>
    /// Describes a nested table of the grid.
    /// </summary>
    public interface INestedTableContext
    {
        string NestedTableName { get; set; }

        string Key { get; set; }
    }

    internal interface IOptionsOwner
    {
        void OnOptionsChanged();

        void ResetRowListCreated();
    }

    /// <summary>
    /// Describes the paging state of the grid.
    /// </summary>
    public interface IPagingContext
    {
        int PageSize { get; set; }

        int TotalRecordCount { get; set; }

        int StartIndex { get; set; }

        int CurrentIndex { get; set; }
    }

    internal interface IPropertiesCollectionOwner
    {
        void OnPropertiesCollectionChanged();
    }

    /// <summary>
    /// Describes a sorting applied to the grid.
    /// </summary>
    public interface ISortContext
    {
        string Name { get; set; }

        ListSortDirection SortDirection { get; set; }
    }
}
