/*
 * Builds the server-side HTML rows of a grouping grid: the group drop area header rows, data rows
 * filled column by column from display elements, summary rows, and a row for empty records.
 * FillTableRowFromRowElement walks every column of a display element and asks CreateCell for a
 * cell control. The choice depends on cell type, template and edit state. It then applies covered
 * ranges as column and row spans, and can embed a search box in a group caption. Nested child
 * tables are rendered recursively through CreateWebTable and RenderAll. Client element IDs,
 * attributes and events are registered with Scripter while the rows are built. In Excel edit mode,
 * per-cell type data is recorded through the shared cellindex field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syncfusion.Grouping;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using Syncfusion.Collections;
using System.Security.Permissions;
using System.ComponentModel.Design;
using Table = System.Web.UI.WebControls.Table;
using GridRangeInfo = Syncfusion.Windows.Forms.Grid.GridRangeInfo;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridGroupingControl
    {
        #region Table Methods

        /// <summary>
        /// Appends one drop-area row for this table and then recurses into each related
        /// master-details table, so a hierarchy yields one row per level, all in the same HTML
        /// table and in depth-first order. Each row holds a name cell, then either a prompt div (no
        /// grouped columns) or a nested table with one header cell per grouped column, and then an
        /// empty trailing cell.
        /// </summary>
        private void AddGroupHeaderRows(Table table, GridTable gtable, string GroupDropAreaText)
        {

            TableRow row = new TableRow();
            row.EnableViewState = false;

            table.Rows.Add(row);
            // The server ID and the client id use the same suffix but different prefixes (ID
            // versus ClientID); Scripter needs the client form to address the element in script.
            row.ID = this.ID + Utils.GetTableKey(gtable) + "groupdroparea";
            string dropAreaClientId = this.ClientID + Utils.GetTableKey(gtable) + "groupdroparea";
            Scripter.AddElementID(dropAreaClientId);

            row.Height = gtable.DefaultColumnHeaderRowHeight;

            TableCell cell = new TableCell();
            cell.Text = ((SourceListDescriptor)(gtable.TableDescriptor)).Name;

            // Handlers run after the row is in the table and has its ID, but before any cell has
            // been added to it.
            GroupDropAreaHandlerArgs groupDropArea = new GroupDropAreaHandlerArgs(gtable, GroupDropAreaText, row);
            OnRenderGroupArea(groupDropArea);

            if (this.UseAutoFormat)
            {
                // With auto format on, the class is the format's drop area class with "Text"
                // appended; otherwise the descriptor's own class is used unchanged.
                cell.CssClass = this.OwnAutoFormatImpl.GetCurrentAutoFormat().GroupDropAreaCssClass + "Text";
            }
            else
            {
                cell.CssClass = gtable.TableDescriptor.GroupDropAreaCssClass;
            }
            cell.BorderWidth = 0;
            row.Cells.AddAt(0, cell);

            if (gtable.TableDescriptor.GroupedColumns.Count == 0)
            {
                TableCell tableCell = new TableCell();
                tableCell.Style.Add("cursor", "default");


                WebControl control = new WebControl(HtmlTextWriterTag.Div);
                control.ID = row.ID + "_div";
                string dropAreaDivClientId = dropAreaClientId + "_div";
                this.Scripter.AddElementID(dropAreaDivClientId);
                this.Scripter.AddElementAttribute(dropAreaDivClientId, "nowrap", "nowrap");
                control.Style.Add("overflow", "hidden");
                // The caller's GroupDropAreaText is shown only when ViewState holds a
                // "GroupDropArea" entry; otherwise the localized DragColumns prompt is shown.
                LiteralControl literalControl = new LiteralControl(this.ViewState["GroupDropArea"] != null ? GroupDropAreaText : gtable.TableDescriptor.Localization.DragColumns);
                control.ToolTip = gtable.TableDescriptor.Localization.GroupDropAreaTextTooltip;
                if (UseAutoFormat)
                {
                    control.CssClass = this.OwnAutoFormatImpl.GetCurrentAutoFormat().GroupDropAreaCssClass + "Text";
                }
                else
                {
                    control.CssClass = gtable.TableDescriptor.GroupDropAreaCssClass;
                }
                control.Controls.Add(literalControl);

                tableCell.Controls.Add(control);
                row.Controls.Add(tableCell);
            }
            else
            {
                TableCell groupedColumnsCell = new TableCell();
                row.Cells.Add(groupedColumnsCell);
                groupedColumnsCell.BorderWidth = 0;
                Table groupedColumnsTable = RenderUtils.CreateTable();
                groupedColumnsTable.ForeColor = Appearance.ColumnHeaderCell.TextColor;

                groupedColumnsCell.Controls.Add(groupedColumnsTable);

                TableRow groupedColumnsRow = new TableRow();
                // Random().Next(100) yields a value from 0 to 99, which is appended to the
                // drop-area row ID to form this inner row's ID.
                groupedColumnsRow.ID = row.ID + "_" + new System.Random().Next(100).ToString();
                Scripter.AddElementID(groupedColumnsRow.ClientID);
                Scripter.AddElementAttribute(groupedColumnsRow.ClientID, "height", gtable.DefaultColumnHeaderRowHeight.ToString() + "px");
                groupedColumnsTable.Rows.Add(groupedColumnsRow);
                groupedColumnsRow.BackColor = System.Drawing.SystemColors.Control;

                // Grouped columns are listed in grouping order, and each becomes one header cell
                // filled by InitGroupHeader using the column found by mapping name.
                SortColumnDescriptorCollection sorts = gtable.TableDescriptor.GroupedColumns;
                for (int i = 0; i < sorts.Count; i++)
                {
                    SortColumnDescriptor sd = sorts[i];

                    TableCell groupCell = new TableCell();
                    InitGroupHeader(groupCell, gtable.TableDescriptor.Columns.FindByMappingName(sd.Name), gtable);
                    groupedColumnsRow.Cells.Add(groupCell);
                }
            }

            TableCell lastCell = new TableCell();
            row.Cells.Add(lastCell);

            // Only RelatedMasterDetails relations recurse; the related table is looked up by
            // relation name and cast with as, so a non-GridTable entry arrives as null.
            foreach (RelationDescriptor relDesc in gtable.TableDescriptor.Relations)
            {
                if (relDesc.RelationKind == RelationKind.RelatedMasterDetails)
                {
                    AddGroupHeaderRows(table, (gtable.RelatedTables[relDesc.Name] as GridTable), GroupDropAreaText);
                }
            }
        }

        /// <summary>
        /// Emits one TableCell per visible column of the display element at rowIndex, skipping
        /// hidden row headers and columns covered by a span, and adds nested tables and the search
        /// box where the cell type calls for them.
        /// </summary>
        private void FillTableRowFromRowElement(GridRow row, Element rowElem, GridTable table, int rowIndex)
        {
            GridTableDescriptor td = table.TableDescriptor;
            int colCount = td.GetColCount();
            // The row's CSS class comes from the style identity of the last column, colCount - 1.
            row.CssClass = new GridTableCellStyleInfo(table.CreateTableCellIdentity(rowElem, rowIndex, colCount - 1)).CssClass;
            string cellType;
            for (int colindex = 0; colindex < colCount; colindex++)
            {

                GridTableCellStyleInfo cellStyle = table.GetTableCellStyle(rowIndex, colindex);
                cellType = cellStyle.CellType;
                // Row header cells are skipped with no cell created when row headers are hidden or
                // their width is zero or less; the group caption span is reduced below to match.
                if (cellType == "RowHeaderCell")
                {
                    if (!table.TableOptions.ShowRowHeader || table.DefaultRowHeaderWidth <= 0)
                    {
                        continue;
                    }
                }

                GridRangeInfo cellInfo = GridRangeInfo.FromTlhw(rowIndex, colindex, 1, 1);
                GridRangeInfo coveredRange = table.GetCoveredRange(rowIndex, colindex);

                GridColumnDescriptor cd = table.GetColumnDescriptorAt(rowElem, colindex);
                TableCell cell = CreateCell(cellStyle, rowElem, cd, coveredRange, row, table);

                // hidefooterrow is true only for rows inside a child table that has no records.
                bool hidefooterrow = false;
                GridChildTable childtable = rowElem.ParentChildTable as GridChildTable;
                if (childtable != null)
                {
                    //Hide footer checkbox - child table is empty
                    if (childtable.IsEmpty)
                        hidefooterrow = true;
                }

                // A cell is dropped only when all three hold: the parent table disallows new rows,
                // the cell is a PushButton, and the child table is empty. EmptyCell cells are
                // never added, even when they pass this test.
                if (table.ParentTableDescriptor.AllowNew || cellType != "PushButton" || !hidefooterrow)
                {
                    if (((GridTableCellStyleInfoIdentity)cellStyle.Identity).TableCellType != GridTableCellType.EmptyCell)
                        row.Cells.Add(cell);
                }

                if (cd != null && HeaderExcelEdit)
                {
                    // Records, keyed by the column index as a string, whether the column is
                    // read-only.
                    this.ResolveHeaderTypeList(colindex.ToString(), cd.ReadOnly);
                }

                if (ExcelEditMode)
                {

                    // cellindex is a field reset for each column; the header-edit block below
                    // reads whatever value this column leaves in it.
                    cellindex = null;
                    ITemplate template = cell is GridCell ? (cell as GridCell).Template : null;
                    if (template == null && row.ClientID != null)
                    {

                        // The key comes from the row's ClientID. The last '^' segment is split on
                        // '*', and the column number is reduced by the count of '^' separators.
                        // For "a^b^5" at colindex 4 the key is "R5:C2". For "a^7*x" at colindex 3,
                        // the second-to-last '*' piece gives "R7:C2".
                        string[] rowclientid = row.ClientID.Split('^');
                        if (rowclientid.Length > 1)
                        {
                            string[] value1 = rowclientid[rowclientid.Length - 1].Split('*');
                            if (value1.Length > 1)
                            {
                                cellindex = "R" + value1[value1.Length - 2] + ":C" + (colindex - (rowclientid.Length - 1)).ToString();
                            }
                            else
                            {
                                cellindex = "R" + value1[0] + ":C" + (colindex - (rowclientid.Length - 1)).ToString();
                            }
                        }

                        if (cellindex != null)
                        {
                            // Boolean values are registered as CheckBox whatever their declared
                            // cell type, matching the rule CreateCell applies to the style.
                            if (cellStyle.CellValueType == typeof(bool))
                                cellType = "CheckBox";

                            // Header, indent, row header and filter bar cells register no type;
                            // every other type is recorded against the computed key.
                            switch (cellType)
                            {
                                case "Header":
                                case "IndentCell":
                                case "RowHeaderCell":
                                case "FilterBarCell":
                                    break;

                                default:
                                    this.ResolveCellTypeList(cellType, cellindex);
                                    break;
                            }


                        }
                    }
                    ////Header edit.
                    if (colindex == colCount - 1 && cellindex == null)
                    {

                        // On the last column, when no key was computed above (for example for a
                        // templated cell), the key is derived the same way but only stored in the
                        // field, not registered.
                        string[] rowclientid = row.ClientID.Split('^');
                        if (rowclientid.Length > 1)
                        {
                            string[] value1 = rowclientid[rowclientid.Length - 1].Split('*');
                            if (value1.Length > 1)
                            {
                                cellindex = "R" + value1[value1.Length - 2] + ":C" + (colindex - (rowclientid.Length - 1)).ToString();
                            }
                            else
                            {
                                cellindex = "R" + value1[0] + ":C" + (colindex - (rowclientid.Length - 1)).ToString();
                            }
                        }
                    }
                }



                // fill stays true unless this cell lies under a span that starts on an earlier
                // row; such cells are removed from the row at the end.
                bool fill = true;

                if (coveredRange != null)
                {
                    // Spans apply when the covered range is larger than this single cell, or
                    // always for template host rows.
                    if (coveredRange != cellInfo || rowElem.Kind == DisplayElementKind.TemplateHost)
                    {
                        // If the span starts above this row, the cell was already emitted with a
                        // RowSpan by that earlier row, so nothing is rendered here.
                        if (coveredRange.Top < cellInfo.Top)
                            fill = false;

                        if (fill)
                        {
                            cell.ColumnSpan = coveredRange.Width;
                            cell.RowSpan = coveredRange.Height;

                            if (((GridTableCellStyleInfoIdentity)cellStyle.Identity).TableCellType == GridTableCellType.GroupCaptionCell && coveredRange.Left == 0)
                            {

                                // The caption span counts the row header column. When row headers
                                // are hidden that cell was skipped above, so the span drops by one
                                // to keep the row width.
                                if (!table.TableOptions.ShowRowHeader || table.DefaultRowHeaderWidth <= 0)
                                {
                                    cell.ColumnSpan -= 1;
                                }
                                // With the search box on, the caption text moves into an inner
                                // table. A second inner cell then gets a table holding the search
                                // text input and the search button.
                                if (ShowSearchBox)
                                {
                                    cell.Style.Add("padding", "1px");

                                    Table innerTable = RenderUtils.CreateTable();
                                    innerTable.Attributes.Add("width", "100%");

                                    TableRow innerRow = new TableRow();
                                    TableCell innerCell = new TableCell();
                                    innerCell.Style.Add("-moz-user-select", "none");
                                    innerCell.Attributes.Add("unselectable", "on");
                                    innerCell.Style.Add(HtmlTextWriterStyle.Padding, "0px");
                                    innerCell.Text = cellStyle.Text;
                                    innerRow.Controls.Add(innerCell);
                                    innerTable.Controls.Add(innerRow);

                                    cell.Controls.Add(innerTable);
                                    Table searchtable = RenderUtils.CreateTable();
                                    innerCell = new TableCell();
                                    innerCell.Style.Add(HtmlTextWriterStyle.Padding, "0px");
                                    searchtable.Style.Add(HtmlTextWriterStyle.Padding, "0px");
                                    searchtable.Attributes.Add("cellspacing", "0px");
                                    // Without a drop area class, the search table uses the system
                                    // highlight text color.
                                    if (this.GroupDropAreaCssClass == string.Empty)
                                        searchtable.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.HighlightText);


                                    TableRow searchtablerow = new TableRow();
                                    TableCell searchtablecell = new TableCell();
                                    searchtablecell.Style.Add(HtmlTextWriterStyle.Padding, "0px");
                                    HtmlInputText SearchText = new HtmlInputText();
                                    SearchText.Attributes.Add("id", this.ID + "~SearchBox");
                                    SearchText.Attributes.Add("onselectstart", "return true");
                                    SearchText.Value = this.SearchTextBoxValue;
                                    GridAutoFormatSettingBase currentFormat = null;
                                    if (UseAutoFormat)
                                    {
                                        currentFormat = OwnAutoFormatImpl.GetCurrentAutoFormat();
                                        SearchText.Attributes.Add("class", currentFormat.ButtonBarEditCssClass);
                                        SearchText.Style.Add(HtmlTextWriterStyle.Height, "18px");
                                    }
                                    searchtablecell.Controls.Add(SearchText);
                                    searchtablerow.Cells.Add(searchtablecell);

                                    searchtablecell = new TableCell();
                                    searchtablecell.Attributes.Add("id", this.ID + "~SearchButton");
                                    HtmlInputButton btnSearch = new HtmlInputButton();
                                    btnSearch.Value = TableDescriptor.Localization.SearchButtonText;
                                    btnSearch.Attributes.Add("id", this.ID + "_SearchBtn");
                                    Scripter.AddElementID(searchtablecell.Attributes["ID"]);
                                    Scripter.AddElementID(btnSearch.Attributes["ID"]);

                                    // Client events are wired only outside design time. Clicking
                                    // the button's cell calls EG_OnSearchStart with this control's
                                    // ID, and the button's own click returns false.
                                    if (!this.DesignTime)
                                    {
                                        Scripter.AddElementEvent(searchtablecell.Attributes["ID"], "onclick", String.Format("EG_OnSearchStart( this,'{0}' )", this.ID.ToString()), false);
                                        Scripter.AddElementEvent(btnSearch.Attributes["ID"], "onclick", "return false;", true);
                                        Scripter.AddElementAttribute(btnSearch.Attributes["ID"], "title", this.TableDescriptor.Localization.SearchButtonToolTip);
                                    }
                                    if (UseAutoFormat)
                                    {

                                        btnSearch.Attributes.Add("class", currentFormat.ButtonBarCssClass);
                                        btnSearch.Style.Add(HtmlTextWriterStyle.Height, "22px");
                                    }

                                    searchtablecell.Controls.Add(btnSearch);
                                    searchtablerow.Cells.Add(searchtablecell);
                                    searchtable.Rows.Add(searchtablerow);

                                    innerCell.Attributes.Add("width", "196px");
                                    // In right-to-left layout the search box aligns left;
                                    // otherwise it aligns right.
                                    innerCell.Attributes.Add("align", this.EnableRTL ? "left" : "right");
                                    innerCell.Controls.Add(searchtable);
                                    innerRow.Controls.Add(innerCell);
                                }
                            }

                            // Skips the columns the span covers, counting the loop's own
                            // increment. A cell at column 2 with width 3 sets colindex to 4, and
                            // the loop moves on to 5, so columns 3 and 4 get no cells.
                            colindex += coveredRange.Width;
                            colindex--;

                            if (cellStyle.TableCellIdentity.TableCellType == GridTableCellType.NestedTableCell)
                            {
                                this.nestedTableRendered = true;
                                if (this.TableLayoutMode == TableLayoutMode.Fixed)
                                    cell.ColumnSpan = this.Table.TableDescriptor.VisibleColumns.Count;
                                cell.Style.Add("padding-top", "5px");
                                cell.Style.Add("padding-bottom", "5px");
                                cell.Style.Add("padding-right", "2px");
                                cell.Style.Add("padding-left", "2px");
                                cell.Style.Add("border", "none");
                                GridNestedTable nt = (GridNestedTable)rowElem;
                                bool tableRendered = true;
                                // The key joins the top-level table's client ID with the child
                                // table's name and Id, so each nested table gets its own ID.
                                string tableKey = topLevelTable.ClientID + string.Format("_Table{0}{1}", nt.ChildTable.Name, nt.ChildTable.Id);
                                Table childWidget = CreateWebTable(nt.ChildTable, true, out tableRendered, tableKey);
                                childWidget.ID = topLevelTable.ID + string.Format("_Table{0}{1}", nt.ChildTable.Name, nt.ChildTable.Id);
                                // FilteredChildTable points at this child only while RenderAll
                                // runs and is restored afterwards. CorrectParentRecord is set only
                                // when the nested row's parent record differs from the child
                                // display element's, and is cleared after rendering.
                                ChildTable oldChildTable = nt.ChildTable.ParentTable.FilteredChildTable;
                                nt.ChildTable.ParentTable.FilteredChildTable = (ChildTable)nt.ChildTable;

                                if (nt.ParentRecord != nt.ChildTable.ParentDisplayElement.ParentRecord)
                                {
                                    CorrectParentRecord = nt.ParentRecord;
                                }

                                RenderAll(childWidget, nt.ChildTable.ParentTable, nt.ChildTable);

                                CorrectParentRecord = null;
                                nt.ChildTable.ParentTable.FilteredChildTable = oldChildTable;
                                cell.Controls.Add(childWidget);
                            }
                            else
                            {
                                if (rowElem.Kind == DisplayElementKind.GroupBySummaryCaption ||
                                    rowElem.Kind == DisplayElementKind.GroupByCaption)
                                {
                                    // Group caption rows with empty text get a fixed height of 10
                                    // so they still show.
                                    if (cellStyle.Text == String.Empty)
                                    {
                                        cell.Height = 10;
                                    }
                                }
                            }
                            if (rowElem.Kind == DisplayElementKind.TemplateHost)
                            {
                                cell.Style.Add("border", "none");
                            }
                        }
                    }
                }


                // Rendered cells fill the row's height by percentage unless the row has an
                // explicit height or is a footer; InitCell then completes the cell.
                if (fill)
                {
                    if (row.Height.IsEmpty && rowElem.Kind != DisplayElementKind.Footer)
                        cell.Height = new Unit(100, UnitType.Percentage);

                    InitCell(cell, cellStyle, rowElem, cd, coveredRange, row, table);
                }
                else
                    row.Cells.Remove(cell);

            }


        }

        /// <summary>
        /// Builds a summary row cell by cell. A title cell occupies its own full-width row, and the
        /// cells after it move to a fresh row.
        /// </summary>
        private void FillSummaryRowDisplay(Table htmlTable, Element rowElement, GridTable table, int rowIndex)
        {
            GridRow row = new GridRow(rowElement, table, this, rowIndex);
            row.ID = string.Empty;
            htmlTable.Rows.Add(row);
            int colCount = table.TableDescriptor.GetColCount();
            for (int colIndex = 0; colIndex < colCount; colIndex++)
            {
                GridTableCellStyleInfo cellStyle = (GridTableCellStyleInfo)(table.GetTableCellStyle(rowIndex, colIndex));
                GridRangeInfo cellInfo = GridRangeInfo.FromTlhw(rowIndex, colIndex, 1, 1);
                GridRangeInfo coveredRange = table.GetCoveredRange(rowIndex, colIndex);

                GridColumnDescriptor cd = table.GetColumnDescriptorAt(rowElement, colIndex);
                TableCell cell = CreateCell(cellStyle, rowElement, cd, coveredRange, row, table);

                cell.ID = string.Empty;

                switch (cellStyle.TableCellIdentity.TableCellType)
                {
                    // The title spans all columns, and then a new row is started. It is padded
                    // with colIndex + 1 empty cells so later field cells line up under their
                    // columns: a title at column 0 leaves one empty cell.
                    case GridTableCellType.SummaryTitleCell:
                        cell.ColumnSpan = colCount;
                        row.CssClass = cellStyle.CssClass;
                        row.Cells.Add(cell);
                        htmlTable.Rows.Add(row);
                        InitCell(cell, cellStyle, rowElement, cd, coveredRange, row, table);
                        row = new GridRow(rowElement, table, this, rowIndex);
                        row.ID = string.Empty;
                        row.CssClass = cellStyle.CssClass;
                        htmlTable.Rows.Add(row);
                        for (int j = 0; j <= colIndex; j++)
                            row.Cells.Add(new TableCell());
                        break;

                    // A fill-row cell spans the full row width in the current row.
                    case GridTableCellType.SummaryFillRowCell:
                        cell.ColumnSpan = colCount;
                        InitCell(cell, cellStyle, rowElement, cd, coveredRange, row, table);
                        row.CssClass = cellStyle.CssClass;
                        row.Cells.Add(cell);
                        break;

                    default:
                        // EmptyCell cells are skipped. The row's CSS class is overwritten by each
                        // added cell, so the last one wins.
                        if (cellStyle.TableCellIdentity.TableCellType != GridTableCellType.EmptyCell)
                        {
                            InitCell(cell, cellStyle, rowElement, cd, coveredRange, row, table);
                            row.CssClass = cellStyle.CssClass;
                            row.Cells.Add(cell);
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Adds a single row whose only cell spans every column and shows the localized
        /// empty-records text.
        /// </summary>
        private void FillEmptyRecordsText(Table htmlTable, GridTable table)
        {
            TableRow row = new TableRow();
            row.CssClass = Appearance.RecordFieldCell.CssClass;
            htmlTable.Rows.Add(row);
            TableCell cell = new TableCell();
            cell.EnableViewState = false;
            row.Cells.Add(cell);
            cell.ColumnSpan = table.TableDescriptor.GetColCount();
            cell.Style.Add(HtmlTextWriterStyle.Padding, "3px");
            Label l = new Label();
            l.Text = TableDescriptor.Localization.EmptyRecordsText;
            cell.Controls.Add(l);
        }

        /// <summary>
        /// Prefers the auto format's sort image for the direction. When auto format is off or gives
        /// an empty string, it falls back to the descriptor's SortUpImage or SortDownImage.
        /// </summary>
        private string GetSortImage(ListSortDirection sortDir)
        {
            string image = string.Empty;
            if (UseAutoFormat)
            {
                image = sortDir == ListSortDirection.Ascending ? OwnAutoFormatImpl.GetCurrentAutoFormat().SortUpImg : OwnAutoFormatImpl.GetCurrentAutoFormat().SortDownImg;
            }
            if (image == string.Empty)
            {
                image = sortDir == ListSortDirection.Ascending ? TableDescriptor.SortUpImage : TableDescriptor.SortDownImage;
            }
            return image;
        }

        /// <summary>
        /// False when there is no current row; otherwise the records are compared with ==.
        /// </summary>
        private bool IsCurrentRow(GridRow gridRow)
        {
            return CurrentRow != null && CurrentRow.Record == gridRow.Record;
        }

        /// <summary>
        /// Chooses the TableCell subclass for one grid cell. An editor cell is created when the row
        /// is current and being edited, a templated cell when a template applies, and otherwise a
        /// plain GridCell or TableCell. Later rules override the template chosen by earlier ones.
        /// </summary>
        private TableCell CreateCell(GridTableCellStyleInfo style, Element rowElem, GridColumnDescriptor gcd, GridRangeInfo cellRange, GridRow gridRow, GridTable table)
        {
            bool isCurrentRow = IsCurrentRow(gridRow);
            TableCell cell = null;
            ITemplate template = null;

            // Filter bar cells and cells without a column get no column template. The edit
            // template is used only for the current row while editing a column that is not
            // read-only.
            if (gcd != null && style.TableCellIdentity.TableCellType != GridTableCellType.FilterBarCell)
            {
                if (isCurrentRow && IsEditing && !gcd.ReadOnly)
                {
                    template = gcd.GetEditItemTemplate();
                }
                else
                {
                    template = gcd.GetItemTemplate();
                }
            }

            // The editor name is non-empty only for the current row during editing; every other
            // cell gets an empty name.
            string cellName = this.ID + "EditCell" + NextEditControlIndex;

            if ((!isCurrentRow || !IsEditing))
            {
                cellName = string.Empty;
            }

            // The style is changed in place, so anything reading this style after CreateCell sees
            // CheckBox for boolean values.
            if (style.CellValueType == typeof(bool))
                style.CellType = "CheckBox";

            // Group captions use the table's caption template, and indent cells never carry a
            // template, whatever the column supplied.
            switch (style.TableCellIdentity.TableCellType)
            {
                case GridTableCellType.GroupCaptionCell:
                    template = table.TableDescriptor.GroupCaptionTemplate;
                    break;

                case GridTableCellType.GroupIndentCell:
                case GridTableCellType.GroupIndentICell:
                case GridTableCellType.GroupIndentTCell:
                case GridTableCellType.GroupIndentLCell:

                    template = null;
                    break;
            }

            // Cell type can override the template again: push buttons take the expand template,
            // column headers take the column's header template and row headers take a row button
            // template.
            switch (style.CellType)
            {
                case "PushButton":
                    template = table.TableDescriptor.ExpandBtnTemplate;
                    break;

                case "ColumnHeaderCell":
                    template = gcd.GetHeaderTemplate();
                    break;

                case "RowHeaderCell":
                    // A related table uses its parent's RowBtnTemplate. If that is null, it uses
                    // the grandparent's when there is one, or else null. A table with no relation
                    // parent uses its own.
                    template = table.RelationParentTable != null ?
                        table.RelationParentTable.TableDescriptor.RowBtnTemplate != null ?
                        table.RelationParentTable.TableDescriptor.RowBtnTemplate :
                        table.RelationParentTable.RelationParentTable != null ?
                        table.RelationParentTable.RelationParentTable.TableDescriptor.RowBtnTemplate : null : table.TableDescriptor.RowBtnTemplate;
                    break;

                case "TextBox":
                    // Editor cells are created only for the current row, with no template, when
                    // ShouldCellBeEditable allows it; otherwise the fallback below applies.
                    if (template == null && isCurrentRow && ShouldCellBeEditable(gcd))
                    {
                        TextBox textBox = new TextBox();
                        cell = new GridTextBoxCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, textBox);
                    }
                    break;

                case "Static":

                    // Static summary cells take the summary column's display template, or the
                    // row's title template; static caption rows take the caption section's group
                    // caption template.
                    if (rowElem is GridSummaryRow)
                    {
                        GridSummaryRow summaryRow = rowElem as GridSummaryRow;
                        switch (style.TableCellIdentity.TableCellType)
                        {
                            case GridTableCellType.SummaryFieldCell:
                            case GridTableCellType.SummaryFillRowCell:
                                template = style.TableCellIdentity.SummaryColumn.DisplayTemplate;
                                break;

                            case GridTableCellType.SummaryTitleCell:
                                template = summaryRow.SummaryRowDescriptor.TitleTemplate;
                                break;
                        }
                    }
                    else if (rowElem is GridCaptionRow)
                    {
                        GridCaptionRow capRow = rowElem as GridCaptionRow;
                        template = ((GridTableDescriptor)(capRow.GetCaptionSection().ParentTableDescriptor)).GroupCaptionTemplate;
                    }
                    break;

                case "MonthCalendar":
                    if (template == null && isCurrentRow && ShouldCellBeEditable(gcd))
                    {
                        cell = new GridDDCalControlCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new DropDownCalendarControl());
                    }
                    break;

                case "CheckBox":
                    // AutoCheckBox columns get a checkbox cell on every row, not only on the row
                    // being edited.
                    if ((template == null && isCurrentRow && ShouldCellBeEditable(gcd)) || gcd.AutoCheckBox)
                    {
                        cell = new GridCheckBoxCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new CheckBox());
                    }

                    break;

                case "NumericUpDown":
                    if (template == null && isCurrentRow && ShouldCellBeEditable(gcd))
                    {
                        cell = new GridNumericTextBoxCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new NumericTextBox());
                    }
                    break;

                case "MaskEdit":
                    if (template == null && isCurrentRow && ShouldCellBeEditable(gcd))
                    {
                        cell = new GridMaskedEditTextBoxCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new MaskedEditTextBox());
                    }
                    break;

                case "Currency":
                    if (template == null && isCurrentRow && ShouldCellBeEditable(gcd))
                    {
                        cell = new GridCurrencyTextBoxCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new CurrencyTextBox());
                    }
                    break;

                case "ComboBox":
                    // Drop-down editors test IsEditing directly. Inline form edit mode also
                    // requires a FormEditCell.
                    if (template == null && isCurrentRow && (IsEditing && (!this.IsInlineFormEditMode() || this.FormEditCell != null)))
                    {
                        cell = new GridDropDownListCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new DerivedDropDownList());
                    }
                    break;

                case "ForeignKeyCell":
                    if (template == null && isCurrentRow && (IsEditing && (!this.IsInlineFormEditMode() || this.FormEditCell != null)))
                    {
                        cell = new GridMultiColumnDropDownListCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new MultiColumnDropDownCombo());
                    }
                    break;

                case "RadioButton":
                    if (template == null && isCurrentRow && ShouldCellBeEditable(gcd))
                    {
                        cell = new GridRadioButtonListCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName, new DerivedRadioButtonList());
                    }
                    break;

                case "Image":
                    // Image cells are always built here, templated when a template exists, so the
                    // fallback below never sees them.
                    if (template != null)
                        cell = new GridCellTemplated(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName);
                    else
                        cell = new GridCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName);
                    break;

                case "FilterBarCell":
                    cell = new TableCell();
                    break;
            }

            // Fallback: nested table cells stay bare because FillTableRowFromRowElement fills
            // them, templated cells render the template, and anything else becomes a GridCell.
            if (cell == null)
            {
                if (style.TableCellIdentity.TableCellType == GridTableCellType.NestedTableCell)
                {
                    cell = new TableCell();
                }
                else if (template != null)
                    cell = new GridCellTemplated(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName);
                else
                {

                    cell = new GridCell(this, style, rowElem, gcd, cellRange, gridRow, table, template, cellName);

                }
            }

            return cell;
        }
        #endregion Methods
    }
}
