/*
 * Builds the ASP.NET control tree for one grid table in Ajax mode. It makes a top-level table, a
 * caption panel, a header block and a content block, each filled from a ChildTable's display
 * elements and a GridTable's cell styles. The header and content tables size their columns through
 * a ColGroup, with 21-pixel columns for indents, so the two tables line up. Data rows come from
 * CreateTableRow, which turns each cell's table cell type into a header, indent, record, summary
 * or caption cell and skips the columns inside a covered range. Content rows are built only when
 * the grid's Ajax action mode is not Json, and each built row raises the grid's RowDataBound
 * event.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;
using Syncfusion.Grouping;
using Table = System.Web.UI.WebControls.Table;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using System.Text.RegularExpressions;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode
{
	internal class TableModel
	{

		/// <summary>
		/// The owning grid; its ID, page, size, options and table descriptor steer every method
		/// here.
		/// </summary>
		private GridGroupingControl grid;

		// constructor
		public TableModel(GridGroupingControl ggc)
		{
			this.grid = ggc;
		}

		public Table CreateTopLevelTable()
		{
			Table tbl = new GridHTMLTable(grid, (grid.ID + "_Table"));
			tbl.CssClass = "Table";

			return tbl;
		}

		public Panel CreateCaptionDiv(GridTable gridTable, ChildTable ChildTable)
		{
			Panel tdiv = new Panel();
			tdiv.CssClass = "CaptionRow";
			Literal ltrl = new Literal();

			// get caption row
			foreach (Element e in ChildTable.DisplayElements)
			{
				if (e.IsCaption())
				{
					//set the text
					ltrl.Text = gridTable.CreateTableCellStyle(e, e.GetRowIndex(), 0).Text;
					break;
				}
			}
			tdiv.Controls.Add(ltrl);
			return tdiv;
		}

		public HtmlGenericControl CreateHeaderDiv(GridTable gridTable, ChildTable ChildTable)
		{
			HtmlGenericControl hdiv = new HtmlGenericControl("div");
			hdiv.Attributes.Add("class", "GridHeader");
			HtmlGenericControl hdInnerDiv = new HtmlGenericControl("div");
			hdiv.Controls.Add(hdInnerDiv);

			GridHTMLTable tbl = new GridHTMLTable(grid, "", true, true);

			hdInnerDiv.Controls.Add(tbl);

			int colCount = (int)gridTable.TableDescriptor.GetColCount();
			// Columns with an index below i are indent columns, which get a fixed 21-pixel width
			// and no header text.
			int i = (int)gridTable.TableDescriptor.GetColumnIndentCount();
			Element columnHeaderRowElement = null;
			TableRow tr = new TableRow();
			tbl.tHead.Rows.Add(tr);

			foreach (Element e in (RuntimeElementsInTableCollection)ChildTable.DisplayElements)
			{
				if (e.IsColumnHeader())
				{
					columnHeaderRowElement = e;
					break;
				}
			}

			// Without a column-header element, the header holds only one empty row and no column
			// widths.
			if (columnHeaderRowElement == null)
			{
				return hdiv;
			}

			int colHeaderRow = (int)columnHeaderRowElement.GetRowIndex();

			// The loop runs one step past the last column, so col == colCount adds a TopRightCell
			// at the right edge; with 4 columns it makes 5 header cells.
			for (int col = 0; col <= colCount; col++)
			{
				TableHeaderCell tHCell = new TableHeaderCell();
				HtmlGenericControl tHCellDiv = new HtmlGenericControl("div");
				if (col != colCount)
				{
					GridTableCellStyleInfo cellStyle = gridTable.GetTableCellStyle(colHeaderRow, col);
					if (cellStyle != null && cellStyle.TableCellIdentity != null)
					{
						switch (cellStyle.TableCellIdentity.TableCellType)
						{
							case GridTableCellType.TopLeftHeaderCell:
								tHCellDiv.Style.Add(HtmlTextWriterStyle.Width, "21px");
								tHCellDiv.InnerHtml = "&nbsp;";
								tHCell.CssClass = tHCell.CssClass + " " + CssClass.TopLeftCell.ToString();
								// Each branch that makes a column also adds one ColGroup width,
								// which keeps the widths in step with the cells.
								tbl.ColGroup.Cols.Add(21);
								break;
							case GridTableCellType.ColumnHeaderCell:
								tHCellDiv.Attributes.Add("class", "HeaderCellDiv");

								if (col >= i)
								{
									tHCellDiv.InnerText = cellStyle.Text;
									tbl.ColGroup.Cols.Add(cellStyle.TableCellIdentity.Column.Width);
								}
								else
								{
									tHCell.Width = 21;
									tbl.ColGroup.Cols.Add(21);
								}
								GridRenderUtils.InitCellFromStyle(tHCell, cellStyle, this.grid.Page);

								tHCell.CssClass = tHCell.CssClass + " " + CssClass.HeaderCell.ToString();
								break;
							default:
								break;
						}
					}
				}
				else
				{
					tHCell.CssClass = "TopRightCell";

					// With an explicit grid height or width and no filter bar, the right-edge
					// column is 17 pixels wide; in every other case it collapses to zero width.
					if (grid.Height.Value != 0 || this.grid.Width.Value != 0)
					{
						if (!grid.TopLevelGroupOptions.ShowFilterBar)
							tbl.ColGroup.Cols.Add(17);
						else
						{
							tbl.ColGroup.Cols.Add(0);
							tHCell.Style.Add(HtmlTextWriterStyle.Width, "0px");
						}
					}
					else
					{
						tbl.ColGroup.Cols.Add(0);
						tHCell.Style.Add(HtmlTextWriterStyle.Width, "0px");
					}

				}
				tHCell.Controls.Add(tHCellDiv);
				tr.Cells.Add(tHCell);
			}

			tr.Attributes.Add("class", "HeaderBar");

			// A second header row is added only when the descriptor allows filtering and the
			// filter bar is shown.
			if (grid.TableDescriptor.AllowFilter && grid.TopLevelGroupOptions.ShowFilterBar)
			{
				tr = new TableRow();
				tbl.tHead.Rows.Add(tr);

				foreach (Element e in (RuntimeElementsInTableCollection)ChildTable.DisplayElements)
				{
					if (e.IsFilterBar())
					{
						columnHeaderRowElement = e;
						break;
					}
				}

				if (columnHeaderRowElement == null)
				{
					return hdiv;
				}

				colHeaderRow = (int)columnHeaderRowElement.GetRowIndex();

				for (int col = 0; col <= colCount; col++)
				{
					TableHeaderCell tHCell = new TableHeaderCell();

					if (col != colCount)
					{
						GridTableCellStyleInfo cellStyle = gridTable.GetTableCellStyle(colHeaderRow, col);
						if (cellStyle == null || cellStyle.TableCellIdentity == null)
						{
							// Cells with no style, and cell types other than the two filter-bar
							// types, are skipped with continue, so this row can have fewer cells
							// than the header row.
							continue;
						}

						switch (cellStyle.TableCellIdentity.TableCellType)
						{
							case GridTableCellType.FilterBarRowHeaderCell:
								// The filter-bar row header cell is left out entirely when the
								// table hides row headers.
								if (!gridTable.TableOptions.ShowRowHeader)
									continue;
								tHCell.CssClass = tHCell.CssClass + " " + CssClass.RowHeader.ToString();
								cellStyle.CssClass = tHCell.CssClass;
								GridRenderUtils.InitCellFromStyle(tHCell, cellStyle, this.grid.Page);
								break;

							case GridTableCellType.FilterBarCell:
								if (col >= i)
								{
									// A text input is placed only in non-indent columns whose
									// column allows filtering; its ID is the column name followed
									// by "_filterBarcell".
									if (cellStyle.TableCellIdentity.Column.AllowFilter)
									{
										HtmlGenericControl input = new HtmlGenericControl("input");
										input.Attributes.Add("ID", cellStyle.TableCellIdentity.Column.Name + "_filterBarcell");
										input.Attributes.Add("type", "text");
										tHCell.Controls.Add(input);
									}
								}
								GridRenderUtils.InitCellFromStyle(tHCell, cellStyle, this.grid.Page);
								tHCell.CssClass = tHCell.CssClass + " " + CssClass.FilterBarCell.ToString();
								break;
							default:
								continue;
						}
					}
					else
					{
						tHCell.CssClass = "TopRightCell";
					}

					// Cells whose CSS class is still empty are left out of the row.
					if (tHCell.CssClass != "")
						tr.Cells.Add(tHCell);

				}
				tr.Attributes.Add("class", "FilterBar");
			}

			// The header table's body gets one row whose single cell spans all colCount + 1
			// columns, hidden with display:none.
			tr = new TableRow();
			TableHeaderCell th = new TableHeaderCell();
			th.ColumnSpan = colCount + 1;
			tr.Cells.Add(th);
			tbl.tBody.Styles.Add(HtmlTextWriterStyle.Display, "none");
			tbl.tBody.Rows.Add(tr);
			return hdiv;
		}

		public HtmlGenericControl CreateContentDiv(GridTable gridTable, ChildTable ChildTable)
		{
			// The outermost div
			HtmlGenericControl div = new HtmlGenericControl("div");
			div.Attributes.Add("class", "GridContent");
			// The content table's ID is the grid's ClientID followed by "_Table".
			GridHTMLTable tbl = new GridHTMLTable(grid, grid.ClientID + "_Table", true, false);
			div.Controls.Add(tbl);
			int indent = (int)gridTable.TableDescriptor.GetColumnIndentCount();

			// In Json action mode no rows are rendered here, and the table carries only its column
			// widths.
			if (grid.AjaxActionMode != ActionMode.Json)
			{
				Element e;
				// The page manager supplies the inclusive range of display element indices for the
				// current page.
				PageInfo pi = grid.PageManager.CalculateIndices(ChildTable.DisplayElements);
				for (int i = pi.startIndex; i <= pi.endIndex; i++)
				{
					e = ChildTable.DisplayElements[i];
					// The display element index i is also used as the grid row index when
					// CreateTableRow looks up covered ranges and cell styles.
					TableRow tr = CreateTableRow(gridTable, e, ref i, 0);
					tr.DataBind();
					// Rows without cells are not added, but RowDataBound still fires for each
					// element in the range.
					if (tr != null && tr.Cells.Count != 0)
						tbl.tBody.Rows.Add(tr);

					RowDataBoundEventArgs egtr = new RowDataBoundEventArgs(tr, e);
					grid.OnRowDataBound(egtr);
				}
			}

			// The ColGroup starts with one 21-pixel column per indent, then adds one width per
			// descriptor column, matching the header table's layout.
			for (int i = 0; i < indent; i++)
			{
				tbl.ColGroup.Cols.Add(21);
			}

			// For each index i, the i-th visible column is looked up by name in Columns and its
			// width is used; indices past the visible count get width 0, so 5 columns with 3
			// visible give 3 widths and then two zeros.
			for (int i = 0; i < this.grid.TableDescriptor.Columns.Count; i++)
			{
				int VisColIndex = -1;
				if (i < this.grid.TableDescriptor.VisibleColumns.Count)
				{
					VisColIndex = grid.TableDescriptor.Columns.IndexOf(grid.TableDescriptor.VisibleColumns[i].Name);
				}

				if (VisColIndex >= 0)
				{
					tbl.ColGroup.Cols.Add(this.grid.TableDescriptor.Columns[VisColIndex].Width);
				}
				else
				{
					tbl.ColGroup.Cols.Add(0);
				}
			}
			return div;
		}

		private GridRow CreateTableRow(GridTable gridTable, Element rowElement, ref int rowIndex, int nestedTableLevel)
		{
			int colCount = (int)gridTable.TableDescriptor.GetColCount();
			int indent = (int)gridTable.TableDescriptor.GetColumnIndentCount();

			GridTableCellStyleInfo gcs = new GridTableCellStyleInfo();
			// Each display element becomes one GridRow, whose cells are built left to right by
			// grid column.
			GridRow tr = new GridRow(rowElement);
			for (int col = 0; col < colCount; col++)
			{
				GridRangeInfo coveredRange = gridTable.GetCoveredRange(rowIndex, col);
				TableCell gridCell = new GridCell(tr, col);
				TableHeaderCell tHCell = new TableHeaderCell();
				HtmlGenericControl tHCellDiv = new HtmlGenericControl("div");
				gcs = gridTable.GetTableCellStyle(rowIndex, col);
				// Only the width of a covered range becomes a ColumnSpan. Its height is ignored,
				// and the covered columns are skipped after this cell.
				if (coveredRange.Width > 1 || coveredRange.Height > 1)
				{
					gridCell.ColumnSpan = coveredRange.Width;
				}
				if (gcs != null && gcs.TableCellIdentity != null)
				{
					switch (gcs.TableCellIdentity.TableCellType)
					{
						case GridTableCellType.TopLeftHeaderCell:
							tHCellDiv.Style.Add(HtmlTextWriterStyle.Width, "20px");
							tHCell.Controls.Add(tHCellDiv);
							tr.Cells.Add(tHCell);
							tHCell.CssClass = tHCell.CssClass + " " + CssClass.TopLeftCell.ToString();
							break;

						case GridTableCellType.GroupCaptionCell:
						case GridTableCellType.AnyHeaderCell:
							gridCell.Text = HttpUtility.HtmlEncode(gcs.Text);
							gridCell.CssClass = gridCell.CssClass + " " + CssClass.GroupCaption.ToString();
							tr.Cells.Add(gridCell);
							// A group caption fills the rest of the row, so setting col to
							// colCount ends the loop after this cell.
							col = colCount;
							break;
						case GridTableCellType.RecordPlusMinusCell:
						case GridTableCellType.GroupCaptionPlusMinusCell:
							// A description of "+" selects the RecordPlusCollapse class; any other
							// value selects RecordPlusExpand.
							if (gcs.Description == "+")
							{
								gridCell.CssClass = gridCell.CssClass + " " + CssClass.RecordPlusCollapse.ToString();
							}
							else
							{
								gridCell.CssClass = gridCell.CssClass + " " + CssClass.RecordPlusExpand.ToString();
							}
							gridCell.Text = "<div>&nbsp;</div>";
							// The row takes its ID from the group path built by
							// CreateGroupCaptionRowID.
							tr.ID = CreateGroupCaptionRowID(gcs.TableCellIdentity);
							tr.Cells.Add(gridCell);
							break;

						case GridTableCellType.ColumnHeaderCell:
							if (col >= indent)
							{
								tHCellDiv.InnerText = gcs.Text;
							}
							else
							{
								tHCell.Width = 21;
							}

							tHCellDiv.Attributes.Add("class", "HeaderCellDiv");
							tHCell.CssClass = tHCell.CssClass + " " + CssClass.HeaderCell.ToString();

							tHCell.Controls.Add(tHCellDiv);
							GridRenderUtils.InitCellFromStyle(tHCell, gcs, this.grid.Page);
							tr.Cells.Add(tHCell);
							break;

						case GridTableCellType.RowHeaderCell:
						case GridTableCellType.RecordRowHeaderCell:
						case GridTableCellType.AlternateRecordRowHeaderCell:
						case GridTableCellType.GroupCaptionRowHeaderCell:
						case GridTableCellType.NestedTableRowHeaderCell:
							gridCell.Width = 20;
							gridCell.Text = "&nbsp;";
							gridCell.CssClass = gridCell.CssClass + " " + CssClass.RowHeader.ToString();
							gcs.CssClass = gridCell.CssClass;
							GridRenderUtils.InitCellFromStyle(gridCell, gcs, this.grid.Page);
							tr.Cells.Add(gridCell);
							break;

						case GridTableCellType.NestedTableIndentCell:
						case GridTableCellType.NestedTableIndentTCell:
						case GridTableCellType.NestedTableIndentLCell:
						case GridTableCellType.NestedTableIndentICell:
						case GridTableCellType.GroupIndentCell:
						case GridTableCellType.GroupIndentICell:
						case GridTableCellType.GroupIndentTCell:
						case GridTableCellType.GroupIndentLCell:
							GridRenderUtils.InitCellFromStyle(gridCell, gcs, this.grid.Page);
							gridCell.Width = 20;
							gridCell.CssClass += " IndentCell";
							tr.Cells.Add(gridCell);
							break;

						case GridTableCellType.RecordFieldCell:
							// Record cells are replaced by a factory-built cell that renders the
							// value by the style's cell type, and the GridCell created above is
							// dropped.
							gridCell = TableCellFactory.GenerateCell(gcs);
							GridRenderUtils.InitCellFromStyle(gridCell, gcs, this.grid.Page);

							gridCell.CssClass = gridCell.CssClass + " " + CssClass.RowCell.ToString();
							tr.Cells.Add(gridCell);
							break;

						case GridTableCellType.AlternateRecordFieldCell:
							gridCell = TableCellFactory.GenerateCell(gcs);
							GridRenderUtils.InitCellFromStyle(gridCell, gcs, this.grid.Page);

							gridCell.CssClass = gridCell.CssClass + " " + CssClass.RowCell.ToString();
							tr.Cells.Add(gridCell);
							// A single alternate-record cell marks the whole row with the
							// alternate-row class.
							tr.CssClass = CssClass.Alt_Row.ToString();
							break;

						case GridTableCellType.SummaryFieldCell:
						case GridTableCellType.SummaryFillRowCell:
                        case GridTableCellType.SummaryTitleCell:
                        case GridTableCellType.SummaryRowHeaderCell:
                        case GridTableCellType.SummaryEmptyCell:
							gridCell = TableCellFactory.GenerateCell(gcs);
                            GridRenderUtils.InitCellFromStyle(gridCell, gcs, this.grid.Page);
							gridCell.CssClass = gridCell.CssClass + " " + CssClass.Summary.ToString();
							tr.Cells.Add(gridCell);
							break;
					}
				}
				if (coveredRange.Width > 1)
				{
					// Jumping col to the range's right column lets the loop step resume just past
					// it, so the range in the example above resumes at column 5.
					col = Math.Max(col, coveredRange.Right);
				}
			}
			return tr;
		}

		internal string CreateGroupCaptionRowID(GridTableCellStyleInfoIdentity identity)
		{
			// The ID walks GroupLevel + 1 groups from the element's parent group upward and
			// records each group's index in its parent's Groups, innermost first and joined by
			// colons. Example: a level-1 group at index 2 whose parent sits at index 0 gives
			// "2:0".
			string gid = "";
			Syncfusion.Grouping.Group g = identity.DisplayElement.ParentGroup;
            for (int i = g.GroupLevel; i > -1; i--)
			{
				gid = gid + g.ParentGroup.Groups.IndexOf(g) + ":";
				g = g.ParentGroup;
			}
			return gid.TrimEnd(':');
		}
	}
}
