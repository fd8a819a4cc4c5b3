using System;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Represents the method that handles a click on an item of the button bar.
    /// </summary>
    public delegate void BarButtonItemClickEventHandler(object source, ButtonBarItemClickEventArgs e);

    /// <summary>
    /// Represents the method that handles an event of the button bar.
    /// </summary>
    public delegate void BarEventHandler(object sender, BarEventArgs e);

    /// <summary>
    /// Represents the method that handles the BeforeRender event.
    /// </summary>
    public delegate void BeforeRenderEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Represents the method that handles the creation of the engine.
    /// </summary>
    public delegate void CreateEngineEventHandler(object sender, CreateEngineEventArgs args);

    /// <summary>
    /// Represents the method that handles a change of the editing state.
    /// </summary>
    public delegate void EditingChangedEventHandler(object sender, EditingChangedEventArgs e);

    /// <summary>
    /// Represents the method that handles a row added through the data source control.
    /// </summary>
    public delegate void GridDataSourceControlRowAddedEventHandler(object sender, GridDataSourceControlRowAddedEventArgs e);

    /// <summary>
    /// Represents the method that handles a row being added through the data source control.
    /// </summary>
    public delegate void GridDataSourceControlRowAddingEventHandler(object sender, GridDataSourceControlRowAddingEventArgs e);

    /// <summary>
    /// Represents the method that handles a row being deleted through the data source control.
    /// </summary>
    public delegate void GridDataSourceControlRowDeleteEventHandler(object sender, GridDataSourceControlRowDeleteEventArgs e);

    /// <summary>
    /// Represents the method that handles a row deleted through the data source control.
    /// </summary>
    public delegate void GridDataSourceControlRowDeletedEventHandler(object sender, GridDataSourceControlRowDeletedEventArgs e);

    /// <summary>
    /// Represents the method that handles a row being updated through the data source control.
    /// </summary>
    public delegate void GridDataSourceControlRowUpdateEventHandler(object sender, GridDataSourceControlRowUpdateEventArgs e);

    /// <summary>
    /// Represents the method that handles a row updated through the data source control.
    /// </summary>
    public delegate void GridDataSourceControlRowUpdatedEventHandler(object sender, GridDataSourceControlRowUpdatedEventArgs e);

    /// <summary>
    /// Represents the method that handles a click on a pager item.
    /// </summary>
    public delegate void GridPagerItemEventHandler(object sender, GridPagerClickEventArgs e);

    /// <summary>
    /// Represents the method that handles the QueryAddColumn event.
    /// </summary>
    public delegate void GridQueryAddColumnEventHandler(object sender, GridQueryAddColumnEventArgs e);

    /// <summary>
    /// Represents the method that handles the QueryAddVisibleColumn event.
    /// </summary>
    public delegate void GridQueryAddVisibleColumnEventHandler(object sender, GridQueryAddVisibleColumnEventArgs e);

    /// <summary>
    /// Represents the method that handles the QueryCaptionText event.
    /// </summary>
    public delegate void GridQueryCaptionTextEventHandler(object sender, GridQueryCaptionTextEventArgs e);

    /// <summary>
    /// Represents the method that handles the QueryCustomSummary event.
    /// </summary>
    public delegate void GridQueryCustomSummaryEventHandler(object sender, GridQueryCustomSummaryEventArgs e);

    /// <summary>
    /// Represents the method that handles the QueryFilterBarChoices event.
    /// </summary>
    public delegate void GridQueryFilterBarChoicesEventHandler(object sender, GridQueryFilterBarChoicesEventArgs e);

    /// <summary>
    /// Represents the method that handles a change of a table cell style.
    /// </summary>
    public delegate void GridTableCellStyleInfoChangedEventHandler(object sender, GridTableCellStyleInfoChangedEventArgs e);

    /// <summary>
    /// Represents the method that handles an event for a table cell style.
    /// </summary>
    public delegate void GridTableCellStyleInfoEventHandler(object sender, GridTableCellStyleInfoEventArgs e);

    /// <summary>
    /// Represents the method that handles the QueryCoveredRange event.
    /// </summary>
    public delegate void GridTableQueryCoveredRangeEventHandler(object sender, GridTableQueryCoveredRangeEventArgs e);

    /// <summary>
    /// Represents the method that handles a change of the filter text.
    /// </summary>
    public delegate void OnFilterTextChanged(object sender, FilterTextChangedEventArgs args);

    /// <summary>
    /// Represents the method that handles a search.
    /// </summary>
    public delegate void OnSearchTextEventHandler(object sender, SearchEventArgs args);

    /// <summary>
    /// Internal counterpart of PageSizeEventHandler with the same signature, kept out of the public
    /// API.
    /// </summary>
    internal delegate void PageSizeChangedEventHandler(object source, PageSizeEventArgs e);

    /// <summary>
    /// Represents the method that handles a change of the page size.
    /// </summary>
    public delegate void PageSizeEventHandler(object source, PageSizeEventArgs e);

    /// <summary>
    /// Represents the method that handles the recreation of the controls.
    /// </summary>
    public delegate void RecreateControlsEventHandler(object sender, RecreateControlsEventArgs args);

    /// <summary>
    /// Represents the method that handles the binding of a row to its data.
    /// </summary>
    public delegate void RowDataBoundEventHandler(object sender, RowDataBoundEventArgs e);

    /// <summary>
    /// Represents the method that handles a command raised from a template.
    /// </summary>
    public delegate void TemplateCommandEventHandler(object sender, TemplateCommandEventArgs args);
}
