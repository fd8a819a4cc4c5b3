/*
 * Builds the HTML table markup for the grid's Ajax rendering. GridHTMLTable is a Table that writes
 * an optional colgroup, an optional thead and a tbody, followed by any rows added to its own Rows.
 * Each of those sections is a ColGroups or TWHRowCollection control that emits its own wrapping
 * tag. GridRow and GridCell link rendered rows and cells back to the grouping engine's element and
 * to a cell position. PagingManager keeps its paging settings on the grid and in the grid's view
 * state, and works out which display elements fall on the current page as a PageInfo. For
 * on-demand paging, it raises DataSourceLoad so that a handler can supply one page of data through
 * OnDemandDataSourceLoadEventArgument.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode
{
    /// <summary>
    /// Callers fill tHead.Rows, tBody.Rows and ColGroup.Cols rather than Rows. RenderContents then
    /// writes the sections in colgroup, thead, tbody order, which is the order HTML expects.
    /// </summary>
    internal class GridHTMLTable : System.Web.UI.WebControls.Table
    {
        public ColGroups ColGroup { get; set; }
        public TWHRowCollection tHead { get; set; }
        public TWHRowCollection tBody { get; set; }
        public GridGroupingControl gridControl { get; set; }

        /// <summary>
        /// This constructor creates both thead and tbody, and no colgroup. With fixed layout,
        /// column widths come from the first row or colgroup rather than from cell content, and
        /// overflow hidden clips content that does not fit. Zero padding and spacing let the cell
        /// widths add up exactly.
        /// </summary>
        public GridHTMLTable(GridGroupingControl ggc, string tableId)
        {
            this.gridControl = ggc;
            this.ID = tableId;
            
            this.tHead = new TWHRowCollection(this, "thead");
            this.tBody = new TWHRowCollection(this, "tbody");
            if (this.gridControl.TableLayoutMode == TableLayoutMode.Fixed)
            {
                this.Style.Add("overflow","hidden");
                this.Style.Add("table-layout", "fixed");
            }
            this.CellPadding = 0;
            this.CellSpacing = 0;
            this.CssClass = "Table";
        }


        /// <summary>
        /// In this variant, colgroup and thead are opt-in. When a flag is false, that section stays
        /// null and RenderContents skips it. tBody is always created, so RenderContents can render
        /// it without a null check.
        /// </summary>
        public GridHTMLTable(GridGroupingControl ggc, string tableId,bool IsColGroupNeeded,bool IsTHeadNeeded)
        {
            this.gridControl = ggc;
            this.ID = tableId;
            
            if(IsColGroupNeeded)
            {
                this.ColGroup = new ColGroups();
            }

            if(IsTHeadNeeded)
            {
                this.tHead = new TWHRowCollection(this, "thead");
            }

            this.tBody = new TWHRowCollection(this, "tbody");

            if (this.gridControl.TableLayoutMode == TableLayoutMode.Fixed)
            {
                this.Style.Add("overflow", "hidden");
                this.Style.Add("table-layout", "fixed");
            }
            this.CellPadding = 0;
            this.CellSpacing = 0;
            this.CssClass = "Table";
        }
        /// <summary>
        /// The sections are written before base.RenderContents, so any rows placed directly in this
        /// table's own Rows appear after the tbody.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (this.ColGroup != null)
                this.ColGroup.RenderControl(writer);
            if (this.tHead != null)
                this.tHead.RenderControl(writer);
            this.tBody.RenderControl(writer);

            base.RenderContents(writer);
        }

        /// <summary>
        /// On a postback or callback, EnsureChildControls runs CreateChildControls if it has not
        /// run yet, so the children exist before the base pre-render work.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (this.Page.IsPostBack || this.Page.IsCallback)
                this.EnsureChildControls();
            base.OnPreRender(e);
        }

    }

    [ToolboxItem(false)]
    internal class TWHRowCollection : Control
    {
        public GridHTMLTable ParentTable { get; set; }
        public TableRowCollection Rows { get; set; }
        public string CssClass { get; set; }
        string _rowGroupTag = "";
        /// <summary>
        /// This Label is never rendered. It only supplies the collections behind Attributes and
        /// Styles.
        /// </summary>
        Label lbl = new Label();
        public TWHRowCollection(GridHTMLTable table, string RowGroupTag)
        {
            this.ParentTable = table;
            this._rowGroupTag = RowGroupTag;
            // A TableRowCollection can only be obtained from a Table, so one is borrowed from a
            // throwaway Table. Rows added here belong to that Table until rendering moves them.
            this.Rows = new System.Web.UI.WebControls.Table().Rows;
        }
        public System.Web.UI.AttributeCollection Attributes
        {
            get
            {
                return this.lbl.Attributes;
            }
        }

        public System.Web.UI.CssStyleCollection Styles
        {
            get
            {
                return this.lbl.Style;
            }
        }

        /// <summary>
        /// Attributes added to the writer before RenderBeginTag land on the opening row-group tag.
        /// Controls is cleared first so that rows moved during an earlier render are not written
        /// twice.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            this.Controls.Clear();
            if (this.Styles.Count > 0)
                writer.AddAttribute(HtmlTextWriterAttribute.Style, this.Styles.Value);
            if (this.CssClass != string.Empty)
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
            writer.RenderBeginTag(this._rowGroupTag);
            // Adding a control to another collection removes it from its previous parent, so each
            // Add takes the current first row out of Rows. The loop therefore runs Rows.Count
            // times and always reads index 0. Afterwards Rows is empty and the rows render as this
            // control's children. Example: rows A, B, C are moved in the order A, B, C.
            for (int count = this.Rows.Count - 1; count >= 0; count--)
            {
                this.Controls.Add(this.Rows[0]);
            }

            base.RenderControl(writer);
            writer.RenderEndTag();
        }
    }

    [ToolboxItem(false)]
    internal class ColGroups : Control
    {
        public ArrayList Cols { get; set; }
        public ColGroups()
        {
            Cols = new ArrayList();
        }
        protected override void Render(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
            foreach (int i in Cols)
            {
                // A value of -1 means no width, so the col is written bare. Example: Cols {120,
                // -1} gives a col with width:120px followed by a plain col.
                if (i != -1)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, i.ToString() + "px");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Col);
                writer.RenderEndTag();
            }
            base.Render(writer);            
            writer.RenderEndTag();
        }
    }
}
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode
{
    /// <summary>
    /// A table row that keeps the engine element it renders. GridRecord is null whenever that
    /// element is not a Record.
    /// </summary>
    internal class GridRow : TableRow
    {
        private Record r;
        private Element e;

        public GridRow(Element e)
        {
            this.e = e;
            r = e as Record;
        }

        public Record GridRecord
        {
            get
            {
                return r;
            }
        }

        public Element RowElement
        {
            get
            {
                return e;
            }
        }
    }

    /// <summary>
    /// A table cell that carries its GridRow and the index given by whoever builds the row.
    /// </summary>
    internal class GridCell : TableCell
    {
        private GridRow row;
        private int index;

        public GridCell(GridRow row, int index)
        {
            this.row = row;
            this.index = index;
        }
        public GridRow Row
        {
            get
            {
                return row;
            }
        }
        public int CellIndex
        {
            get
            {
                return index;
            }
        }
    }
}

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode
{
    /// <summary>
    /// Holds no paging state of its own. The current page lives on the grid, and the on-demand flag
    /// and total count live in the grid's view state, so they survive postbacks.
    /// </summary>
    public class PagingManager
    {
        #region Private Variables
        /// <summary>
        /// Grid grouping control
        /// </summary>
        private GridGroupingControl _grid;
        #endregion
        #region Public Properties
        public delegate void OnDataSourceLoadHandler(object sender, OnDemandDataSourceLoadEventArgument e);

        /// <summary>
        /// Event handler to retrieve datasource on demand for paging purpose.
        /// </summary>
        public event OnDataSourceLoadHandler DataSourceLoad;

        /// <summary>
        /// Gets/Sets the current index of the page.
        /// </summary>
        internal int CurrentPage
        {
            get
            {
                return _grid.CurrentPage;
            }
            set
            {
                _grid.CurrentPage = value;
            }
        }

        /// <summary>
        /// Gets/Sets the flag to check whether or not the on demand paging is enabled.
        /// </summary>
        public bool EnableOnDemandPaging
        {
            get
            {
                // A key that was never set reads as false.
                object _ret = _grid.GetViewState("OnDemandPaging");
                return (_ret != null && (bool)_ret);
            }
            set
            {
                this._grid.SetViewState("OnDemandPaging", value);
            }
        }

        /// <summary>
        /// Gets/Sets the total count of records in the datasource.
        /// </summary>
        public int TotalRecordsCount
        {
            get
            {
                // In on-demand mode the grid holds only one page, so the total must have been
                // stored through the setter beforehand. Otherwise the total is the record count of
                // the grid's table.
                if (EnableOnDemandPaging)
                {
                    return (int)_grid.GetViewState("TotalRecordsCount");
                }
                else
                {
                    return _grid.Table.Records.Count;
                }
            }
            set
            {
                _grid.SetViewState("TotalRecordsCount", value);
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PagingManager"/> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public PagingManager(GridGroupingControl grid)
        {
            _grid = grid;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Calculates the indices.
        /// </summary>
        /// <returns>PageInfo</returns>
        internal PageInfo CalculateIndices(DisplayElementsInTableCollection DisplayElements)
        {
            // topIndex counts the leading display elements at group level 0 that are not groups.
            // These stay outside paging, and page ranges are offsets from them.
            int topIndex = 0, startIndex = 0, endIndex = 0;
            
            // Get the index of the top element
            foreach (Element e in DisplayElements)
            {
                if (e.GroupLevel > 0 || e.Kind == DisplayElementKind.Group)
                    break;
                topIndex++;
            }

            startIndex = topIndex;
            endIndex = DisplayElements.Count - 1;

            if (_grid.IsPagingOn())
            {
                // With on-demand paging past page 1, the display elements already hold only the
                // current page, so the page starts right after the top elements. Otherwise the
                // start skips whole pages. Example: topIndex 2, PageSize 10 and page 2 give start
                // 12 and end 21.
                if (EnableOnDemandPaging && _grid.CurrentPage > 1)
                {
                    startIndex = topIndex;
                }
                else
                {
                    startIndex = ((_grid.CurrentPage - 1) * _grid.PageSize) + topIndex;
                }

                endIndex = startIndex + _grid.PageSize - 1;
                endIndex = endIndex < DisplayElements.Count - 1 ? endIndex : DisplayElements.Count - 1;
                // A page past the end falls back to page 1. Example: with 30 elements, topIndex 2,
                // PageSize 10 and page 4, start is 32 and end clamps to 29. Since start is greater
                // than end, start becomes 2 and CurrentPage becomes 1, and the next check trims
                // end from 29 to 11.
                if (startIndex > endIndex)
                {
                    startIndex = topIndex;
                    _grid.CurrentPage = 1;
                }
                if(endIndex > startIndex + _grid.PageSize)
                {
                    endIndex = startIndex + _grid.PageSize - 1;
                }
            }
            return new PageInfo(topIndex, startIndex, endIndex);
        }

        /// <summary>
        /// Gets the runtime DataSource from the parent control if event is binded.
        /// </summary>
        /// <returns>Runtime DataSource</returns>
        internal void RaiseDataSourceLoadEvent()
        {
            // The arguments ask for PageSize rows after skipping (CurrentPage - 1) * PageSize
            // rows; page 3 with PageSize 20 skips 40. PagedDataSource starts out as the grid's
            // current DataSource.
            OnDemandDataSourceLoadEventArgument args = new OnDemandDataSourceLoadEventArgument(
                _grid.DataSource,
                (_grid.CurrentPage - 1) * _grid.PageSize,
                _grid.PageSize);

            // The delegate is invoked directly, so a handler must be attached to DataSourceLoad
            // before this runs.
            this.DataSourceLoad(_grid, args);

            // If the handler leaves PagedDataSource untouched, the grid keeps its original data
            // source.
            _grid.DataSource = args.PagedDataSource;
        }
        #endregion
    }

    /// <summary>
    /// PageInfo class holds indices of the records in the current page
    /// </summary>
    internal class PageInfo
    {
        /// <summary>
        /// Index of the top element.
        /// </summary>
        public int topIndex { get; set; }

        /// <summary>
        /// Start index of the current page.
        /// </summary>
        public int startIndex { get; set; }

        /// <summary>
        /// End index of the current page.
        /// </summary>
        public int endIndex { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageInfo"/> class.
        /// </summary>
        /// <param name="topIndex">Index of the top.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="endIndex">End index.</param>
        public PageInfo(int topIndex, int startIndex, int endIndex)
        {
            this.topIndex = topIndex;
            this.startIndex = startIndex;
            this.endIndex = endIndex;
        }
    }

    /// <summary>
    /// OnDemandDataSourceLoadEventArg class holds selected records to retrieve from the data source.
    /// </summary>
    [Serializable]
    public class OnDemandDataSourceLoadEventArgument
    {
        #region Private Variables

        /// <summary>
        /// These two values are fixed at construction; only PagedDataSource can be replaced by the
        /// handler.
        /// </summary>
        private int _pagedRows;
        private int _pageSize;
        #endregion
        /// <summary>
        /// Gets/Sets the paged datasource.
        /// </summary>
        public Object PagedDataSource { get; set; }

        /// <summary>
        /// Gets number of rows to skip in the data source.
        /// </summary>
        public int PagedRows
        {
            get
            {
                return _pagedRows;
            }
        }

        /// <summary>
        /// Gets number of rows to retrieve from the data source starting from the PagedRow index.
        /// </summary>
        public int PageMaxSize
        {
            get
            {
                return _pageSize;
            }
        }
        #region Constructor


        /// <summary>
        /// Initializes a new instance of the <see cref="OnDemandDataSourceLoadEventArgument"/> class.
        /// </summary>
        /// <param name="PagedDataSource">The paged data source.</param>
        /// <param name="PagedRow">The paged row.</param>
        /// <param name="PageSize">Size of the page.</param>
        public OnDemandDataSourceLoadEventArgument(object PagedDataSource, int PagedRow, int PageSize)
        {
            this.PagedDataSource = PagedDataSource;
            this._pagedRows = PagedRow;
            this._pageSize = PageSize;            
        }
        #endregion
    }
}
