/*
 * Produces the client side of the grid's AJAX mode: JavaScript text that describes each table to a
 * client GridTable object, inline CSS for headers and buttons, and the control tree of caption,
 * header and content divs. AddGridTablesScript drives the script path. It writes filters through
 * CreateClientFilterObject, then the column layout through AddMultiRowInfo or AddVisibleColumns,
 * which both call AddColumnInfoScript, all against one shared "__gridTable" script variable.
 * Postback arguments go either to JSON or to plain client-event processing, and filter requests
 * update the table descriptor's RecordFilters and the SavedFilterText map. OnAJAXPreRender must
 * run before RenderAJAXGrid, so the script control is registered with the ScriptManager before its
 * descriptors are.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public partial class GridGroupingControl : DataBoundControl, IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, ITableEventsTarget, IScriptProviderService, IScriptControl
    {
        #region Ajax variables and client script methods

        /// <summary>
        /// Writes one JavaScript object literal per filterable visible column, each followed by a
        /// comma, into an array the caller has already opened with "[". It then drops the last
        /// comma and closes the array with "];". Example output for one element:
        /// {Name:'Age',Text:'Age',Type:'Int32',LogicalOperator:'Or',Conditions:[{CompareOp:'Equals',CompareText:'5'}]}.
        /// </summary>
        private void CreateClientFilterObject(StringBuilder stb, GridTableDescriptor gtd)
        {

            // Hidden columns are pruned from the working list only when both table filtering and
            // expression filtering are on. The visibility test at the main loop still skips hidden
            // columns in every case.
            bool tempAllowExpFilter = gtd.AllowFilter && gtd.TopLevelGroupOptions.AllowExpressionFilter;
            // A copy of gtd.Columns, so removing hidden columns here leaves the table descriptor's
            // columns as they are.
            var originalColDescriptors = new List<GridColumnDescriptor>(gtd.Columns);
            if (tempAllowExpFilter)
            {

                // The loop enumerates gtd.Columns and removes from the separate copy, so it never
                // changes the collection it is walking.
                foreach (var item in gtd.Columns)
                {
                    if (gtd.VisibleColumns.Find(item.Name) == -1)
                        originalColDescriptors.Remove(item);

                }
            }

            GridColumnDescriptor cd;
            foreach (GridColumnDescriptor gcd in originalColDescriptors)
            {
                cd = gcd;
                // A column is emitted only when it allows filtering, is bound to a field (its type
                // name is read below), and is among the visible columns.
                if (cd.AllowFilter && cd.FieldDescriptor != null && gtd.VisibleColumns.IndexOf(cd.Name) != -1)
                {
                    stb.Append("{");

                    stb.Append("Name:'" + cd.Name + "',");
                    stb.Append("Text:'" + cd.HeaderText + "',");
                    stb.Append("Type:'" + cd.FieldDescriptor.FieldPropertyType.Name + "',");
                    stb.Append("LogicalOperator:'");
                    // Without an existing record filter for this column, the client receives "Or"
                    // as the logical operator.
                    if (gtd.RecordFilters[cd.Name] != null)
                    {
                        stb.Append(gtd.RecordFilters[cd.Name].LogicalOperator);
                    }
                    else
                    {
                        stb.Append("Or");
                    }
                    stb.Append("',Conditions:");
                    bool containsNameRecFilters = gtd.RecordFilters[cd.Name] != null;
                    // A filter that exists but has no conditions is written the same way as a
                    // missing filter: an empty "new Array()".
                    if (containsNameRecFilters && gtd.RecordFilters[cd.Name].Conditions.Count > 0)
                    {
                        stb.Append("[");

                        foreach (FilterCondition cond in gtd.RecordFilters[cd.Name].Conditions)
                        {
                            stb.Append("{");
                            stb.Append("CompareOp:'" + cond.CompareOperator + "',");
                            // Single quotes are stripped from the compare text, because the value
                            // is placed inside a single-quoted script string.
                            stb.Append("CompareText:'" + cond.CompareText.Replace("'", ""));
                            stb.Append("'},");
                        }
                        // Drops the comma after the last condition so the condition array is well
                        // formed.
                        stb.Remove(stb.Length - 1, 1);
                        stb.Append("]");
                    }
                    else
                    {
                        stb.Append("new Array()");
                    }
                    stb.Append("},");
                }
            }
            // Drops the comma after the last column object before the array is closed.
            stb.Remove(stb.Length - 1, 1);
            stb.Append("];\n");
        }

        /// <summary>
        /// Counts the non-record rows rendered above the first record. The client uses this as the
        /// index of the first record row. Example: drop area shown on the top-level table, caption
        /// shown and column headers shown gives 3.
        /// </summary>
        private int GetFirstRowIndex(GridTableDescriptor td, GridGroupOptionsStyleInfo groupOptions)
        {
            int _firstRowIndex = 0;

            // Drop Area
            if (ShowGroupDropArea && Table.TableDescriptor == td)
                _firstRowIndex++;

            if (groupOptions.ShowCaption)
                _firstRowIndex++;

            if (groupOptions.ShowColumnHeaders)
                _firstRowIndex++;

            return _firstRowIndex;
        }




        /// <summary>
        /// Writes the script that creates a client GridTable for the table shown by ctable and
        /// stores it in the client object's gridTables map under tdId. The steps in order are:
        /// filters, optional selection colors, grouped column positions, edit/remove flags, column
        /// layout, first row index, then header row IDs.
        /// </summary>
        private void AddGridTablesScript(StringBuilder stb, ChildTable ctable, string tdId, string clientObjectId)
        {

            stb.Append("var __gridTable = new GridTable(" + clientObjectId + ".id, \"" + tdId + "\");\n");
            // The array opened here is closed by CreateClientFilterObject, which writes the
            // trailing "];".
            stb.Append("__gridTable.CustomFilters = [\n");

            // Filters, grouping and column layout all come from the parent table descriptor of the
            // child table, not from the child table itself.
            GridTableDescriptor td = ctable.ParentTableDescriptor as GridTableDescriptor;
            CreateClientFilterObject(stb, td);

            // Selection colors are sent only when neither auto-format nor a CSS class supplies
            // styling. Otherwise the client keeps its own defaults.
            if (!UseAutoFormat && CssClass == "")
            {
                stb.Append("__gridTable.selectedForeColor=\"" + System.Drawing.ColorTranslator.ToHtml(td.TableOptions.SelectionTextColor) + "\";\n");
                stb.Append("__gridTable.selectedBackColor=\"" + System.Drawing.ColorTranslator.ToHtml(td.TableOptions.SelectionBackColor) + "\";\n");
                stb.Append("__gridTable.selectedufBackColor=\"" + System.Drawing.ColorTranslator.ToHtml(td.TableOptions.SelectionUnfocusedBackColor) + "\";\n");
                stb.Append("__gridTable.selectedufForeColor=\"" + System.Drawing.ColorTranslator.ToHtml(td.TableOptions.SelectionUnfocusedTextColor) + "\";\n");
            }
            int colPosAtTD;
            foreach (SortColumnDescriptor scd in td.GroupedColumns)
            {
                // Each grouped column is sent as its position among all of td.Columns, not its
                // position among the visible columns.
                colPosAtTD = td.Columns.IndexOf(scd.Name);
                stb.Append("__gridTable.groupedColumns.push(\"" + colPosAtTD + "\");\n");
            }


            if (!td.AllowRemove)
                stb.Append("__gridTable.allowRemove = false;\n");

            if (!td.AllowEdit)
                stb.Append("__gridTable.allowEdit = false;\n");

            // Records spanning several rows need the two-dimensional layout from AddMultiRowInfo.
            // Single-row records use the flat list from AddVisibleColumns.
            if (td.RowsPerRecord > 1)
            {
                AddMultiRowInfo(stb, td);
            }
            else
            {
                AddVisibleColumns(stb, td);
            }

            // The top-level table uses TopLevelGroupOptions. Every nested table uses
            // NestedTableGroupOptions, which decides whether caption and header rows count toward
            // firstRowIndex.
            GridGroupOptionsStyleInfo groupOptions = td == Table.TableDescriptor ? TopLevelGroupOptions : NestedTableGroupOptions;

            // Description of rendered document
            stb.Append("__gridTable.firstRowIndex=" + GetFirstRowIndex(td, groupOptions) + ";\n");

            // The object is stored by reference, so the HeaderIdList assignment written after this
            // line still reaches the stored table on the client.
            stb.Append(clientObjectId + ".gridTables[\"" + tdId + "\"] = " + "__gridTable;\n");

            {
                // Generate command headers script
                GridTable parentTable = ctable.ParentTable as GridTable;
                // Header IDs are written only when the parent table is a GridTable. Otherwise
                // HeaderIdList is not assigned at all.
                if (parentTable != null)
                {
                    StringBuilder headers = new StringBuilder();
                    foreach (GridRow row in parentTable.HeaderList)
                    {
                        headers.AppendFormat("\"{0}\",", row.ClientID);
                    }
                    // Removes the comma after the last quoted ID. With no header rows the builder
                    // stays empty, and the script gets "[]".
                    if (headers.Length > 1)
                        headers.Remove(headers.Length - 1, 1);

                    stb.AppendFormat("__gridTable.HeaderIdList = [{0}];", headers);
                    stb.Append("\n");
                }
            }




        }

        /// <summary>
        /// Adds grid columns for a multi-row tabledescriptor
        /// </summary>
        /// <param name="stb"></param>
        /// <param name="td"></param>
        private void AddMultiRowInfo(StringBuilder stb, GridTableDescriptor td)
        {
            // On the first request, column dragging is switched off for multi-row tables.
            // AddColumnInfoScript then reports false for the drag flags on every column.
            if (!Page.IsPostBack && !Page.IsCallback)
                td.TableOptions.AllowDragColumns = false;

            stb.Append(string.Format("__gridTable.rowsPerRecord = {0};\n", td.RowsPerRecord));
            ArrayList arrRows = new ArrayList();

            for (int i = 0; i < td.RowsPerRecord; i++)
                arrRows.Add(new ArrayList());

            // Row header and indent columns go only into the first row's column list. Later rows
            // hold data columns only.
            ArrayList arrCols = (arrRows[0] as ArrayList);
            if (td.TableOptions.ShowRowHeader && td.TableOptions.RowHeaderWidth > 0)
                arrCols.Add(new GridColumnInfo(0, "RowHdrCol"));

            // colPos counts the leading non-data columns: one indent per grouped column plus one
            // for a clickable parent row. The row header takes index 0 and is not counted.
            int colPos = 0;

            for (int i = 0; i < td.GroupedColumns.Count; i++)
            {
                colPos++;
                arrCols.Add(new GridColumnInfo(colPos, "IndentCol"));
            }

            if (td.Relations.Count > 0)
            {
                bool bParentRowsClickable = false;
                foreach (RelationDescriptor rel in td.Relations)
                {
                    GridRelationDescriptor grel = rel as GridRelationDescriptor;
                    // In this multi-row path, only a RelatedMasterDetails relation adds the extra
                    // indent column.
                    if (grel.RelationKind == RelationKind.RelatedMasterDetails)
                    {
                        bParentRowsClickable = true;
                        break;
                    }
                }

                if (bParentRowsClickable)
                {
                    colPos++;
                    arrCols.Add(new GridColumnInfo(colPos, "IndentCol"));
                }
            }

            // Maps each cell of the record's row × column grid to an index in cols. A cell keeps
            // -1 when no column span starts there.
            int[,] dataColPosMap = new int[td.RowsPerRecord, td.GetColCount()];

            Init2dArray(dataColPosMap, -1);

            string[] cols = new string[td.Columns.Count];

            int colOffset = 0; // Offset before curColumnSetPos
            int curCol = -1;

            // Column sets are laid side by side. Each set's spans are placed at their own
            // Top/Left, shifted right by colOffset. colOffset then grows by the set's widest right
            // edge. Example: spans A(0,0,w1), B(0,1,w1), C(1,0,w2) give map[0,0]=A, map[0,1]=B,
            // map[1,0]=C, map[1,1]=-1 and colOffset 2.
            foreach (GridColumnSetDescriptor colSet in td.ColumnSets)
            {
                int colWidth = 0;
                foreach (GridColumnSpanDescriptor colSpanDesc in colSet.ColumnSpans)
                {
                    curCol++;
                    cols[curCol] = colSpanDesc.Name;

                    GridRangeInfo range = colSpanDesc.Range;
                    dataColPosMap[range.Top, colOffset + range.Left] = curCol;
                    if (range.Left + range.Width > colWidth)
                        colWidth = range.Left + range.Width;
                }

                colOffset += colWidth;

            }


            // Add columns, not belonging to a column set
            if (td.VisibleColumns.Count > colOffset)
            {
                // Visible columns from index ColumnSets.Count onward are placed one per cell in
                // the first row, each after the column sets.
                for (int i = td.ColumnSets.Count; i < td.VisibleColumns.Count; i++)
                {
                    curCol++;
                    cols[curCol] = td.VisibleColumns[i].Name;

                    dataColPosMap[0, colOffset] = curCol;
                    colOffset++;

                }
            }

            // Records which map values have been emitted. Seeding -1 makes every empty cell be
            // skipped by the Contains check below.
            Hashtable htColsAdded = new Hashtable();

            // Add row indent column to set of column in each row
            htColsAdded[-1] = 1;

            int rowPos = -1;
            int visColPos = 0;

            foreach (ArrayList colList in arrRows)
            {
                rowPos++;

                for (int j = 0; j < dataColPosMap.GetLength(1); j++)
                {
                    // visColPos grows for every cell, skipped or not, and keeps growing across
                    // rows. Example: colPos 1 and the 2×2 map above give A=2, B=3, C=4, and the
                    // empty cell consumes 5.
                    visColPos++;

                    int arrColPos = dataColPosMap[rowPos, j];

                    if (htColsAdded.Contains(arrColPos))
                        continue;

                    htColsAdded[arrColPos] = 1;

                    colList.Add(new GridColumnInfo(colPos + visColPos, "DataCol", cols[arrColPos]));
                    // The column descriptor is looked up by mapping name, because cols holds span
                    // names and visible column names.
                    GridColumnDescriptor dataCol = td.Columns.FindByMappingName(cols[arrColPos]);
                    AddColumnInfoScript(stb, colPos + visColPos, dataCol, td);
                }



            }

            // Writes the per-row lists gathered above as GridColumn(index, type, name) entries.
            // The client uses them to know which column sits in which row of a record.
            stb.Append("__gridTable.multiRowInfo = new GridMultiRowRecordInfo();\n");

            rowPos = -1;
            foreach (ArrayList colList in arrRows)
            {
                rowPos++;

                stb.Append(string.Format("__gridTable.multiRowInfo.rows.push(new Array);\n"));
                foreach (GridColumnInfo gci in colList)
                {
                    stb.Append(string.Format("__gridTable.multiRowInfo.rows[{0}].push(new GridColumn({1}, \"{2}\", \"{3}\"));\n", rowPos, gci.index, gci.colType, gci.Name));
                }
            }
        }


        /// <summary>
        /// Writes the flat client column list in display order: optional row header at 0, then one
        /// indent per grouped column, an optional parent-row indent, one position per visible
        /// column, and finally grouped columns that are not visible.
        /// </summary>
        private void AddVisibleColumns(StringBuilder stb, GridTableDescriptor td)
        {
            if (td.TableOptions.ShowRowHeader && td.TableOptions.RowHeaderWidth > 0)
            {
                stb.Append("__gridTable.showRowHeader = true; \n");
                stb.Append("__gridTable.visibleColumns.push(new GridColumn(0,\"RowHdrCol\"));\n");
            }
            else
            {
                stb.Append("__gridTable.showRowHeader = false; \n");
            }

            int colPos = 0;

            for (int i = 0; i < td.GroupedColumns.Count; i++)
            {
                colPos++;
                stb.Append("__gridTable.visibleColumns.push(new GridColumn(" + colPos + ",\"IndentCol\"));\n");
            }

            if (td.Relations.Count > 0)
            {
                bool bParentRowsClickable = false;
                foreach (RelationDescriptor rel in td.Relations)
                {
                    GridRelationDescriptor grel = rel as GridRelationDescriptor;
                    // Unlike the multi-row path, a UniformChildList relation also adds the
                    // parent-row indent here.
                    if (grel.RelationKind == RelationKind.RelatedMasterDetails ||
                        grel.RelationKind == RelationKind.UniformChildList)
                    {
                        bParentRowsClickable = true;
                        break;
                    }
                }

                if (bParentRowsClickable)
                {
                    colPos++;
                    stb.Append("__gridTable.visibleColumns.push(new GridColumn(" + colPos + ",\"IndentCol\"));\n");
                }
            }

            foreach (GridVisibleColumnDescriptor vcol in td.VisibleColumns)
            {
                // A visible column naming a column set expands to every column in that set. All of
                // them share one position. A name that resolves to nothing uses no position.
                ArrayList colsMapped = GetColumns(vcol, td);
                if (colsMapped.Count > 0)
                {
                    colPos++;
                    foreach (GridColumnDescriptor colDesc in colsMapped)
                        AddColumnInfoScript(stb, colPos, colDesc, td);
                }
            }

            // Add expression columns
            foreach (SortColumnDescriptor scd in td.GroupedColumns)
            {

                // Grouped columns missing from the visible columns still need client column info.
                // They get positions after all visible columns.
                if (td.VisibleColumns.Find(scd.Name) == -1)
                {
                    GridColumnDescriptor exprDescriptor = td.Columns.FindByMappingName(scd.Name);
                    colPos++;
                    AddColumnInfoScript(stb, colPos, exprDescriptor, td);
                }
            }
        }

        private void Init2dArray(int[,] array, int value)
        {
            for (int i = 0; i < array.GetLength(0); i++)
            {
                for (int j = 0; j < array.GetLength(1); j++)
                {
                    array[i, j] = value;
                }
            }
        }

        /// <summary>
        /// Pushes a GridColumn with the given position, then a GridColumnInfo. The GridColumnInfo
        /// arguments are the descriptor's index, 25, a sort flag, a drag flag, a group-by flag, the
        /// drag flag again and a resize flag. Sorting is reported only when both the table and the
        /// column allow it.
        /// </summary>
        private void AddColumnInfoScript(StringBuilder stb, int colIndex, GridColumnDescriptor col, GridTableDescriptor td)
        {
            stb.Append("__gridTable.visibleColumns.push(new GridColumn(" + colIndex + ",\"DataCol\", \"" + col.Name + "\" ));\n");
            stb.Append("__gridTable.columnsInfo.push(new GridColumnInfo(" + col.index + "," + 25 + ",");
            stb.Append(td.TableOptions.AllowSortColumns && col.AllowSort ? "true" + "," : "false" + ",");
            stb.Append(td.TableOptions.AllowDragColumns ? "true" + "," : "false" + ",");
            stb.Append(col.AllowGroupByColumn ? "true" + "," : "false" + ",");
            stb.Append(td.TableOptions.AllowDragColumns ? "true" + "," : "false" + ",");
            stb.Append(td.AllowColumnResize ? "true" : "false");
            stb.Append("));\n");
        }
        #endregion


        #region RenderAJAXStyles

        /// <summary>
        /// Writes an inline style block with class rules for column headers, expand buttons and,
        /// when enabled, dragging headers, grouping indicators and bar buttons. Nothing is written
        /// when an auto-format is in use.
        /// </summary>
        private void RenderStyles(HtmlTextWriter writer)
        {
            if (UseAutoFormat)
                return;

            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
            writer.RenderBeginTag(HtmlTextWriterTag.Style);
            writer.WriteLineNoTabs(string.Empty);
            writer.Write("." + GetColumnHeaderStyleName() + "{" + GetStyleHtml(GetColumnHeaderStyleAttributes()) + "}");

            // The dragging header rule is emitted only for the non-flat, hot-tracked look.
            if (!FlatStyle && HotTrack)
            {
                writer.WriteLineNoTabs(string.Empty);
                writer.Write("." + GetDraggingHeaderStyleName() + "{" + GetStyleHtml(GetDraggingHeaderStyleAttributes()) + "}");
            }

            writer.WriteLineNoTabs(string.Empty);
            writer.Write("." + GetExpandButtonStyleName() + "{" + GetStyleHtml(GetExpandButtonStyleAttributes()) + "}");

            if (ShowHeaderGroupingIndicators)
            {
                writer.WriteLineNoTabs(string.Empty);
                writer.Write("." + GetGroupingButtonStyleName() + "{" + GetStyleHtml(GetGroupingButtonStyleAttributes()) + "}");
            }

            if (((ArrayList)ButtonBars).Count > 0)
            {
                writer.WriteLineNoTabs(string.Empty);
                // One rule covers both the bar button class and its "MouseHoverBB" variant, so
                // hovering keeps the same base style.
                writer.Write("." + GetBarButtonStyleName() + ", ." + GetBarButtonStyleName() + "MouseHoverBB {" + GetStyleHtml(GetBarButtonStyleAttributes()) + "}");
            }

            writer.RenderEndTag();
            writer.WriteLineNoTabs(string.Empty);
        }

        /// <summary>
        /// Adds the atribute styles for buttons.
        /// </summary>
        /// <param name="attributes">Button Attributes</param>
        /// <param name="borderColor">Border color</param>
        private void AddBtnBordersAttributes(System.Collections.Hashtable attributes, System.Drawing.Color borderColor)
        {
            // There are three outcomes: flat with no color adds nothing; non-flat without hot
            // tracking adds a fixed bevel (bright top/left, dark bottom/right); any other case
            // adds a solid 1 border, with a color only when one is given. Hashtable.Add throws if
            // a key is already present, so the table must not already hold these border keys.
            if (FlatStyle && borderColor.IsEmpty)
                return;

            if (!FlatStyle && !HotTrack)
            {
                attributes.Add("border-left", System.Drawing.ColorTranslator.ToHtml(brightBtnBorder) + " 1px solid");
                attributes.Add("border-top", System.Drawing.ColorTranslator.ToHtml(brightBtnBorder) + " 1px solid");
                attributes.Add("border-right", System.Drawing.ColorTranslator.ToHtml(darkBtnBorder) + " 1px solid");
                attributes.Add("border-bottom", System.Drawing.ColorTranslator.ToHtml(darkBtnBorder) + " 1px solid");

                return;
            }

            attributes.Add("border-style", "solid");
            attributes.Add("border-width", "1");

            if (!borderColor.IsEmpty)
            {
                attributes.Add("border-color", System.Drawing.ColorTranslator.ToHtml(borderColor));
            }
        }

        /// <summary>
        /// Adds the border styles for buttons.
        /// </summary>
        /// <param name="btn">Web Control for the button</param>
        /// <param name="borderColor">Border color</param>
        private void AddBtnBorderStyles(WebControl btn, System.Drawing.Color borderColor)
        {

            // Same three outcomes as AddBtnBordersAttributes, applied to the control's inline
            // style. Here style and width are set before the bevel colors, so the bevel case also
            // gets a solid 1 border.
            if (FlatStyle && borderColor.IsEmpty)
                return;

            btn.Style.Add("border-style", "solid");
            btn.Style.Add("border-width", "1");


            if (!FlatStyle && !HotTrack)
            {

                btn.Style.Add("border-left-color", System.Drawing.ColorTranslator.ToHtml(brightBtnBorder));
                btn.Style.Add("border-top-color", System.Drawing.ColorTranslator.ToHtml(brightBtnBorder));
                btn.Style.Add("border-right-color", System.Drawing.ColorTranslator.ToHtml(darkBtnBorder));
                btn.Style.Add("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(darkBtnBorder));

                return;
            }

            if (!borderColor.IsEmpty)
            {
                btn.Style.Add("border-color", System.Drawing.ColorTranslator.ToHtml(borderColor));
            }
        }

        #endregion

        /// <summary>
        /// Returns a list of columns referred by this visible column
        /// </summary>
        /// <param name="vcol"></param>
        /// <returns></returns>
        private ArrayList GetColumns(GridVisibleColumnDescriptor vcol, GridTableDescriptor td)
        {
            // Resolution order: a column descriptor with the visible column's name wins. Otherwise
            // the name is tried as a column set, giving each span's column. If neither matches,
            // the result is empty.
            ArrayList arrColDescs = new ArrayList();
            GridColumnDescriptor colDesc = td.Columns[vcol.Name];
            if (colDesc != null)
            {
                arrColDescs.Add(colDesc);
            }
            else if (td.ColumnSets.Count > 0)
            {
                GridColumnSetDescriptor setDesc = td.ColumnSets.GetColumnSetDescriptor(vcol.Name);
                if (setDesc != null)
                {
                    foreach (GridColumnSpanDescriptor colSpanDesc in setDesc.ColumnSpans)
                    {
                        arrColDescs.Add(td.Columns.FindByMappingName(colSpanDesc.Name));
                    }
                }
            }

            return arrColDescs;
        }

        private void AddContextMenu()
        {
            // The ID check keeps repeated calls from adding a second menu to the control tree.
            if (this.FindControl(this.ID + "InnerMenu") == null)
            {
                Syncfusion.Web.UI.WebControls.Tools.Menu ctxmenu = new Syncfusion.Web.UI.WebControls.Tools.Menu();
                ctxmenu.EnableViewState = false;
                ctxmenu.ID = this.ID + "InnerMenu";
                ctxmenu.ContextMenu = Syncfusion.Web.UI.WebControls.Tools.ContextMenuType.ClientSide;

                ((Syncfusion.Web.UI.WebControls.Tools.Common.HierarchyControl)ctxmenu).AutoFormat = "Office2007 Blue";
                ctxmenu.Layout = Syncfusion.Web.UI.WebControls.Tools.MenuPanelLayout.Column;
                ctxmenu.ClientSideOnItemSelect = "window.sfEGridfilterTextCellFnCall(this)";

                // Normal filtering offers every comparer as a menu item. Active filtering mode
                // offers only "NoFilter".
                if (!TopLevelGroupOptions.AllowActiveFilteringMode)
                {
                    foreach (string str in FilterBoxConstants.ComparerList)
                    {
                        ctxmenu.Items.Add(new Syncfusion.Web.UI.WebControls.Tools.MenuItem(str));
                    }
                }
                else
                {
                    ctxmenu.Items.Add(new Syncfusion.Web.UI.WebControls.Tools.MenuItem("NoFilter"));
                }
                this.Controls.Add(ctxmenu);
            }
        }

        /// <summary>
        /// Keeps SavedFilterText in step with a filter request for one column. A "NoFilter" type or
        /// the "Clear" text removes the column's entry. Any other request stores the text,
        /// replacing a previous value.
        /// </summary>
        private void AddSavedFilterData(string colName, string filterText, string filterType)
        {
            if (SavedFilterText.Count > 0)
            {
                bool flag = false;

                // Scans the keys for colName, so the code below can choose between replacing and
                // adding and never adds a duplicate key.
                IEnumerator<string> enumerator = SavedFilterText.Keys.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    if (enumerator.Current == colName)
                    {
                        flag = true;
                        break;
                    }
                }

                if (filterType != "NoFilter" && filterText != "Clear")
                {
                    if (flag)
                    {
                        SavedFilterText[colName] = filterText;
                    }
                    else
                    {
                        SavedFilterText.Add(colName, filterText);
                    }
                }
                else
                {
                    if (flag)
                    {
                        SavedFilterText.Remove(colName);
                    }
                }

            }
            else if (filterType != "NoFilter" && filterText != "Clear")
            {
                SavedFilterText.Add(colName, filterText);
            }
        }

        /// <summary>
        /// Applies a filter request to the column's table descriptor. It either removes the
        /// column's record filter or adds a condition and puts the filter back into RecordFilters.
        /// An existing filter is reused, so new conditions join the conditions it already has.
        /// </summary>
        private void ProcessFilters(string filterType, string filterString, GridColumnDescriptor column)
        {
            RecordFilterDescriptor recordFilter = null;

            if (column.TableDescriptor.RecordFilters.Contains(column.Name))
            {
                recordFilter = column.TableDescriptor.RecordFilters[column.Name];
            }
            else
            {
                recordFilter = new RecordFilterDescriptor(column.Name);
                // A new filter starts with the column's mapping name as its expression.
                recordFilter.Expression = column.MappingName;
            }

            if (filterType == "NoFilter" || filterString == "Clear")
            {
                if (column.TableDescriptor.RecordFilters.Contains(column.Name))
                {
                    // Removes by the column's name once for each filter in the collection when the
                    // loop starts.
                    for (int i = recordFilter.TableDescriptor.RecordFilters.Count, j = 0; j <= i - 1; j++)
                    {
                        column.TableDescriptor.RecordFilters.Remove(column.Name);
                    }
                }
            }
            else
            {
                switch (filterType)
                {
                    case "Equals":
                        recordFilter.Conditions.Add(FilterCompareOperator.Equals, filterString);
                        break;

                    case "NotEquals":
                        recordFilter.Conditions.Add(FilterCompareOperator.NotEquals, filterString);
                        break;

                    case "GreaterThan":
                        recordFilter.Conditions.Add(FilterCompareOperator.GreaterThan, filterString);
                        break;

                    case "GreaterThanOrEqualTo":
                        recordFilter.Conditions.Add(FilterCompareOperator.GreaterThanOrEqualTo, filterString);
                        break;

                    case "LessThan":
                        recordFilter.Conditions.Add(FilterCompareOperator.LessThan, filterString);
                        break;

                    case "LessThanOrEqualTo":
                        recordFilter.Conditions.Add(FilterCompareOperator.LessThanOrEqualTo, filterString);
                        break;

                    case "Like":
                        recordFilter.Conditions.Add(FilterCompareOperator.Like, filterString);
                        break;

                    case "Match":
                        recordFilter.Conditions.Add(FilterCompareOperator.Match, filterString);
                        break;

                    case "ActiveFilter":
                        // Active filtering replaces the expression with a contains-style LIKE
                        // pattern, and single quotes in the text are doubled. Example: mapping
                        // "Name" and text O'Neil give [Name] LIKE '*O''Neil*'.
                        recordFilter.Expression = string.Format("[{0}] LIKE '*{1}*'", column.MappingName, filterString.Replace("'", "''"));
                        recordFilter.Name = column.Name;
                        break;
                }

                // Any entry with this name is removed before the filter is added, so the
                // collection holds it once. An unrecognized filterType still re-adds the filter
                // unchanged.
                if (column.TableDescriptor.RecordFilters.IndexOf(column.Name) != -1)
                {
                    column.TableDescriptor.RecordFilters.RemoveAt(column.TableDescriptor.RecordFilters.IndexOf(column.Name));
                }

                column.TableDescriptor.RecordFilters.Add(recordFilter);
            }
        }

        /// <summary>
        /// Returns Cancel after the handlers run, so a handler can veto the change. With no
        /// handler, the value the caller set is returned.
        /// </summary>
        private bool RaiseOnFilterTextChangedEvent(FilterTextChangedEventArgs args)
        {
            EventHandler<FilterTextChangedEventArgs> handlerFilterText = (EventHandler<FilterTextChangedEventArgs>)Events[FilterTextKey];
            if (handlerFilterText != null)
                handlerFilterText(this, args);

            return args.Cancel;
        }

        private void RaiseOnProcessClientEvent()
        {
            EventHandler handler = (EventHandler)Events[ProcessClientKey];
            if (handler != null) handler(this, new EventArgs());
        }

        private void RaiseOnRowsDropped(GridDragDropEventArgs args)
        {
            EventHandler<GridDragDropEventArgs> handler = (EventHandler<GridDragDropEventArgs>)Events[DragDropKey];
            if (handler != null) handler(this, args);
        }
        /// <summary>
        /// Builds the client script returned after a callback. It is empty in AJAX mode, and
        /// nothing is written when no DataSource is set. The selection is settled before the
        /// attributes, styles and startup script are produced.
        /// </summary>
        public string GetCallbackResultScript()
        {
            if (EnableAjaxMode)
                return "";
            EnsureSelectionBeforeRender();

            StringBuilder result = new StringBuilder();
            if (this.DataSource != null)
            {
                result.Append(this.GetAttributesAndEvents());
                result.Append(this.GetStyles());
                this.CreatePropertyInitingStartupScript(result, this.ClientID);
            }
            return result.ToString();
        }


        public bool RefreshNeedsScript
        {
            get { return true; }
        }

        #region to process client events

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            // Arguments starting with "{" are JSON client events. Anything else goes to the plain
            // event handler and marks the properties as changed.
            if (!eventArgument.StartsWith("{"))
            {
                ProcessClientEvent(eventArgument);
                IsPropertiesChanged = true;
            }
            else
                ProcessJSONClientEvent(eventArgument);

        }
        #endregion

        # region AJAX variables
        private PagingManager _pageManager;

        /// <summary>
        /// Gets the paging manager used in AJAX mode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        Browsable(true)]
        public PagingManager PageManager
        {
            // Created on first access, so every caller shares one PagingManager bound to this
            // control.
            get
            {
                if (_pageManager == null)
                    _pageManager = new PagingManager(this);
                return _pageManager;
            }
        }

        /// <summary>
        /// Enables the browser to display a waiting popup box with animation at the position of action on all postbacks initiated in AJAX mode.
        /// </summary>
        /// <value>
        /// <b>true</b> if browser to display a waiting popup box with animation; otherwise, <b>false</b>.</value>
        /// <remarks>
        /// If true, the waiting popup box will appear after clicking the UI elements like navigation button, Column header click,  and GridGroupingControl’s ExpandRecords, 
        /// CollapseRecords methods and other features like Filtering, Grouping, Paging, Editing, Deleting etc.,  
        ///</remarks>        
        [Browsable(true)]
        public bool ShowWaitingPopupOnPostBack
        {
            get
            {
                // Defaults to true while nothing has been stored in ViewState.
                if (ViewState["ShowPopup"] == null)
                    return true;
                return (bool)ViewState["ShowPopup"];
            }
            set
            {
                ViewState["ShowPopup"] = value;
            }
        }

        /// <summary>
        /// Enables the gridgroupingcontrol to allow the grid to use any predefined theme for styling.
        /// </summary>
        /// <value>
        /// This property inherits a value <see cref="Autoformat"/> enumerator.</value>
        /// <remarks>
        /// The property will be in use when ShowWaitingPopupOnPostBack is enabled.
        /// </remarks>
        [Browsable(true),
        DefaultValue(Autoformat.Office2007Black)]
        public Autoformat AjaxAutoformat
        {
            get
            {
                // Unlike the other properties here, reading the default also writes it into
                // ViewState.
                if (ViewState["AjaxAutoformat"] == null)
                    ViewState["AjaxAutoformat"] = Autoformat.Office2007Black;
                return (Autoformat)ViewState["AjaxAutoformat"];
            }
            set
            {
                ViewState["AjaxAutoformat"] = value;
            }
        }


        /// <summary>
        /// Gets or sets the action mode used for AJAX requests.
        /// </summary>
        [Browsable(true),
        Bindable(true),
        Description("Setting AjaxActionMode to Json will force GridGroupingControl to use JSON template rendering"),
        DefaultValue(ActionMode.Server)]
        public ActionMode AjaxActionMode
        {
            get
            {
                Object v = ViewState["AjaxActionMode"];
                return v == null ? ActionMode.Server : (ActionMode)v;
            }
            set
            {
                ViewState["AjaxActionMode"] = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the action that handles JSON requests.
        /// </summary>
        [Browsable(true),
        DefaultValue(false),
        Bindable(true),
        Description("Enabling JSON mode will force GridGroupingControl to use JSON template rendering Argument should be GridJsonArgs")]
        public string JsonActionMapper
        {
            get
            {
                Object v = ViewState["JsonActionMapper"];
                // Defaults to "JsonAction" while no value has been stored.
                return v == null ? "JsonAction" : (string)v;
            }
            set
            {
                ViewState["JsonActionMapper"] = value;
            }
        }
        /// <summary>
        /// Set or Get a value indicating if paging is to be enabled
        /// </summary>
        [Description("Enabling Ajax mode paging "),
        DefaultValue(true),
        Browsable(true),
        Bindable(true)]
        public bool EnableAjaxPaging
        {
            get
            {
                Object v = ViewState["EnableAjaxPaging"];
                return v == null ? true : (bool)v;
            }
            set
            {
                ViewState["EnableAjaxPaging"] = value;
            }
        }


        #endregion

        protected bool IsDesignMode
        {
            // Also checks the LicenseManager usage mode, so design time is detected where
            // DesignMode alone is false.
            get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        internal void OnInitJQ(EventArgs e)
        {
            // AJAX mode needs a ScriptManager on the page at run time. Without one, initialization
            // fails with the localized message.
            if (!IsDesignMode && !IsScriptManagerPresent)
            {
                throw new Exception(TableDescriptor.Localization.ScriptManagerException);
            }
        }

        internal void OnLoadJQ(EventArgs e)
        {
            // In this mode the top-level table descriptor never allows adding new records.
            TableDescriptor.AllowNew = false;
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
        }
        /// <summary>
        /// Creates the jq control hierarchy.
        /// </summary>
        /// <remarks>
        /// This method recreates temporary variables caches and child controls/
        /// </remarks>
        internal void CreateJQControlHierarchy()
        {
            // Clears the per-render caches and references so the new hierarchy starts without
            // rows, tables or edit cells from an earlier build.
            _currentRow = null;
            visibleSelectedRows.Clear();
            headerSamples.Clear();
            pic = null;
            htTablesByTdid.Clear();
            curFormEditCell = null;
            topLevelTable = null;
            nestedTableRendered = false;
            
            TableModel model = new TableModel(this);
            // The caption div comes first and only when the top-level caption is shown. The header
            // and content divs follow in that order.
            if (this.TopLevelGroupOptions.ShowCaption)
                this.Controls.Add(model.CreateCaptionDiv(Table, Table.TopLevelGroup));

            this.Controls.Add(model.CreateHeaderDiv(Table, Table.TopLevelGroup));
            this.Controls.Add(model.CreateContentDiv(Table, Table.TopLevelGroup));

            //This method ensure the visibility for current elements..
            EnsureCurrentElementVisible();

        }
        internal void OnAJAXPreRender(EventArgs e)
        {
            // Order matters: CSS and child controls are prepared here in PreRender. The control is
            // then registered with ScriptManager, which must happen before
            // RegisterScriptDescriptors is called during rendering.
            RegisterCSSfiles();
            CreateJQControlHierarchy();
            if (IsScriptManagerPresent)
            {
                ScriptManager.GetCurrent(this.Page).RegisterScriptControl<GridGroupingControl>(this);
            }

        }
        internal void RenderAJAXGrid(HtmlTextWriter htmlWriter)
        {
            if (IsScriptManagerPresent)
            {
                ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors((IScriptControl)this);
            }
            // The pending class attribute is applied to the outer tag that base.Render opens. It
            // combines CssClass with a fixed core class.
            htmlWriter.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass + " Syncfusion-Grid-Core");
            base.Render(htmlWriter);
        }
        internal void RenderAJAXContent(HtmlTextWriter htmlWriter)
        {
            // Writes an empty hidden input named and identified by ClientID + "_ViewState" ahead
            // of the content.
            this.CreateHiddenInput(htmlWriter, ClientID + "_ViewState", ClientID + "_ViewState", "");
            RenderContentDiv(htmlWriter);
        }
        /// <summary>
        /// Gerenrates the wrapper control that represents tables in a grouping view and includes the caption, headers rows and records
        /// </summary>
        /// <param name="htmlWriter"></param>
        internal void RenderContentDiv(HtmlTextWriter htmlWriter)
        {
            base.RenderContents(htmlWriter);
        }
    }
}
