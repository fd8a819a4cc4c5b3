/*
 * Turns the grid's display elements into rows of an ASP.NET Table, either all at once or one page
 * at a time. RenderAll and RenderVisiblePage both build each row through
 * CreateRowFromDisplayElement, which appends the row to the table, updates CurrentRow and
 * visibleSelectedRows, and raises no event itself; the callers then data-bind the row and raise
 * RowDataBound. When inline form editing is active, RenderInlineForm inserts a form row directly
 * after the current record's row. ParseGroupsAndCreatePages walks groups recursively, passing
 * display elements to a PageInfoCollection and moving a shared index by ref.
 */
using Syncfusion.Grouping;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using System.Linq;
using Table = System.Web.UI.WebControls.Table;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping {
  public partial class GridGroupingControl : DataBoundControl, Syncfusion.Web.UI.WebControls.Shared.Common.IAutoFormat, IPagingContainer, IPageableItemContainer, IImagePropertiesOwner, IPropertiesCollectionOwner, IOptionsOwner, IPostBackEventHandler, ICustomTypeDescriptor, Syncfusion.Grouping.ITableEventsTarget, IScriptProviderService, IScriptControl {

    /// <summary>
    /// Builds one row per display element, in display order. With paging off, the leading run of
    /// NestedTable and None elements is skipped. With paging on, rendering starts at index 0.
    /// </summary>
    private void RenderAll(Table table, GridTable gTable, ChildTable cTable) {
      int i = 0;
      if (!IsPagingOn()) {
        while (i < cTable.DisplayElements.Count && (cTable.DisplayElements[i].Kind == DisplayElementKind.NestedTable || cTable.DisplayElements[i].Kind == DisplayElementKind.None))
          i++;
      }
      for (; i < cTable.DisplayElements.Count; i++) {
        Element curElement = cTable.DisplayElements[i];
        if (curElement == null)
          continue;
        // While printing, summary rows whose descriptor is page-level are left out.
        if (curElement.Kind == DisplayElementKind.Summary && m_bIsPrinting)
        {
            GridSummaryRow summaryRow = (GridSummaryRow)curElement;
            if(summaryRow != null && summaryRow.SummaryRowDescriptor.IsPageLevelSummary)
                continue;
        }

        // The row is already appended to the table here, so the order of this loop is the order of
        // the table rows.
        TableRow row = CreateRowFromDisplayElement(curElement, i, gTable, table);
        row.DataBind();
        RowDataBoundEventArgs rowDataBoundArgs = new RowDataBoundEventArgs(row, curElement);
        OnRowDataBound(rowDataBoundArgs);

        // The form row is added straight after the current record's rows, which puts it beneath
        // that record. Group footer elements of the record do not trigger it.
        if (IsEditing && IsInlineFormEditMode() && curElement.Kind != DisplayElementKind.GroupFooter &&
            curElement.ParentRecord == CurrentTable.CurrentRecord)
          RenderInlineForm(table, row);
      }
    }


    /// <summary>
    /// Used to show the form grid in the table based on the EditFormStyle property.
    /// </summary>
    /// <param name="table">Holder grid</param>
    /// <param name="row">Parent row</param>
    private void RenderInlineForm(Table table, TableRow row) {
      // Rows.Add appends at the end, so the form row lands directly after the row that was just
      // rendered.
      TableRow curRow = new TableRow();
      table.Rows.Add(curRow);

      curFormEditCell = new GridFormEditCell(CurrentRow.Record);

      // Spanning every cell of the parent row makes the form as wide as that row.
      curFormEditCell.ColumnSpan = row.Cells.Count;
      if (!UseAutoFormat) {
        curFormEditCell.CssClass = Appearance.AnyRecordFieldCell.CssClass;
        curRow.CssClass = Appearance.AnyRecordFieldCell.CssClass;
      }
      curRow.Cells.Add(curFormEditCell);
      // The template is used only in UseInlineTemplateForm mode when a template exists. Otherwise
      // InitDefaultEditModeForm builds the form. The cell is kept in the curFormEditCell field.
      ITemplate curInlineFormTemplate = CurrentInlineFormEditTemplate();
      if (CurrentFormEditMode() == TableEditMode.UseInlineTemplateForm && curInlineFormTemplate != null) {
        curInlineFormTemplate.InstantiateIn(curFormEditCell);
        curFormEditCell.DataBind();
      } else {
        InitDefaultEditModeForm();
      }
    }

    // check any child tables are available in a table
    private bool IsNestedTablesAvailable() {
      // Only RelatedMasterDetails and UniformChildList relations count. The method returns true on
      // the first match and false when there are no relations.
      foreach (RelationDescriptor relDesc in Table.TableDescriptor.Relations) {
        if (relDesc.RelationKind == RelationKind.RelatedMasterDetails || relDesc.RelationKind == RelationKind.UniformChildList)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Renders one page. It first renders the top-level group headers, then computes the record
    /// range StartIndex/EndIndex. Next it renders elements TopRow through bottomIndex, and finally
    /// the table summary rows, which sit at the end of DisplayElements.
    /// </summary>
    private void RenderVisiblePage(Table table, GridTable gTable, ChildTable cTable, PageInfo pi, GridPageInfo gpi, bool currentRecordFound) {
      int topIndex, bottomIndex;
      this.CellTypesCollection = null;

      // Only level-0 headers are rendered, and each one's position in DisplayElements is used as
      // its row index.
      foreach (Element definitionElement in pi.GroupHeaders) {
        if (definitionElement.GroupLevel == 0) {
          TableRow definitionRow = CreateRowFromDisplayElement(definitionElement, cTable.DisplayElements.IndexOf(definitionElement), gTable, table);
          definitionRow.DataBind();
          RowDataBoundEventArgs rowDataBoundArgs = new RowDataBoundEventArgs(definitionRow, definitionElement);
          OnRowDataBound(rowDataBoundArgs);
        }
      }
      // Forcing the flag when child relations exist means the loop below neither sets nor clears
      // the current element.
      if (!currentRecordFound && IsNestedTablesAvailable())
        currentRecordFound = true;

      // StartIndex becomes the index in gTable.Records of the first record on the page. If no
      // record is found, StartIndex keeps its previous value.
      topIndex = pi.TopRow;
      for (; topIndex <= pi.BottomRow; topIndex++) {
        Record curRec = cTable.DisplayElements[topIndex].GetRecord();
        if (curRec != null && ((Element)curRec).Kind == DisplayElementKind.Record) {
          gTable.StartIndex = gTable.Records.IndexOf(curRec);
          break;
        }
      }

      // When the page ends at the last display element, the trailing summary rows are held back
      // for the final loop. Example: with 20 elements, BottomRow 19 and 2 summary rows,
      // bottomIndex is 17, and elements 18 and 19 are rendered later.
      if (cTable.DisplayElements.Count - 1 == pi.BottomRow) {
        if (TableDescriptor.SummaryRows.Count != 0)
          bottomIndex = pi.BottomRow - TableDescriptor.SummaryRows.Count;
        else
          bottomIndex = pi.BottomRow;
      } else {
        bottomIndex = pi.BottomRow;
      }
      // EndIndex is the record index at bottomIndex, or 0 when that element is not a record, such
      // as a caption.
      Record rec = cTable.DisplayElements[bottomIndex].GetRecord();
      if (rec != null && ((Element)rec).Kind == DisplayElementKind.Record) {
        gTable.EndIndex = gTable.Records.IndexOf(rec);
      } else {
        gTable.EndIndex = 0;
      }
      // Every display element's parent table gets the same range.
      for (int i = 0; i < cTable.DisplayElements.Count; i++) {
        Element temp = cTable.DisplayElements[i];
        temp.ParentTable.StartIndex = gTable.StartIndex;
        temp.ParentTable.EndIndex = gTable.EndIndex;
      }

      // When grouped, j walks the summary descriptors in order and wraps around. With 2
      // descriptors, successive Summary elements map to descriptors 0, 1, 0, 1. Those that are
      // page-level are skipped.
      int j = 0;
      for (topIndex = pi.TopRow; topIndex <= bottomIndex; topIndex++) {
        Element e = cTable.DisplayElements[topIndex];
        if (gTable.TableDescriptor.GroupedColumns.Count > 0 && e.Kind == DisplayElementKind.Summary) {
          GridSummaryRowDescriptor gsrd = TableDescriptor.SummaryRows[j];
          j++;
          if (j == TableDescriptor.SummaryRows.Count)
            j = 0;

          if (gsrd.IsPageLevelSummary)
              continue;
        }

        // With EnsureSelection, the first record becomes current only if there is no current
        // element, the page changed, or the request is FILTER or GROUP_EXPAND. The flag is set
        // either way, so no later record is considered. Without EnsureSelection the flag stays
        // false, so selection is cleared again for every record row.
        if (!currentRecordFound && e.Kind == DisplayElementKind.Record) {
          if (EnsureSelection) {
            if (Table.CurrentElement == null || CurrentPage != pic.CurrentRecordPage
              || requestType == "FILTER" || this.requestType == "GROUP_EXPAND") {
              SetCurrentElement(e);
            }
            currentRecordFound = true;
          } else {
            ClearAllSelectedRecords();
            e.ParentTable.CurrentElement = null;
          }
        }

        TableRow row = CreateRowFromDisplayElement(e, topIndex, gTable, table);
        row.DataBind();
        RowDataBoundEventArgs rowDataBoundArgs = new RowDataBoundEventArgs(row, e);
        OnRowDataBound(rowDataBoundArgs);

        if (IsEditing && IsInlineFormEditMode() && e.Kind != DisplayElementKind.GroupFooter && e.ParentRecord == CurrentTable.CurrentRecord)
          RenderInlineForm(table, row);
      }
      
      // Renders the last SummaryRows.Count display elements at index Count - SummaryRows.Count +
      // j. With 20 elements and 2 rows, that is 18 and 19. Page-level summaries are skipped when
      // grouped. Otherwise the parent table's summaries are invalidated before the row is built.
      for (j = 0; j < TableDescriptor.SummaryRows.Count; j++) {
        GridSummaryRowDescriptor gsrd = TableDescriptor.SummaryRows[j];
        int skipCount = cTable.DisplayElements.Count - TableDescriptor.SummaryRows.Count + j;
        Element e = cTable.DisplayElements[skipCount];
        if (gsrd.IsPageLevelSummary) {
          if (TableDescriptor.GroupedColumns.Count > 0)
              continue;
          e.ParentTable.InvalidateSummariesTopDown();
          e.ParentTable.InvalidateSummariesBottomUp();
        }
        TableRow row = CreateRowFromDisplayElement(e, skipCount, gTable, table);
        row.DataBind();
        RowDataBoundEventArgs rowDataBoundArgs = new RowDataBoundEventArgs(row, e);
        OnRowDataBound(rowDataBoundArgs);
      }
      // On a page that is not full, a pixel height is moved to a MaxHeight attribute and the fixed
      // height is cleared. For example, 300px gives MaxHeight "300". A non-pixel height is simply
      // dropped.
      if (!pi.EndOfPageReached && tableScroller != null && !this.MaintainRowHeight) {
        if (tableScroller.Height.Type == UnitType.Pixel && tableScroller.Height.Value > 0) {
          tableScroller.Attributes["MaxHeight"] = ((int)tableScroller.Height.Value).ToString();
        }
        tableScroller.Height = Unit.Empty;
      }
    }

    /// <summary>
    /// With a pass-through grouping result, the count is the group's child count. Otherwise it
    /// counts only subgroups that have at least one filtered record.
    /// </summary>
    private int GetFilteredGroupsCount(Group group) {
      int result = 0;
      if (group.ParentTable.PassThroughGroupingResult != null) {
        result = group.GetChildCount();
      } else {
        foreach (Group group2 in group.Groups) {
          if (group2.GetFilteredRecordCount() > 0) {
            result++;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// On return, curDisplayElementIndex points at the last element this call consumed, and the
    /// caller's own increment moves past it. This is why each exit path steps the index back by
    /// one.
    /// </summary>
    private void ParseGroupsAndCreatePages(ChildTable cTable, Group group, ref int curDisplayElementIndex, PageInfoCollection pic) {
      // first is kept only when the element at the index belongs to this group. Otherwise
      // BeginGroup receives null and -1.
      Element first = cTable.DisplayElements[curDisplayElementIndex];
      Group cacheParentGroup = first.ParentGroup;
      if (cacheParentGroup != group)
        first = null;

      if (group.IsExpanded) {
        if (first != null) {
          pic.BeginGroup(group, first, curDisplayElementIndex);
        } else {
          pic.BeginGroup(group, null, -1);
        }

        // Once the collection reports enough pages, the group's contents are not walked, but
        // EndGroup still runs.
        if (!pic.HasGeneratedEnoughPages()) {
          // totalRecCounter counts units rather than elements: filtered subgroups or filtered
          // records, plus one each for a visible add-new record and a visible filter bar. For
          // example, 5 records plus a visible add-new row gives 6.
          int totalRecCounter = 0;
          bool groupContainsSubGroups = group.Groups.Count > 0;
          // adding empty record count to number of records
          bool isAddNewRecord = false;
          //for addnew record
          Record addNewRecord = group.FindAddNewRecord();
          if (addNewRecord != null) {
            isAddNewRecord = group.IsChildVisible(addNewRecord.ParentSection);
          }

          bool inlineFilterBarAdded = false;
          // If several filter bar sections exist, the visibility of the last one decides.
          foreach (Section section in group.Sections) {
            if (section is FilterBarSection) {
              inlineFilterBarAdded = group.IsChildVisible(section);
            }
          }

          if (groupContainsSubGroups == true) {
            totalRecCounter = GetFilteredGroupsCount(group) + (isAddNewRecord ? 1 : 0) + (inlineFilterBarAdded ? 1 : 0);
          } else {
            totalRecCounter = group.FilteredRecords.Count + (isAddNewRecord ? 1 : 0) + (inlineFilterBarAdded ? 1 : 0);
          }

          // The index skips past the caption rows. For an empty group it stops on the last caption
          // row and returns early, so EndGroup is not called.
          if (first != null) {
            if ((first is GridCaptionRow)) {
              int headerCount = ((GridCaptionRow)first).ParentElement.CaptionRows.Count;
              if (totalRecCounter == 0) {
                curDisplayElementIndex += headerCount - 1;
                return;
              } else {
                curDisplayElementIndex += headerCount;
              }
            }
            first = cTable.DisplayElements[curDisplayElementIndex];
            // Stacked header rows are passed to the collection as plain elements, then skipped in
            // the same way as caption rows.
            if ((first != null) && (first is GridStackedHeaderRow)) {
              int headerCount = ((GridStackedHeaderRow)first).ParentElement.StackedHeaderRows.Count;
              int tempDisplayElementIndex = curDisplayElementIndex;
              for (int stackedHeaderIndex = 0; stackedHeaderIndex < headerCount; stackedHeaderIndex++) {
                Element stackedHeadersElement = cTable.DisplayElements[tempDisplayElementIndex];
                pic.AddElement(stackedHeadersElement, tempDisplayElementIndex, false, false);
                tempDisplayElementIndex++;
              }
              if (totalRecCounter == 0) {
                curDisplayElementIndex += headerCount - 1;
                return;
              } else {
                curDisplayElementIndex += headerCount;
              }
            }
          }
          // i counts units consumed. With RowsPerRecord 2, a record spans two elements: the first
          // goes through AddElement, the second through AddRecord, and i rises by one.
          for (int i = 0; i < totalRecCounter; ) {
            Element temp = cTable.DisplayElements[curDisplayElementIndex];

            if (temp.Kind == DisplayElementKind.Record || temp.Kind == DisplayElementKind.AddNew) {
              for (int j = 0; j < TableDescriptor.RowsPerRecord - 1; j++) {
                pic.AddElement(temp, curDisplayElementIndex, false, false);
                curDisplayElementIndex++;
                temp = cTable.DisplayElements[curDisplayElementIndex];
              }
              pic.AddRecord(temp, curDisplayElementIndex);
              i++;
            } else if (temp.Kind == DisplayElementKind.Caption) {
              // The nested call consumes the whole subgroup and leaves the index on its last
              // element.
              ParseGroupsAndCreatePages(cTable, temp.ParentGroup, ref curDisplayElementIndex, pic);
              // A nested caption counts toward the total only when its group is a subgroup rather
              // than the child table itself.
              if (temp.ParentGroup != temp.ParentChildTable)
                i++;
            } else {
              // For other elements, a full page takes the trailing run via AddTrailingElements,
              // and the index steps back one so the increment below lands correctly.
              if (pic.IsCurrentPageFilled()) {
                AddTrailingElements(cTable, ref curDisplayElementIndex, pic);
                curDisplayElementIndex--;
              } else {
                for (int j = 0; j < TableDescriptor.RowsPerRecord - 1; j++) {
                  pic.AddElement(temp, curDisplayElementIndex, false, false);
                  curDisplayElementIndex++;
                  temp = cTable.DisplayElements[curDisplayElementIndex];
                }
                pic.AddElement(temp, curDisplayElementIndex, false, true);
                if (temp.Kind == DisplayElementKind.FilterBar) {
                  if (inlineFilterBarAdded == true)
                    i++;
                }
              }
            }

            curDisplayElementIndex++;
            // Stopping at the end of the list keeps the next read within DisplayElements.
            if (pic.HasGeneratedEnoughPages() || curDisplayElementIndex == cTable.DisplayElements.Count)
              break;
          }
          // Footers and similar elements after the contents are attached as trailing elements.
          AddTrailingElements(cTable, ref curDisplayElementIndex, pic);
          if (totalRecCounter > 0) {
            curDisplayElementIndex--;
          }
        }
        pic.EndGroup(group);
      } else {
        // A collapsed group contributes only its first element and the trailing elements after it.
        pic.AddElement(first, curDisplayElementIndex, false, true);
        curDisplayElementIndex++;
        AddTrailingElements(cTable, ref curDisplayElementIndex, pic);
        curDisplayElementIndex--;
      }
    }

    /// <summary>
    /// Consumes a consecutive run of elements that are not Record, Caption or AddNew, stopping at
    /// the end of the list. The index is left on the first element that is not consumed.
    /// </summary>
    private void AddTrailingElements(ChildTable cTable, ref int curDisplayElementIndex, PageInfoCollection pic) {
      while (cTable.DisplayElements.Count > curDisplayElementIndex && IsTrailingElement(cTable.DisplayElements[curDisplayElementIndex])) {
        pic.AddTrailingElement(cTable.DisplayElements[curDisplayElementIndex], curDisplayElementIndex);
        curDisplayElementIndex++;
      }
    }

    private bool IsTrailingElement(Element e) {
      if (e.Kind == DisplayElementKind.Record || e.Kind == DisplayElementKind.Caption || e.Kind == DisplayElementKind.AddNew)
        return false;
      return true;
    }

    /// <summary>
    /// An element counts as selected when its parent record is selected. With several rows per
    /// record, only the record's first GridRecordRow counts, so a record enters the selected list
    /// once.
    /// </summary>
    private bool IsSelectedRecord(Element e, GridTable gTable) {
      bool isSelected = false;
      if (e.ParentRecord != null && e.ParentRecord.IsSelected()) {
        isSelected = true;
        GridTableDescriptor desc = gTable.TableDescriptor;
        if (desc.RowsPerRecord > 1 && e is GridRecordRow) {
          GridRecordRow curRow = (GridRecordRow)e;
          if (curRow.ParentElement.RecordRows.IndexOf(curRow) != 0)
            isSelected = false;
        }
      }
      return isSelected;
    }

    /// <summary>
    /// The row is appended to the table before it is filled. Each kind gets its default height from
    /// gTable and cells from FillTableRowFromRowElement. NestedTable elements get no cells.
    /// </summary>
    private TableRow CreateRowFromDisplayElement(Element e, int rowIndex, GridTable gTable, Table table) {
      GridRow row = new GridRow(e, gTable, this, rowIndex);
      table.Rows.Add(row);
      gTable.GetTableCellStyle(rowIndex, -1);
      Element currentElement = CurrentTable.CurrentElement;
      if (this.IsSelectedRecord(e, gTable) && this.IsSelectionOn() && e.Kind != DisplayElementKind.GroupFooter) {
        this.visibleSelectedRows.Add(row);
      }
      if (e == currentElement)
        CurrentRow = row;
      switch (e.Kind) {
        case DisplayElementKind.Record:
        case DisplayElementKind.AddNew: {
            // The current record's row becomes CurrentRow and joins visibleSelectedRows even when
            // it is not selected, with no duplicate entry.
            if (e.ParentRecord == currentElement) {
              CurrentRow = row;
              if (!visibleSelectedRows.Contains(row)) {
                visibleSelectedRows.Add(row);
              }
            }

            row.Height = gTable.DefaultRecordRowHeight;
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.Caption: {
            if (e.ParentSection == currentElement || e.ParentGroup == currentElement)
              CurrentRow = row;
            // When paging is off, the top-level caption's paging text is cleared.
            if (e.GroupLevel == 0 && !IsPagingOn() && (e.ParentSection is GridCaptionSection)) {
              (e.ParentSection as GridCaptionSection).PagingCaptionText = null;
            }

            row.Height = gTable.DefaultCaptionRowHeight;
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.StackedHeader: {
            row.Height = gTable.DefaultColumnHeaderRowHeight;
            row.VerticalAlign = VerticalAlign.Middle;
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.ColumnHeader: {
            // Header rows get their height, top alignment and a HeaderList entry only when visible
            // columns exist.
            if (TableDescriptor.VisibleColumns.Count != 0) {
              row.Height = gTable.DefaultColumnHeaderRowHeight;
              gTable.HeaderList.Add(row);
              row.VerticalAlign = VerticalAlign.Top;
            }
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.GroupFooter:
        case DisplayElementKind.Empty: {
            row.Height = gTable.DefaultGroupFooterSectionHeight;
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.GroupPreview: {
            row.Height = gTable.DefaultGroupPreviewSectionHeight;

            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }
        case DisplayElementKind.RecordPreviewRow: {
            row.Height = gTable.DefaultRecordPreviewRowHeight;
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.Summary: {
            row.Height = gTable.DefaultSummaryRowHeight;

            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.GroupHeader: {
            row.Height = gTable.DefaultGroupHeaderSectionHeight;
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.None:
        case DisplayElementKind.FilterBar: {
            FillTableRowFromRowElement(row, e, gTable, rowIndex);
            break;
          }

        case DisplayElementKind.NestedTable: {
            break;
          }

        default:
          break;
      }

      this.ResolveRow(row);

      return row;
    }

    /// <summary>
    /// Click and mouseup client handlers are registered only for enabled rows that are not preview,
    /// summary, footer or header rows. Hover handlers also need AllowHover, plus a hover color or
    /// auto format, and are not added when printing.
    /// </summary>
    private void InitRowFromRowStyle(GridRow row, GridTableCellStyleInfo rowStyle) {
      row.BackColor = rowStyle.BackColor;
      if (rowStyle.Enabled) {
        if ((row.DisplayElement.Kind != DisplayElementKind.GroupPreview
          && row.DisplayElement.Kind != DisplayElementKind.Summary
          && row.DisplayElement.Kind != DisplayElementKind.GroupFooter
          && row.DisplayElement.Kind != DisplayElementKind.ColumnHeader
          && row.DisplayElement.Kind != DisplayElementKind.StackedHeader)) {

          Scripter.AddElementID(row.ClientID);
          Scripter.AddElementEvent(row.ClientID, "onclick", "EG_OnGRClick(event)", false);
          Scripter.AddElementEvent(row.ClientID, "onmouseup", "EG_OnGRMouseUp(event)", false);

          if (TableDescriptor.TableOptions.AllowHover) {
            if (TableDescriptor.TableOptions.RecordMouseHoverColor != Color.Empty || UseAutoFormat) {
              if (!m_bIsPrinting) {
                Scripter.AddElementEvent(row.ClientID, "onmouseover", "EG_OnGRMouseOver( event )", false);
                Scripter.AddElementEvent(row.ClientID, "onmouseout", "EG_OnGRMouseOut( event )", false);
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Initializes the group drop area.
    /// </summary>
    /// <param name="topLevelTable">The top level table.</param>
    /// <param name="gtable">The gtable.</param>
    private void InitializeGroupDropArea(Table topLevelTable, GridTable gtable) {
            TableRow seRow = new TableRow();
      // With no CSS class set, the area uses the drop-area back color and a HighlightText
      // foreground. Otherwise the class alone styles it.
      if (GroupDropAreaCssClass == String.Empty) {
        seRow.BackColor = GetGroupDropAreaBackColor();
      } else {
        seRow.CssClass = GroupDropAreaCssClass;
      }
      seRow.HorizontalAlign = HorizontalAlign.Justify;
      // The text is padded with a space on both sides before spaces are replaced.
      string grouptext = Syncfusion.Web.UI.WebControls.Grid.Grouping.Utils.ReplaceSpaces(" " + GroupDropAreaText + " ");

      TableCell seCell = new TableCell();
      seCell.ID = topLevelTable.ID + "td";
      string clientId = topLevelTable.ClientID + "td";
      if (!DesignTime) {
        Scripter.AddElementID(clientId);
        Scripter.AddElementEvent(clientId, "onselectstart", "return false;", false);
        seCell.Style.Add("-moz-user-select", "none");
      }
      seCell.BorderWidth = 0;
      seCell.HorizontalAlign = HorizontalAlign.Justify;

      Table grpHeadersTab = RenderUtils.CreateTable();
      if (GroupDropAreaCssClass == String.Empty) {
        grpHeadersTab.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.HighlightText);
      }
      seCell.Controls.Add(grpHeadersTab);
      grpHeadersTab.CellPadding = 3;


      AddGroupHeaderRows(grpHeadersTab, gtable, grouptext);
      // With a control height set, the row height is the sum of the group header row heights,
      // truncated to int. For example, 24.5 + 24.5 gives 49.
      if (this.Height != Unit.Empty) {
        double rows = 0;
        foreach (TableRow tempRow in grpHeadersTab.Rows) {
            rows += tempRow.Height.Value;
        }
        seRow.Height = (int)rows;
      }
      seRow.Cells.AddAt(0, seCell);
      // Spanning the visible column count stretches the drop area across the grid.
      seCell.ColumnSpan = GetVisibleColsCount(gtable);
      topLevelTable.Rows.Add(seRow);
    }
  }
}
