/*
 * Turns the rows of a grouping grid into rows of a Syncfusion PDF grid: group captions, stacked
 * and plain column headers, records with their column sets, summaries and, when _exportNestedTable
 * is set, each record's nested child tables. The top-level Process methods append one row to
 * _pdfGrid, keep it in the shared gridRow field and shift cells right by groupIdx. They also copy
 * styles and borders and raise OnFormatPdfCell for the caption, header, record and summary cells
 * they write themselves. A nested child table is built in a separate innerGrid, which becomes the
 * value of one cell of an outer row; that row's height is then set from the inner rows. The
 * isFirstRow flag carries state between calls: a caption or nested column header sets it, and the
 * next record row uses it for a header-style top border before clearing it.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Grid;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Windows.Forms.Tools;
using PdfGridRowStyle = Syncfusion.Pdf.Grid.PdfGridRowStyle;
using SolidBrush = Syncfusion.Pdf.Graphics.PdfSolidBrush;
using Image = Syncfusion.Pdf.Graphics.PdfImage;
using Brush = Syncfusion.Pdf.Graphics.PdfBrush;
using Color = System.Drawing.Color;
using Document = Syncfusion.Pdf.PdfDocument;
using RectangleF = System.Drawing.RectangleF;
using TextAlignment = Syncfusion.Pdf.Graphics.PdfTextAlignment;
using System.Web;
using Pen = Syncfusion.Pdf.Graphics.PdfPen;
using PointF = System.Drawing.PointF;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridPdfExport : GridExportBase
    {
        #region Private Voids

        /// <summary>
        /// Export the operations on Nested table
        /// </summary>
        /// <param name="childTable">Childtable information</param>
        /// <param name="groupIdx">column index</param>
        /// <param name="row">Current row</param>
        public void ProcessNestedTable(ChildTable childTable, ref int groupIdx, PdfGridRow row)
        {
            // Running total of the inner grid's row heights, used at the end to size the outer row
            // that hosts the nested grid.
            float height = 0;
            PdfGridRowStyle pdfRowStyle = new PdfGridRowStyle();

            IEnumerable children;

            // With visible-only export and paging enabled, only the child table's DisplayElements
            // are walked; otherwise every element in Elements is exported.
            if ((ConverterOptionsExt == global::ConverterOptionsExt.Visible) && (_gridGroupingControl.PageSize != 0))
                children = childTable.DisplayElements;
            else
                children = childTable.Elements;

            IEnumerator enmrtr = children.GetEnumerator();            
			// A fresh outer row in _pdfGrid is created to host the nested grid. This replaces the
			// row argument, so the row passed in by the caller is not written to.
			row = _pdfGrid.Rows.Add();        
			
			// Gives the new outer row caption-row styling at column 0.
			CopyStyles(null, CellStyleInfoType.CaptionRow, 0, row);
            // In visible-only mode a collapsed child table's host row is taken out of _pdfGrid.
            // The inner grid below is still built and attached to that row object.
            if ((ConverterOptionsExt == global::ConverterOptionsExt.Visible) && (!childTable.IsExpanded))
            {
                _pdfGrid.Rows.RemoveAt(_pdfGrid.Rows.IndexOf(row));
            }
            // The shared innerGrid field receives each nested caption, header and record row
            // produced by the loop below, with CCount - 1 columns.
            innerGrid = new PdfGrid();            
			innerGrid.Columns.Add(CCount - 1);
            // Every cell of the host row gets record-field borders on all sides.
            for (int i1 = 0; i1 < row.Cells.Count; i1++)
            {
                CopyBorders(GridTableCellType.RecordFieldCell, i1, BorderStyles.All, row);
            }
            // Dispatches each child element by kind. Captions go to ProcessGroupCaption, headers
            // to ProcessNestedColumnHeader and records to ProcessNestedRecordRow; other kinds are
            // skipped.
            while (enmrtr.MoveNext())
            {
                Element rowElm = (Element)enmrtr.Current;

                switch (rowElm.Kind)
                {
                    case DisplayElementKind.Caption:
                        // Captions are considered only when nested group captions are shown or the
                        // parent table has grouped columns.
                        if (_gridGroupingControl.NestedTableGroupOptions.ShowCaption || childTable.ParentTableDescriptor.GroupedColumns.Count!=0)
                        {
                            // When captions are hidden but grouping exists, the first caption met
                            // is skipped and val is set to true. Every later caption is exported.
                            // Nothing in this method resets val.
                            if (!_gridGroupingControl.NestedTableGroupOptions.ShowCaption && !(val))           //To know about the First Group caption
                            {
                                val = true;
                            }
                            else
                            {
                                ProcessGroupCaption((GridCaptionRow)rowElm, childTable, groupIdx);
                            }
                        }
                       break;
              
                    case DisplayElementKind.ColumnHeader:
                        // Marks the next nested record row as the first under this header, so it
                        // gets a header-style top border.
                        isFirstRow = true;
                        ProcessNestedColumnHeader(rowElm, childTable, groupIdx, innerGrid, row);
                        break;
                    
                    case DisplayElementKind.Record:
                        ProcessNestedRecordRow(rowElm, (RecordRow)rowElm, childTable, ref groupIdx, innerGrid, row);
                        break;

                }
            }
            // Example: three inner rows of height 20 each give 60, so the host row below becomes
            // 61.8 tall.
            for (int t = 0; t < innerGrid.Rows.Count; t++)
            {
                height = height + innerGrid.Rows[t].Height;
            }

            // The small 1.8 margin is added on top of the summed inner heights so the embedded
            // grid fits in its host row.
            row.Height = height + 1.8f;       
        }

        /// <summary>
        /// Process to export Nested table Caption
        /// </summary>
        /// <param name="captionRow">CaptionRow Information</param>
        /// <param name="table">Childtable Information</param>
        /// <param name="groupIdx">Column Index</param>
        public void ProcessGroupCaption(GridCaptionRow captionRow, ChildTable table, int groupIdx)
        {
            // Appends the caption row to innerGrid. The shared gridRow field now refers to this
            // inner row.
            gridRow = innerGrid.Rows.Add();
            GridTableDescriptor tableDescriptor = captionRow.ParentTableDescriptor;
            IGridGroupOptionsSource groupOptionsSource = captionRow.ParentGroup as IGridGroupOptionsSource;
            string captionText;
            // Captions come from the group's own options when the parent group provides them.
            // Otherwise a default pattern with {CategoryCaption}, {Category} and {RecordCount}
            // placeholders is used, which the engine fills in.
            if (groupOptionsSource != null)
                captionText = groupOptionsSource.GroupOptions.CaptionText;
            else
                captionText = "{CategoryCaption}: {Category} - {RecordCount} Items";

            // The formatted caption text goes into cell 0 of the inner row and is then styled and
            // bordered as a caption.
            ExportRecordRow(0, GridEngine.GetGroupCaptionDisplayText(captionRow.ParentGroup, captionText,GridGroupingControl.Engine), gridRow);
            CopyStyles(captionRow.Appearance.GroupCaptionCell, CellStyleInfoType.CaptionRow, 0, gridRow);
            CopyBorders(GridTableCellType.ColumnHeaderCell, 0, BorderStyles.All, gridRow);

            GridModel tableModel = captionRow.ParentTable.TableModel;

            // MergeCells sets ColumnSpan to its second argument, so passing the column count makes
            // cell 0 span the whole inner grid, e.g. 5 columns gives a span of 5.
            int lastColIdx = innerGrid.Columns.Count;
            if (lastColIdx > 0)
                this.MergeCells(0, lastColIdx, gridRow);
        }

        /// <summary>
        /// Process to export Nested table Header
        /// </summary>
        /// <param name="recordElement">Header Information</param>
        /// <param name="table">Childtable information</param>
        /// <param name="groupIdx">column index</param>
        /// <param name="pdfGrid">Instance on pdfgrid</param>
        /// <param name="row">Current row</param>
        public void ProcessNestedColumnHeader(Element recordElement, ChildTable table, int groupIdx, PdfGrid pdfGrid, PdfGridRow row)
        {
            GridColumnHeaderRow columnHeaderRowElem = (GridColumnHeaderRow)recordElement;
            GridTableDescriptor tableDescriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;
            // Makes the host row's cell at groupIdx span the rest of the outer grid. Example: 6
            // outer columns and groupIdx 1 give a span of 5.
            if (_pdfGrid.Columns.Count > 0)
                this.MergeCells(groupIdx, _pdfGrid.Columns.Count - groupIdx, row);
            // The header row is added to the inner grid passed in, not to _pdfGrid.
            PdfGridRow gridRow1 = pdfGrid.Rows.Add();

            GridColumnSetDescriptorCollection colSetCollection = tableDescriptor.ColumnSets;

            for (int i = 0; i < tableDescriptor.VisibleColumns.Count; i++)
            {
                GridVisibleColumnDescriptor visibleColumn = tableDescriptor.VisibleColumns[i];
                // Style is read from the parent table with the cell coordinates offset to groupIdx
                // + 1 and i + 2.
                GridTableCellStyleInfo style = ((GridTable)table.ParentTable).GetTableCellStyle(groupIdx + 1, i + 2);

                // Visible columns that are plain columns and not part of a column set get a header
                // cell. Names missing from Columns are handled as column sets.
                if (tableDescriptor.Columns.Contains(visibleColumn.Name))
                {
                    if (!colSetCollection.Contains(visibleColumn.Name))
                    {
                        int pos = tableDescriptor.Columns.Find(visibleColumn.Name);
                        // Uses the column's HeaderText, falling back to the visible column name
                        // when HeaderText is null.
                        string columnHeader = tableDescriptor.Columns[pos].HeaderText != null ? tableDescriptor.Columns[pos].HeaderText : visibleColumn.Name;
                        ExportRecordRow(i, columnHeader, gridRow1);
                        CopyStyles(style, i, gridRow1);
                        CopyBorders(GridTableCellType.ColumnHeaderCell, i, BorderStyles.All, gridRow1);

                    }
                }
                else
                {
                    ProcessColumnSets(style, tableDescriptor.Columns, tableDescriptor.ColumnSets.GetColumnSetDescriptor(visibleColumn.Name), ref i, gridRow1);
                }
                
                // Inner columns share the width of the outer columns covered by the host cell.
                // Example: outer column 1 width 97, 6 outer columns, groupIdx 1 and ColCount 6
                // give 97 * 5 / 5 - 0.1 = 96.9.
                pdfGrid.Columns[i].Width = (_pdfGrid.Columns[1].Width * (_pdfGrid.Columns.Count - groupIdx)) / (ColCount - 1) - 0.1F;
            }
           
              // The inner PdfGrid itself becomes the value of the host cell, so it is drawn inside
              // that cell and centred.
              row.Cells[groupIdx].Value = pdfGrid;
              row.Cells[groupIdx].StringFormat.Alignment = TextAlignment.Center;
              row.Cells[groupIdx].StringFormat.MeasureTrailingSpaces = false;
        }

        /// <summary>
        /// Process to export Nested table Records
        /// </summary>
        /// <param name="rowElem">RowElem information</param>
        /// <param name="recordElement">Record information</param>
        /// <param name="table">Childtable information</param>
        /// <param name="groupIdx">column index</param>
        /// <param name="pdfGrid">Instance on pdfgrid</param>
        /// <param name="row">Current row</param>
        public void ProcessNestedRecordRow(Element rowElem, RecordRow recordElement, ChildTable table, ref int groupIdx, PdfGrid pdfGrid, PdfGridRow row)
        {         
                // Builds one inner-grid row for a child record, column by column, in the same
                // column order as the nested header.
                GridTableDescriptor tableDescriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;
                FieldDescriptorCollection fields = recordElement.ParentTable.TableDescriptor.Fields;

                PdfGridRow gridRow1 = pdfGrid.Rows.Add();

                GridColumnSetDescriptorCollection colSetCollection = tableDescriptor.ColumnSets;

                GridTableCellStyleInfo style = null;

                for (int i = 0; i < tableDescriptor.VisibleColumns.Count; i++)
                {
                    GridVisibleColumnDescriptor visibleColumn = tableDescriptor.VisibleColumns[i];
                    if (tableDescriptor.Columns.Contains(visibleColumn.Name))
                    {
                        // Style is looked up per record and column, so conditional or per-record
                        // formatting carries over.
                        style = ((GridTable)table.ParentTable).GetTableCellStyle(Element.GetRecord(recordElement), visibleColumn);
                        if (!colSetCollection.Contains(visibleColumn.Name))
                        {
                            bool isDateField = false;
                            // A field counts as a date only when its property type name is exactly
                            // System.DateTime.
                            FieldDescriptor fd = fields[visibleColumn.Name];
                            if (fd != null)
                                if (fd.FieldPropertyType.ToString() == "System.DateTime")
                                    isDateField = true;

                            // Writes the record's field value into column i of the inner row as
                            // its ToString text, or an empty string when null.
                            ExportRecordRow(i, recordElement.ParentRecord.GetValue(fd), isDateField, gridRow1);

                            CopyStyles(style, i, gridRow1);
                            CopyBorders(GridTableCellType.RecordFieldCell, i, BorderStyles.All, gridRow1);
                            // Only the first record after a nested header or caption gets the
                            // header-style top border.
                            if (isFirstRow)
                                CopyBorders(GridTableCellType.ColumnHeaderCell, i, BorderStyles.Top, gridRow1);
                        }
                    }
                    else
                    {
                        ProcessColumnSets(recordElement, (GridTable)table.ParentTable, style, tableDescriptor.ColumnSets.GetColumnSetDescriptor(visibleColumn.Name), ref i, gridRow1);
                    }
                }
                // Cleared after each record so later records keep plain record borders.
                isFirstRow = false;
                // Re-assigns the same inner grid to the host cell each time a record is added.
                row.Cells[groupIdx].Value = pdfGrid;            
            
        }

        #endregion

        #region Custom Function

        /// <summary>
        /// All four ExportRecordRow overloads write the value's ToString text into cell colIdx of
        /// the given row, and write an empty string for null.
        /// </summary>
        protected override void ExportRecordRow(int colIdx, object value, bool isDateField, PdfGridRow row)
        {
            row.Cells[colIdx].Value = value != null ? value.ToString() : string.Empty;
        }

        protected override void ExportRecordRow(int colIdx, string value, PdfGridRow row)
        {
            row.Cells[colIdx].Value = value != null ? value.ToString() : string.Empty;
        }       

        protected override void ExportRecordRow(GridTableCellStyleInfo style, int colIdx, GridRangeInfo gridRange, object value, int i, PdfGridRow row)
        {               
            row.Cells[colIdx].Value = value != null ? value.ToString() : string.Empty;
        }

        protected override void ExportRecordRow(GridTableCellStyleInfo style, int colIdx, GridRangeInfo gridRange, string value, int i, PdfGridRow row)
        {
            row.Cells[colIdx].Value = value != null ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// The second argument is a span count, not an end index: colIdx 1 with lastColIdx 5 makes
        /// the cell cover columns 1 through 5.
        /// </summary>
        protected override void MergeCells(int colIdx, int lastColIdx, PdfGridRow row)
        {
            row.Cells[colIdx].ColumnSpan = lastColIdx;
            float width = row.Cells[colIdx].Width;
        }
        #endregion

        #region Main Functionality

        /// <summary>
        /// Writes a top-level group caption row into _pdfGrid, indented to column groupIdx.
        /// </summary>
        private void ProcessCaption(GridCaptionRow captionRow, GridTable table, int groupIdx)
        {
            // The very first row of the export always starts at column 0, whatever indent was
            // passed in.
            if (_pdfGrid.Rows.Count == 0)
            {
                groupIdx = 0;
            }

            gridRow = _pdfGrid.Rows.Add();
            CopyBorders(GridTableCellType.RecordFieldCell, 0, BorderStyles.All, gridRow);

            // Row height comes from the table's CaptionRowHeight option.
            SetTableOptions(TableOptions.CaptionRowHeight, groupIdx, table.TableOptions.CaptionRowHeight, gridRow);

            GridTableDescriptor tableDescriptor = captionRow.ParentTableDescriptor;
            IGridGroupOptionsSource groupOptionsSource = captionRow.ParentGroup as IGridGroupOptionsSource;
            string captionText;
            if (groupOptionsSource != null)
                captionText = groupOptionsSource.GroupOptions.CaptionText;
            else
                captionText = "{CategoryCaption}: {Category} - {RecordCount} Items";

            ExportRecordRow(groupIdx, GridEngine.GetGroupCaptionDisplayText(captionRow.ParentGroup, captionText,GridGroupingControl.Engine), gridRow);
            GridModel tableModel = captionRow.ParentTable.TableModel;

            // The caption style is applied both to the caption cell and to column 0, so the indent
            // cell matches the caption.
            CopyStyles(captionRow.Appearance.GroupCaptionCell, CellStyleInfoType.CaptionRow, groupIdx, gridRow);
            CopyStyles(captionRow.Appearance.GroupCaptionCell, CellStyleInfoType.CaptionRow, 0, gridRow);
            CopyBorders(GridTableCellType.GroupCaptionCell, groupIdx, BorderStyles.All, gridRow);
            if (isFirstRow)
                CopyBorders(GridTableCellType.GroupCaptionCell, 0, BorderStyles.Top, gridRow);
            int lastColIdx = _pdfGrid.Columns.Count;
            // Spans the caption from groupIdx to the last column. Example: 6 columns and groupIdx
            // 2 give a span of 4.
            if (lastColIdx > 0)
                this.MergeCells(groupIdx, lastColIdx - groupIdx, gridRow);
            // Remembers where this caption sits in _pdfGrid and counts captions exported so far.
            curCatpionIdx = _pdfGrid.Rows.IndexOf(gridRow);
            capCount++;
            // Makes the next record row draw a header-style top border.
            isFirstRow = true;

            // Lets subscribers to OnFormatPdfCell adjust the caption cell after default styling.
            ExportingToPdfEventArgs singleCell = new ExportingToPdfEventArgs(gridRow.Cells[groupIdx], captionRow);

            OnFormatPdfCell(singleCell);
        }

        /// <summary>
        /// Writes one stacked-header row. Each run of adjacent visible columns under the same
        /// stacked header becomes one merged cell.
        /// </summary>
        private void ProcessStackedHeader(Element recordElement, GridTable table, int groupIdx)
        {
            GridStackedHeaderRow stackedHeaderRowElem = (GridStackedHeaderRow)recordElement;
            GridTableDescriptor tableDescriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;

            gridRow = _pdfGrid.Rows.Add();

            bool headerExists = false;
            GridStackedHeaderDescriptorCollection headerDescriptors = stackedHeaderRowElem.StackedHeaderRowDescriptor.Headers;
            GridColumnSetDescriptorCollection colSetCollection = tableDescriptor.ColumnSets;

            for (int i = 0; i < tableDescriptor.VisibleColumns.Count; i++)
            {
                GridVisibleColumnDescriptor visibleColumn = tableDescriptor.VisibleColumns[i];
                // Style is read using the new row's index in _pdfGrid and a column offset of i +
                // 1.
                GridTableCellStyleInfo style = table.GetTableCellStyle(_pdfGrid.Rows.IndexOf(gridRow), i + 1);


                if (tableDescriptor.Columns.Contains(visibleColumn.Name))
                {

                    if (!colSetCollection.Contains(visibleColumn.Name))
                    {
                        GridStackedHeaderDescriptor header = null;
                        // Picks the first stacked header whose visible columns include this
                        // column.
                        foreach (GridStackedHeaderDescriptor gdes in headerDescriptors)
                        {
                            if (gdes.VisibleColumns.Find(visibleColumn.Name) != -1)
                            {
                                header = gdes;
                                break;
                            }
                        }
                        if (headerExists || header != null)
                        {
                            // next counts how many following visible columns belong to the same
                            // header.
                            int next = CheckNext(tableDescriptor.VisibleColumns, i, header);

                            string columnHeader = header.HeaderText != null ? header.HeaderText : header.GetName();
                            ExportRecordRow(i + groupIdx, columnHeader, gridRow);

                            if (i == 0)
                                CopyStyles(style, 0, gridRow);

                            CopyStyles(style, i + groupIdx, gridRow);
                            CopyBorders(GridTableCellType.RecordFieldCell, 0, BorderStyles.All, gridRow);
                            CopyBorders(GridTableCellType.GroupCaptionCell, 0, BorderStyles.Top, gridRow);
                            CopyBorders(GridTableCellType.GroupCaptionCell, i + groupIdx, BorderStyles.All, gridRow);
                            // The span passed is groupIdx + next. Example: groupIdx 1 and next 2
                            // give a span of 3 starting at cell i + 1.
                            MergeCells(i + groupIdx, groupIdx + next, gridRow);

                            ExportingToPdfEventArgs headerCell = new ExportingToPdfEventArgs(gridRow.Cells[i + groupIdx], recordElement);

                            OnFormatPdfCell(headerCell);
                            // Skips the columns already covered by this header. The loop's i++
                            // then moves to the first column after the run.
                            i = i + next;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively counts consecutive visible columns after CurIndex that belong to gsHD,
        /// stopping at the first one that does not. Example: columns A, B, C, D with a header over
        /// B, C and D, called at index 1, checks C (found), then D (found), then runs out and
        /// returns 0. That yields 1 and then 2.
        /// </summary>
        private int CheckNext(GridVisibleColumnDescriptorCollection gvCC, int CurIndex, GridStackedHeaderDescriptor gsHD)
        {
            if (gvCC.Count > (CurIndex + 1))
                if (gsHD.VisibleColumns.Find(gvCC[CurIndex + 1].Name) != -1)
                {
                    int countVal = 0;
                    countVal = CheckNext(gvCC, CurIndex + 1, gsHD);
                    return ++countVal;
                }
            return 0;
        }

        /// <summary>
        /// Writes the top-level column header row and sets each exported column's width in
        /// _pdfGrid.
        /// </summary>
        private void ProcessColumnHeader(Element recordElement, GridTable table, int groupIdx)
        {
            GridColumnHeaderRow columnHeaderRowElem = (GridColumnHeaderRow)recordElement;
            GridTableDescriptor tableDescriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;

            gridRow = _pdfGrid.Rows.Add();            
            // Row height comes from the table's ColumnHeaderRowHeight option.
            SetTableOptions(TableOptions.ColumnHeaderRowHeight, groupIdx, table.TableOptions.ColumnHeaderRowHeight, gridRow);

            GridColumnSetDescriptorCollection colSetCollection = tableDescriptor.ColumnSets;

            for (int i = 0; i < tableDescriptor.VisibleColumns.Count; i++)
            {
                GridVisibleColumnDescriptor visibleColumn = tableDescriptor.VisibleColumns[i];
                GridTableCellStyleInfo style = table.GetTableCellStyle(_pdfGrid.Rows.IndexOf(gridRow), i + 1);


                if (tableDescriptor.Columns.Contains(visibleColumn.Name))
                {

                    if (!colSetCollection.Contains(visibleColumn.Name))
                    {

                        int pos = tableDescriptor.Columns.Find(visibleColumn.Name);
                        // Uses HeaderText, or the visible column name when HeaderText is null.
                        string columnHeader = tableDescriptor.Columns[pos].HeaderText != null ? tableDescriptor.Columns[pos].HeaderText : visibleColumn.Name;
                        ExportRecordRow(i + groupIdx, columnHeader, gridRow);

                        // The first column's style is also applied to the indent cell at column 0.
                        if (i == 0)
                            CopyStyles(style, 0, gridRow);

                        CopyStyles(style, i + groupIdx, gridRow);
                        CopyBorders(GridTableCellType.ColumnHeaderCell, 0, BorderStyles.All, gridRow);
                        CopyBorders(GridTableCellType.ColumnHeaderCell, i + groupIdx, BorderStyles.All, gridRow);
                        // Splits the printable width left after both margins and firstColWidth
                        // evenly across the visible columns. Example: page width 595, left margin
                        // 40 and firstColWidth 30 give 595 - 110 = 485, and 5 columns give 97
                        // each.
                        _pdfGrid.Columns[i + groupIdx].Width = ((this._pdfDocument.PageSettings.Width - ((_pdfDocument.PageSettings.Margins.Left * 2) + (firstColWidth))) / tableDescriptor.VisibleColumns.Count);
                        ExportingToPdfEventArgs headerCell = new ExportingToPdfEventArgs(gridRow.Cells[i + groupIdx], recordElement);
                       
                        OnFormatPdfCell(headerCell);
                    }
                }
                else
                {
                    // Columns that belong to a column set are exported through the column-set path
                    // into the shared gridRow.
                    ProcessColumnSets(style, tableDescriptor.Columns, tableDescriptor.ColumnSets.GetColumnSetDescriptor(visibleColumn.Name), ref i);
                }
            }
        }

        /// <summary>
        /// Convenience overload that targets the shared gridRow field.
        /// </summary>
        private void ProcessColumnSets(GridTableCellStyleInfo style, GridColumnDescriptorCollection columns, GridColumnSetDescriptor colSetDesc, ref int colIdx)
        {
            ProcessColumnSets(style, columns, colSetDesc, ref colIdx, gridRow);
        }

        private void ProcessColumnSets(GridTableCellStyleInfo style, GridColumnDescriptorCollection columns, GridColumnSetDescriptor colSetDesc, ref int colIdx, PdfGridRow row)
        {
            // Each span's header text is looked up by the span's column name. The span index j is
            // passed as the index argument.
            for (int j = 0; j < colSetDesc.ColumnSpans.Count; j++)
            {
                GridColumnSpanDescriptor spanDesc = colSetDesc.ColumnSpans[j];
                string columnText = columns.GetColumnDescriptor(spanDesc.Name).HeaderText;
                // Each column span in a set is written into the current header row.
                ExportRecordRow(style, colIdx, spanDesc.Range, columnText, j, row);
            }
        }

        /// <summary>
        /// Writes one top-level record row, then, when nested export is on, each of the record's
        /// child tables as extra host rows.
        /// </summary>
        private void ProcessRecordRow(Element rowElem, RecordRow recordElement, GridTable table, ref int groupIdx)
        {    
                GridTableDescriptor tableDescriptor = (GridTableDescriptor)recordElement.ParentTableDescriptor;
                FieldDescriptorCollection fields = recordElement.ParentTable.TableDescriptor.Fields;

                gridRow = _pdfGrid.Rows.Add();

                GridColumnSetDescriptorCollection colSetCollection = tableDescriptor.ColumnSets;

                GridTableCellStyleInfo style = null;
				int i;
                for (i = 0; i < tableDescriptor.VisibleColumns.Count; i++)
                {
                    // Record cells are shifted right by groupIdx, leaving the indent columns to
                    // the left.
                    int colIndex = groupIdx + i;
                    GridVisibleColumnDescriptor visibleColumn = tableDescriptor.VisibleColumns[i];
                    if (tableDescriptor.Columns.Contains(visibleColumn.Name))
                    {
                        style = table.GetTableCellStyle(Element.GetRecord(recordElement), visibleColumn);
                        if (!colSetCollection.Contains(visibleColumn.Name))
                        {
                            bool isDateField = false;
                            // A field counts as a date only when its property type name is exactly
                            // System.DateTime.
                            FieldDescriptor fd = fields[visibleColumn.Name];
                            if (fd != null)
                                if (fd.FieldPropertyType.ToString() == "System.DateTime")
                                    isDateField = true;

                            ExportRecordRow(colIndex, recordElement.ParentRecord.GetValue(fd), isDateField, gridRow);

                            CopyBorders(GridTableCellType.RecordFieldCell, i + groupIdx, BorderStyles.All, gridRow);
                            CopyBorders(GridTableCellType.RecordFieldCell, 0, BorderStyles.All, gridRow);
                            CopyStyles(style, colIndex, gridRow);


                            // The first column's style, applied as a caption row, also colours the
                            // indent cell at column 0.
                            if (i == 0)
                            {
                                CopyStyles(style, CellStyleInfoType.CaptionRow, 0, gridRow);
                            }
                            // The first record after a caption gets header-style top borders on
                            // its cell and on the indent cell.
                            if (isFirstRow)
                            {
                                CopyBorders(GridTableCellType.ColumnHeaderCell, i + groupIdx, BorderStyles.Top, gridRow);
                                CopyBorders(GridTableCellType.ColumnHeaderCell, 0, BorderStyles.Top, gridRow);
                               
                            }
                            // Lets subscribers to OnFormatPdfCell adjust each record cell.
                            ExportingToPdfEventArgs recordCell = new ExportingToPdfEventArgs(gridRow.Cells[colIndex], rowElem);
                           
                            OnFormatPdfCell(recordCell);
                        }
                    }
                    else
                    {
                        ProcessColumnSets(recordElement, table, style, tableDescriptor.ColumnSets.GetColumnSetDescriptor(visibleColumn.Name), ref i, gridRow);
                    }
                }
                // The underlying record gives access to its nested tables.
                Record record = Element.GetRecord(recordElement);

                int childTableCount = record.NestedTables.Count;
                if (_exportNestedTable)
                {
                    for (int k = 0; k < childTableCount; k++)
                    {

                        // Each child table is exported one column further right, and groupIdx is
                        // restored after each call. Example: groupIdx 1 becomes 2 for the child,
                        // then 1 again.
                        groupIdx = groupIdx + 1;
                        ProcessNestedTable(record.NestedTables[k].ChildTable,ref groupIdx,gridRow);
                        groupIdx = groupIdx - 1;
                    }
                }
                // Cleared so later records use plain record borders.
                isFirstRow = false;
            }
        

        /// <summary>
        /// Writes a record's column-set values: each span's field is looked up by name, styled per
        /// record and written to cell colIdx, with the span's style copied to column j.
        /// </summary>
        private void ProcessColumnSets(RecordRow recordElement, GridTable table, GridTableCellStyleInfo style, GridColumnSetDescriptor colSetDesc, ref int colIdx, PdfGridRow row)
        {
            for (int j = 0; j < colSetDesc.ColumnSpans.Count; j++)
            {
                GridColumnSpanDescriptor spanDesc = colSetDesc.ColumnSpans[j];
                FieldDescriptor fd = recordElement.ParentTable.TableDescriptor.Fields[spanDesc.Name];
                style = table.GetTableCellStyle(Element.GetRecord(recordElement), fd);
                ExportRecordRow(style, colIdx, spanDesc.Range, recordElement.ParentRecord.GetValue(fd), j, row);
                CopyStyles(style, j, row);
            }
        }

        /// <summary>
        /// Writes a summary row: the title at groupIdx, summary styles across the row, then each
        /// summary column's display text in its matching cell.
        /// </summary>
        private void ProcessSummaryRow(GridSummaryRow summaryRowElem, GridTable table, ref int groupIdx)
        {
            GridTableDescriptor tableDescriptor = summaryRowElem.ParentTableDescriptor;
            GridSummaryRowDescriptor summaryRowDescriptor = summaryRowElem.SummaryRowDescriptor;

            gridRow = _pdfGrid.Rows.Add();
            ExportRecordRow(groupIdx, summaryRowDescriptor.Title, gridRow);
          
            // The loop runs from groupIdx up to and including the visible column count, since
            // summary cells sit at visible index + 1.
            for (int i = groupIdx; i <= tableDescriptor.VisibleColumns.Count; i++)
            {
                CopyStyles(summaryRowDescriptor.Appearance.SummaryTitleCell, CellStyleInfoType.SummaryRow, i, gridRow);

            }       
            CopyStyles(summaryRowDescriptor.Appearance.SummaryTitleCell, CellStyleInfoType.CaptionRow, 0, gridRow);
            CopyBorders(CellStyleInfoType.EmptyRow, 0, BorderStyles.All, gridRow);
            CopyBorders(CellStyleInfoType.CaptionRow, groupIdx, BorderStyles.All, gridRow);
            // temp holds the cell that receives the current summary value. If no visible column
            // matches, it keeps its previous value, which starts at 0.
            int temp = 0;

            for (int i = 0; i < summaryRowDescriptor.SummaryColumns.Count; i++)
            {
                GridSummaryColumnDescriptor column = summaryRowDescriptor.SummaryColumns[i];
                // Each summary column scans all visible columns. The matching one at index j uses
                // cell j + 1 with field styling, and the others get empty-cell styling.
                for (int j = 0; j < tableDescriptor.VisibleColumns.Count; j++)
                {
                    GridVisibleColumnDescriptor visibleColumn = tableDescriptor.VisibleColumns[j];
                    if (column.DisplayColumn == visibleColumn.Name)
                    {
                        temp = j + 1;
                        CopyStyles(table.Appearance.SummaryFieldCell, CellStyleInfoType.SummaryRow, j + 1, gridRow);
                        CopyBorders(CellStyleInfoType.SummaryRow, j + 1, BorderStyles.All, gridRow);
                        CopyBorders(CellStyleInfoType.EmptyRow, 0, BorderStyles.All, gridRow);

                    }
                    else
                    {
                        CopyStyles(summaryRowDescriptor.Appearance.SummaryEmptyCell, CellStyleInfoType.SummaryRow, j + 1, gridRow);
                        CopyBorders(CellStyleInfoType.SummaryRow, j + 1, BorderStyles.All, gridRow);
                        CopyBorders(CellStyleInfoType.EmptyRow, 0, BorderStyles.All, gridRow);

                    }
                }
                // The summary text is computed for the row's parent group, so each group shows its
                // own totals.
                gridRow.Cells[temp].Value = column.GetDisplayText(summaryRowElem.ParentGroup).ToString();
           
                ExportingToPdfEventArgs summaryCell = new ExportingToPdfEventArgs(gridRow.Cells[temp], summaryRowElem);

                OnFormatPdfCell(summaryCell);
                // Counts summary cells exported so far.
                summaryCount++;
            }
        }

        /// <summary>
        /// Caption, column header and record row height options all set the row's height to value.
        /// Any other option leaves the row unchanged.
        /// </summary>
        protected override void SetTableOptions(TableOptions tableOptions, int Idx, int value, PdfGridRow row)
        {
            switch (tableOptions)
            {
                case TableOptions.CaptionRowHeight:
                    row.Height = value;
                    break;
                case TableOptions.ColumnHeaderRowHeight:
                    row.Height = value;
                    break;
                case TableOptions.RecordRowHeight:
                    row.Height = value;
                    break;
            }
        }

        #endregion
    }
}
