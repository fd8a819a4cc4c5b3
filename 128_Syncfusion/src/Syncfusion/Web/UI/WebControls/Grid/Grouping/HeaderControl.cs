/*
 * Renders a grid column header as a div that wraps a one-row table. The row holds a header cell
 * with a label showing Text, then an optional grouping image cell with an ID and onclick script,
 * then an optional sorting image cell. Callers set the text, image sources, button settings and
 * alignment first, because CreateChildControls reads them only once and later changes do not
 * rebuild the table. Setting GroupingImgSrc, calling EnsureControls, or reading InnerLabel,
 * InnerCell or InnerTable triggers that build, so these must come after the other settings.
 */
using System.Web.UI;
using System.Web.UI.WebControls;



namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{

    [System.ComponentModel.ToolboxItem( false )]
	class HeaderControl : WebControl
	{

		#region Private members

        private string _key;
    	private GridGroupingControl _ggc;
        private string text;
        private string groupingBtnId;
        private string groupingBtnClass;
        private string groupingBtnOnClick;
        private HorizontalAlign horizontalAlign;
        private VerticalAlign verticalAlign;

        int m_nColumnWidth;
        
        /// <summary>
        /// Both image sources start as string.Empty, which means no image cell; NeedInnerTable
        /// compares against that value.
        /// </summary>
        string sortingImgSrc = string.Empty;
        string groupingImgSrc = string.Empty;

        string headerTextCssClass = string.Empty;

		#endregion

		public HeaderControl( GridGroupingControl ggc, string key )
		{
            _ggc = ggc;
            _key = key;
		}

        internal int ColumnWidth
        {
            get
            {
                return m_nColumnWidth;

            }
            set
            {
                m_nColumnWidth = value;
            }
        }

        internal string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }
        internal string SortingImgSrc
        {
            get
            {
                return sortingImgSrc;
            }
            set
            {
                sortingImgSrc = value;
            }
        }
        internal string GroupingImgSrc
        {
            get
            {
                return groupingImgSrc;
            }
            set
            {
                groupingImgSrc = value;
                // This builds the child table at once, so Text, SortingImgSrc, VerticalAlign,
                // GroupingBtnId and GroupingBtnOnClick must be set before this setter; values
                // assigned afterwards are not shown.
                this.EnsureChildControls();
            }
        }
        /// <summary>
        /// Forces the child table to be built from the current property values; EnsureChildControls
        /// does nothing once the children exist.
        /// </summary>
        internal void EnsureControls()
        {
            this.EnsureChildControls();
        }
        internal string GroupingBtnId
        {
            get
            {
                return groupingBtnId;
            }
            set
            {
                groupingBtnId = value;
            }
        }
        internal string GroupingBtnClass
        {
            get
            {
                return groupingBtnClass;
            }
            set
            {
                groupingBtnClass = value;
            }
        }
        internal string GroupingBtnOnClick
        {
            get
            {
                return groupingBtnOnClick;
            }
            set
            {
                groupingBtnOnClick = value;
            }
        }
        internal HorizontalAlign HorizontalAlign
        {
            get
            {
                return horizontalAlign;
            }
            set
            {
                horizontalAlign = value;
            }
        }
        internal VerticalAlign VerticalAlign
        {
            get
            {
                return verticalAlign;
            }
            set
            {
                verticalAlign = value;
            }
        }

        /// <summary>
        /// Builds the children if needed through InnerLabel, and does nothing when the first child
        /// control is not a Table.
        /// </summary>
        internal void SetCssToInnerLabel(string cssClass)
        {
            if( InnerLabel != null )
            {
                InnerLabel.CssClass = cssClass;
            }
        }
        internal void SetCssToInnerTable(string cssClass)
        {
            if( InnerTable != null )
            {
                InnerTable.CssClass = cssClass;
            }
        }

        /// <summary>
        /// Makes ControlStyle a TableItemStyle, which adds table-cell settings such as wrapping and
        /// alignment to the base style.
        /// </summary>
        protected override System.Web.UI.WebControls.Style CreateControlStyle()
        {
            return new TableItemStyle();
        }
       
        /// <summary>
        /// Returns true when either image source differs from string.Empty. A null source also
        /// counts, but the IsNullOrEmpty checks in CreateChildControls then add no cell for it.
        /// </summary>
        bool NeedInnerTable()
        {
            if (sortingImgSrc != string.Empty || groupingImgSrc != string.Empty)
                return true;
            return false;
        }

        /// <summary>
        /// Reaches the label through the fixed layout that CreateChildControls builds: the first
        /// control is the table, and the first cell of its first row holds the label as its only
        /// control. Returns null if the first control is not a Table.
        /// </summary>
        internal Label InnerLabel
        {
            get
            {
                EnsureChildControls();
                Table t = Controls[0] as Table;
                if (t != null)
                {
                    return t.Rows[0].Cells[0].Controls[0] as Label;
                }
                return null;
            }
        }
        internal TableCell InnerCell
        {
            get
            {
                EnsureChildControls();
                Table t = Controls[0] as Table;
                if (t != null)
                {
                    return t.Rows[0].Cells[0];
                }
                return null;
            }
        }
        internal Table InnerTable
        {
            get
            {
                EnsureChildControls();
                return Controls[0] as Table;
            }
        }
        protected override void CreateChildControls()
        {
            // The table is added right after the base call so that it sits at Controls[0], the
            // index that InnerLabel, InnerCell and InnerTable read.
            base.CreateChildControls();
            // Create a new table with one row/cell.
            Table tableLayout = new Table();
            Controls.Add(tableLayout);

            // Create the Row that will hold
            // the Text and Image
            TableRow row = new TableRow();
            tableLayout.Rows.Add(row);

            // Only the numeric part of Height is written; for example, a height of 25px gives the
            // style value 25.
            if (Height != Unit.Empty)
            {
               tableLayout.Style.Add( HtmlTextWriterStyle.Height, Height.Value.ToString() );
            }

            // Create TableHeaderCell that will hold the text.
            TableHeaderCell textCell = new TableHeaderCell();
            row.Cells.Add(textCell);


            // Adds a Valign attribute holding the enum name, such as Middle, only when an
            // alignment has been set.
            if (VerticalAlign != VerticalAlign.NotSet)
            {
                textCell.Attributes.Add(HtmlTextWriterAttribute.Valign.ToString(), verticalAlign.ToString() );
            }

            // Create the Label that will hold the text.
            Label col = new Label();
            // Text is copied into the label once here, so changing Text after the build does not
            // update the label.
            col.Text = Text;
            textCell.Controls.Add(col);

       
            if (NeedInnerTable()) 
            {
                

                // The grouping cell comes before the sorting cell; its ID and onclick come from
                // GroupingBtnId and GroupingBtnOnClick as they stand at build time.
                if (!string.IsNullOrEmpty(groupingImgSrc))
                {
                    // Create the cell that will hold the image
                    // used for the Button control.
                    TableHeaderCell imageCellGrp = new TableHeaderCell();
                    row.Cells.Add(imageCellGrp);
                    imageCellGrp.ID = groupingBtnId;
                    imageCellGrp.Attributes.Add("onclick", groupingBtnOnClick);

                    Image headerImageGrp = new Image();
                    headerImageGrp.AlternateText = string.Empty;
                    headerImageGrp.ImageAlign = ImageAlign.Middle;
                    headerImageGrp.ImageUrl = groupingImgSrc;
                    imageCellGrp.Controls.Add(headerImageGrp);
                }


                // The sorting image cell is the last cell in the row, and an inline style centres
                // its contents vertically.
                if (!string.IsNullOrEmpty(sortingImgSrc))
                {
                    // Create the Image that will be frontd
                    // after the text.
                    TableHeaderCell imageCellSort = new TableHeaderCell();
                    row.Controls.Add(imageCellSort);
                    imageCellSort.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");

                    Image sortImage = new Image();
                    sortImage.AlternateText = string.Empty;
                    sortImage.ImageUrl = sortingImgSrc;
                    imageCellSort.Controls.Add(sortImage);
                }
            }
		}
	}
}
