/*
 * Renders a numeric grid pager that shows a block of up to ButtonCount page numbers, with Previous
 * and Next links that jump between blocks, and turns a click into a new start row.
 * PopulateGridPagers stores the start row, page size and total row count and then builds the
 * block. HandleEvent later derives the same block from the stored start row and Pager.PageSize.
 * Each page link carries its zero-based page index as its command name, so HandleEvent parses any
 * command other than Prev or Next as a page index. It multiplies that index by the page size
 * before calling Pager.SetPagingParameters and Pager.OnGridPagerItemClick.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Web;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Defines the NumericGridPagerItem class.
    /// </summary>
    public class NumericGridPagerItem : GridPagerItem
    {
        /// <summary>
        /// Start row, page size and total row count saved by PopulateGridPagers; rendering divides
        /// by _maximumRows, while HandleEvent uses Pager.PageSize.
        /// </summary>
        private int _startRowIndex;
        private int _maximumRows;
        private int _totalRowCount;

        /// <summary>
        /// This method used to get ButtonCount.
        /// </summary>
        public int ButtonCount
        {
            get
            {
                object obj = ViewState["ButtonCount"];
                // Shows five page numbers per block unless set; the setter rejects anything below
                // 1, so the block arithmetic never multiplies the page size by zero.
                return (obj != null) ? (int)obj : 5;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value != this.ButtonCount)
                {
                    ViewState["ButtonCount"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get NextPageImageUrl.
        /// </summary>
        public string NextPageImageUrl
        {
            get
            {
                object obj = ViewState["NextPageImageUrl"];
                return (obj != null) ? obj.ToString() : string.Empty;
            }
            set
            {
                if (value != this.NextPageImageUrl)
                {
                    ViewState["NextPageImageUrl"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get NextPageText.
        /// </summary>
        public string NextPageText
        {
            get
            {
                object obj = ViewState["NextPageText"];
                // The block links read as an ellipsis unless text is set; PreviousPageText has the
                // same default.
                return (obj != null) ? obj.ToString() : "...";
            }
            set
            {
                if (value != this.NextPageText)
                {
                    ViewState["NextPageText"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get NextPreviousLinkCssClass.
        /// </summary>
        public string NextPreviousLinkCssClass
        {
            get
            {
                object obj = ViewState["NextPreviousLinkCssClass"];
                return (obj != null) ? obj.ToString() : string.Empty;
            }
            set
            {
                if (value != this.NextPreviousLinkCssClass)
                {
                    ViewState["NextPreviousLinkCssClass"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get PreviousPageImageUrl.
        /// </summary>
        public string PreviousPageImageUrl
        {
            get
            {
                object obj = ViewState["PreviousPageImageUrl"];
                return (obj != null) ? obj.ToString() : string.Empty;
            }
            set
            {
                if (value != this.PreviousPageImageUrl)
                {
                    ViewState["PreviousPageImageUrl"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This method used to get PreviousPageText.
        /// </summary>
        public string PreviousPageText
        {
            get
            {
                object obj = ViewState["PreviousPageText"];
                return (obj != null) ? obj.ToString() : "...";
            }
            set
            {
                if (value != this.PreviousPageText)
                {
                    ViewState["PreviousPageText"] = value;
                    this.OnItemChanged();
                }
            }
        }

        /// <summary>
        /// This event is raised when a GridPagerItem
        /// is clicked.
        /// </summary>
        /// <param name="args">the args.</param>
        public override void HandleEvent(CommandEventArgs args)
        {
            int startRow = -1;
            // blockFirstPage is the first zero-based page of the block that holds the current start, blockLastPage is
            // the block's last page, and blockLastRow is the block's last row. Example: ButtonCount 5,
            // PageSize 10, start 73 gives blockFirstPage 5, blockLastPage 9 and blockLastRow 99.
            int blockFirstPage = (_startRowIndex / (ButtonCount * Pager.PageSize)) * ButtonCount;
            int blockLastPage = ((blockFirstPage + ButtonCount) - 1);
            int blockLastRow = (((blockLastPage + 1) * Pager.PageSize) - 1);
            if (string.Equals(args.CommandName, "Prev"))
            {
                // Prev jumps to the last page of the previous block. Example: blockFirstPage 5,
                // page size 10 gives row 40; from the first block the result is negative and
                // clamps to 0.
                startRow = ((blockFirstPage - 1) * Pager.PageSize);
                if (startRow < 0)
                {
                    startRow = 0;
                }
            }
            else if (string.Equals(args.CommandName, "Next"))
            {
                // Next jumps to the first row of the following block, row 100 in the example
                // above; if that passes the total, it falls back one page size from the end.
                startRow = (blockLastRow + 1);
                if (startRow > _totalRowCount)
                {
                    startRow = (_totalRowCount - Pager.PageSize);
                }
            }
            else
            {
                // Any other command is the zero-based page index set by CreateNumericLink.
                // Example: command 7, page size 10 gives start row 70. A non-numeric name throws
                // FormatException, and a null name converts to 0, the first page.
                startRow = (Convert.ToInt32(args.CommandName, CultureInfo.InvariantCulture) * Pager.PageSize);
            }
            if (startRow != -1)
            {
                Pager.SetPagingParameters(startRow, Pager.PageSize, true);
                GridPagerClickEventArgs newArgs = new GridPagerClickEventArgs(startRow, Pager.MaximumRows, Pager.TotalRowCount, args.CommandName);
                Pager.OnGridPagerItemClick(newArgs);
            }
        }

        /// <summary>
        /// This method used to populate pager.
        /// </summary>
        /// <param name="container">the container</param>
        /// <param name="startRowIndex">start row index.</param>
        /// <param name="maximumRows">maximum rows.</param>
        /// <param name="totalRowCount">totalRowCount.</param>
        /// <param name="fieldIndex">fieldIndex.</param>
        public override void PopulateGridPagers(GridPagerItemContainer container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex)
        {
            _startRowIndex = startRowIndex;
            _maximumRows = maximumRows;
            _totalRowCount = totalRowCount;
            CreateGridPagers(container, fieldIndex);
        }

        /// <summary>
        /// This method used to create method item.
        /// </summary>
        /// <returns>GridPagerItem object.</returns>
        protected override GridPagerItem CreatePagerItem()
        {
            return new NumericGridPagerItem();
        }

        /// <summary>
        /// Instance for numeric grid pager item.
        /// </summary>
        public NumericGridPagerItem()
        {
        }

        private void CreateGridPagers(GridPagerItemContainer container, int fieldIndex)
        {
            // A page size of 0 leaves the container empty instead of dividing by zero below.
            if (_maximumRows != 0)
            {
                int currentPage = _startRowIndex / _maximumRows;
                // Same block arithmetic as HandleEvent, but using _maximumRows. Example: start 73,
                // page size 10, ButtonCount 5 gives current page 7, block pages 5 to 9 and last
                // row 99.
                int blockFirstPage = (_startRowIndex / (ButtonCount * _maximumRows)) * ButtonCount;
                int blockLastPage = ((blockFirstPage + ButtonCount) - 1);
                int blockLastRow = (((blockLastPage + 1) * _maximumRows) - 1);
                // The Prev link appears only when the block does not start at page 0.
                if (blockFirstPage != 0)
                {
                    container.Controls.Add(CreateNextPrevLink(PreviousPageText, "Prev", fieldIndex.ToString(CultureInfo.InvariantCulture), PreviousPageImageUrl));
                    container.Controls.Add(new LiteralControl("&nbsp;"));
                }
                // Stops after ButtonCount pages or at the first page that would start past the
                // last row. Example: a total of 83 with the block above shows pages 5 to 8,
                // because page 9 would start at row 90.
                for (int k = 0; k < ButtonCount && _totalRowCount > (k + blockFirstPage) * _maximumRows; k++)
                {
                    // The current page is a label rather than a link, so it cannot be clicked; a
                    // disabled pager appends Disabled to its class.
                    if ((k + blockFirstPage) == currentPage)
                    {
                        Label label = new Label();
                        label.Text = ((k + blockFirstPage) + 1).ToString(CultureInfo.InvariantCulture);
                        label.CssClass = PagerConstants.CurrentItemSkin;
                        if (!Pager.Enabled)
                        {
                            label.CssClass += "Disabled";
                        }
                        container.Controls.Add(label);
                    }
                    else
                    {
                        // pageNumber is the number shown to the user, counted from 1. pageIndex is the
                        // zero-based page index that HandleEvent multiplies by the page size.
                        int pageNumber = (((k + blockFirstPage) + 1));
                        int pageIndex = ((k + blockFirstPage));
                        container.Controls.Add(CreateNumericLink(pageNumber.ToString(CultureInfo.InvariantCulture), fieldIndex.ToString(CultureInfo.InvariantCulture), pageIndex.ToString(CultureInfo.InvariantCulture)));
                    }
                    container.Controls.Add(new LiteralControl("&nbsp;"));
                }
                // Next appears only when rows lie after the block's last row: with last row 99, a
                // total of 150 shows it and a total of 83 does not.
                if (blockLastRow < (_totalRowCount - 1))
                {
                    container.Controls.Add(new LiteralControl("&nbsp;"));
                    container.Controls.Add(CreateNextPrevLink(NextPageText, "Next", fieldIndex.ToString(CultureInfo.InvariantCulture), NextPageImageUrl));
                    container.Controls.Add(new LiteralControl("&nbsp;"));
                }
            }
        }

        private Control CreateNextPrevLink(string buttonText, string commandName, string commandArgument, string imageUrl)
        {
            // Block links carry Prev or Next as their command name and the field index as their
            // argument. A disabled pager adds the Disabled class suffix and a client click that
            // returns false, which stops the postback.
            LinkButton button = new LinkButton();
            button.Text = buttonText;
            button.CommandName = commandName;
            button.CommandArgument = commandArgument;
            button.CssClass = PagerConstants.NumericItemSkin;
            if (!Pager.Enabled)
            {
                button.CssClass += "Disabled";
                button.OnClientClick = "return false";
            }
            return button;
        }

        /// <summary>
        /// The parameter order differs from CreateNextPrevLink: the third argument becomes the
        /// command name, and the caller passes the zero-based page index there for HandleEvent to
        /// parse.
        /// </summary>
        private Control CreateNumericLink(string buttonText, string commandArgument, string commandName)
        {
            LinkButton button = new LinkButton();
            button.Text = buttonText;
            button.CommandName = commandName;
            button.CommandArgument = commandArgument;
            button.CssClass = PagerConstants.NumericItemSkin;
            if (!Pager.Enabled)
            {
                button.CssClass += "Disabled";
                button.OnClientClick = "return false";
            }
            return button;
        }
    }
}
