// Written from its callers: the grid's table (GridTable) and display elements. The table lays each display
// element out as a row of cells: column 0 is the row header, then one indent column per grouped column,
// then the visible columns; a group caption spans the columns right of its plus/minus button. For each
// cell it builds the cell style the control renders (kind of cell, value, text). These classes of the
// grid web control's own assembly are not among the files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Cells of a display element are addressed by column index. With two grouped columns,
    /// GetColumnIndentCount is 3, so visible column 0 sits at cell column 3. Every row index used
    /// here indexes the DisplayElements of ShownChildTable.
    /// </summary>
    public class GridTable : Table
    {
        public GridTable(GridEngine engine, GridTableDescriptor tableDescriptor) : base(engine, tableDescriptor) { }

        /// <summary>
        /// These members hide the base members and cast them to the grid types, so callers get
        /// GridEngine, GridTableDescriptor and GridTable without casting.
        /// </summary>
        public new GridEngine Engine => (GridEngine)base.Engine;
        public new GridTableDescriptor TableDescriptor => (GridTableDescriptor)base.TableDescriptor;
        /// <summary>
        /// Returns this table's own descriptor, the same object as TableDescriptor, not the
        /// descriptor of a parent table.
        /// </summary>
        public new GridTableDescriptor ParentTableDescriptor => TableDescriptor;
        public new GridTable RelationParentTable => (GridTable)base.RelationParentTable;

        /// <summary>
        /// Read from the engine on each access, so every table of one engine sees the same options.
        /// </summary>
        public GridTableOptionsStyleInfo TableOptions => Engine.TableOptions;

        /// <summary>The column header rows rendered for this table.</summary>
        public ArrayList HeaderList { get; } = new ArrayList();

        /// <summary>
        /// Only the column header row and caption row have their own height options. Summary rows,
        /// group header, footer and preview sections, and record preview rows all fall back to
        /// RecordRowHeight.
        /// </summary>
        public int DefaultRecordRowHeight => TableOptions.RecordRowHeight;
        public int DefaultColumnHeaderRowHeight => TableOptions.ColumnHeaderRowHeight;
        public int DefaultCaptionRowHeight => TableOptions.CaptionRowHeight;
        public int DefaultRowHeaderWidth => TableOptions.RowHeaderWidth;
        public int DefaultIndentWidth => TableOptions.IndentWidth;
        public int DefaultSummaryRowHeight => TableOptions.RecordRowHeight;
        public int DefaultGroupFooterSectionHeight => TableOptions.RecordRowHeight;
        public int DefaultGroupHeaderSectionHeight => TableOptions.RecordRowHeight;
        public int DefaultGroupPreviewSectionHeight => TableOptions.RecordRowHeight;
        public int DefaultRecordPreviewRowHeight => TableOptions.RecordRowHeight;

        /// <summary>
        /// A filtered child table, when set, takes precedence over the top-level group.
        /// </summary>
        private ChildTable ShownChildTable => FilteredChildTable ?? TopLevelGroup;

        /// <summary>The style of the cell at a row of the shown child table and a column.</summary>
        public GridTableCellStyleInfo GetTableCellStyle(int rowIndex, int colIndex)
            => CreateTableCellStyle(ShownChildTable.DisplayElements[rowIndex], rowIndex, colIndex);

        /// <summary>The style of a record's cell in the column that shows the given field.</summary>
        public GridTableCellStyleInfo GetTableCellStyle(Record record, string fieldName)
        {
            // IndexOf gives -1 when the record is not among the shown display elements, and that
            // -1 is passed on as the row index.
            int rowIndex = ShownChildTable.DisplayElements.IndexOf(record);
            int vc = -1;
            // There is no break, so when several visible columns map the same field the last one
            // wins. A visible column name missing from Columns yields null and never matches. The
            // comparison ignores case.
            for (int i = 0; i < TableDescriptor.VisibleColumns.Count; i++)
                if (string.Equals(TableDescriptor.Columns[TableDescriptor.VisibleColumns[i].Name]?.MappingName, fieldName, StringComparison.OrdinalIgnoreCase))
                    vc = i;
            // When no column matches, the column index becomes -1. GetTableCellType treats that
            // like column 0, so the record yields its row header style.
            return CreateTableCellStyle(record, rowIndex, vc < 0 ? -1 : TableDescriptor.GetColumnIndentCount() + vc);
        }

        /// <summary>
        /// The cell type is worked out first, then the column shown at colIndex. For a summary row
        /// with a column, the first summary column whose DisplayColumn (or DataMember when
        /// DisplayColumn is null) equals the column's mapping name is attached. It stays null when
        /// none matches.
        /// </summary>
        public GridTableCellStyleInfoIdentity CreateTableCellIdentity(Element element, int rowIndex, int colIndex)
        {
            GridTableCellType type = GetTableCellType(element, colIndex);
            var identity = new GridTableCellStyleInfoIdentity(this, element, rowIndex, colIndex, type, GetColumnDescriptorAt(element, colIndex));
            if (element is GridSummaryRow summary && identity.Column != null)
                identity.SummaryColumn = summary.SummaryRowDescriptor.SummaryColumns.Find(
                    s => string.Equals(s.DisplayColumn ?? s.DataMember, identity.Column.MappingName, StringComparison.OrdinalIgnoreCase));
            return identity;
        }

        /// <summary>Builds a cell's style from its identity and hands it to QueryCellStyleInfo handlers.</summary>
        public GridTableCellStyleInfo CreateTableCellStyle(Element element, int rowIndex, int colIndex)
        {
            // The steps must run in this order: identity, then the default content from FillStyle,
            // then the QueryCellStyleInfo event. Handlers therefore see the filled values and can
            // overwrite them. No event is raised for a null element.
            GridTableCellStyleInfoIdentity identity = CreateTableCellIdentity(element, rowIndex, colIndex);
            var style = new GridTableCellStyleInfo(identity);
            FillStyle(style, identity);
            if (element != null)
                Engine.RaiseQueryCellStyleInfo(new GridTableCellStyleInfoEventArgs(style));
            return style;
        }

        /// <summary>
        /// Maps each cell type to the control's cell type name and fills its text or value. Record
        /// field cells set no CellType and keep whatever the new style holds.
        /// </summary>
        private void FillStyle(GridTableCellStyleInfo style, GridTableCellStyleInfoIdentity id)
        {
            Element e = id.DisplayElement;
            switch (id.TableCellType)
            {
                case GridTableCellType.TopLeftHeaderCell:
                    style.CellType = "Header";
                    break;
                case GridTableCellType.RowHeaderCell:
                case GridTableCellType.RecordRowHeaderCell:
                case GridTableCellType.AlternateRecordRowHeaderCell:
                case GridTableCellType.GroupCaptionRowHeaderCell:
                case GridTableCellType.SummaryRowHeaderCell:
                    style.CellType = "RowHeaderCell";
                    break;
                case GridTableCellType.GroupIndentCell:
                    style.CellType = "IndentCell";
                    break;
                case GridTableCellType.GroupCaptionPlusMinusCell:
                    style.CellType = "PushButton";
                    // Shows "-" when the caption's group is expanded, and "+" when it is collapsed
                    // or the caption has no group.
                    style.Description = e.ParentGroup != null && e.ParentGroup.IsExpanded ? "-" : "+";
                    break;
                case GridTableCellType.GroupCaptionCell:
                    style.CellType = "Static";
                    style.Text = GetCaptionText(e);
                    break;
                case GridTableCellType.ColumnHeaderCell:
                    style.CellType = "ColumnHeaderCell";
                    style.Text = id.Column?.HeaderText ?? string.Empty;
                    break;
                case GridTableCellType.RecordFieldCell:
                case GridTableCellType.AlternateRecordFieldCell:
                    // The value is read by the column's mapping name. A cell with no column, or
                    // whose element yields no record, is left without a value.
                    Record r = e.GetRecord();
                    if (id.Column != null && r != null)
                    {
                        FieldDescriptor fd = id.Column.FieldDescriptor;
                        // When no field descriptor maps the column, CellValueType becomes null and
                        // ReadOnly is not touched.
                        style.CellValueType = fd?.FieldPropertyType;
                        style.CellValue = r.GetValue(id.Column.MappingName);
                        // ReadOnly is only ever set to true here, never cleared.
                        if (fd != null && fd.ReadOnly)
                            style.ReadOnly = true;
                    }
                    break;
                case GridTableCellType.SummaryFieldCell:
                    style.CellType = "Static";
                    // The summary is computed over the filtered records of the element's group. It
                    // falls back to the table's filtered records when there is no group, and gives
                    // empty text when no summary column was matched.
                    style.Text = id.SummaryColumn?.GetDisplayText(e.ParentGroup?.FilteredRecords ?? (IEnumerable)FilteredRecords) ?? string.Empty;
                    break;
                case GridTableCellType.SummaryTitleCell:
                    style.CellType = "Static";
                    // Cells that reach this case without being a GridSummaryRow get empty text.
                    style.Text = (e as GridSummaryRow)?.SummaryRowDescriptor.Title ?? string.Empty;
                    break;
                default:
                    style.CellType = "Static";
                    break;
            }
        }

        /// <summary>
        /// Returns empty text for a caption outside any group. A paging caption text on the caption
        /// section overrides the engine's caption format for the group.
        /// </summary>
        private string GetCaptionText(Element caption)
        {
            Group g = caption.ParentGroup;
            if (g == null)
                return string.Empty;
            var section = caption.ParentSection as CaptionSection;
            if (section?.PagingCaptionText != null)
                return section.PagingCaptionText;
            return GridEngine.GetGroupCaptionDisplayText(g, Engine.GetGroupOptions(g).CaptionText, Engine);
        }

        /// <summary>The level of the group a caption belongs to: 0 for the table's own caption.</summary>
        private static int CaptionLevel(Element e) => e.ParentGroup is ChildTable ? 0 : e.ParentGroup?.GroupLevel ?? 0;

        /// <summary>
        /// For a caption at group level 2, column 0 is its row header, column 1 an indent, column 2
        /// the plus/minus button and columns 3 and up the caption cell. A level-0 caption is a
        /// caption cell in every column, column 0 included, because that test runs before the
        /// column-0 test.
        /// </summary>
        private GridTableCellType GetTableCellType(Element e, int col)
        {
            if (e == null)
                return GridTableCellType.EmptyCell;
            int indent = TableDescriptor.GetColumnIndentCount();
            DisplayElementKind kind = e.Kind;
            if (kind == DisplayElementKind.Caption)
            {
                int level = CaptionLevel(e);
                if (level == 0 || col > level)
                    return GridTableCellType.GroupCaptionCell;
                if (col <= 0)
                    return GridTableCellType.GroupCaptionRowHeaderCell;
                return col == level ? GridTableCellType.GroupCaptionPlusMinusCell : GridTableCellType.GroupIndentCell;
            }
            // For all other elements, column 0 and any negative column index are the row header
            // column.
            if (col <= 0)
            {
                switch (kind)
                {
                    case DisplayElementKind.ColumnHeader:
                    case DisplayElementKind.StackedHeader:
                        return GridTableCellType.TopLeftHeaderCell;
                    case DisplayElementKind.Record:
                        return IsAlternate(e) ? GridTableCellType.AlternateRecordRowHeaderCell : GridTableCellType.RecordRowHeaderCell;
                    case DisplayElementKind.Summary:
                        return GridTableCellType.SummaryRowHeaderCell;
                    default:
                        return GridTableCellType.RowHeaderCell;
                }
            }
            // In a summary row, indent columns at or beyond its group level are empty. With indent
            // 3 and a summary at GroupLevel 1, column 1 (0 < 1) is an indent and column 2 (1 >= 1)
            // is a summary empty cell.
            if (col < indent)
                return kind == DisplayElementKind.Summary && col - 1 >= e.GroupLevel ? GridTableCellType.SummaryEmptyCell : GridTableCellType.GroupIndentCell;
            switch (kind)
            {
                case DisplayElementKind.ColumnHeader:
                    return GridTableCellType.ColumnHeaderCell;
                case DisplayElementKind.StackedHeader:
                    return GridTableCellType.StackedHeaderCell;
                case DisplayElementKind.Record:
                    return IsAlternate(e) ? GridTableCellType.AlternateRecordFieldCell : GridTableCellType.RecordFieldCell;
                case DisplayElementKind.Summary:
                    // A non-empty title claims the first visible column, even if a summary is
                    // defined for it. Other columns are summary field cells only when a summary
                    // column names them by DisplayColumn or DataMember, ignoring case.
                    GridColumnDescriptor column = GetColumnDescriptorAt(e, col);
                    // Any element of Summary kind must be a GridSummaryRow here, or the cast
                    // throws InvalidCastException.
                    var row = (GridSummaryRow)e;
                    if (col == indent && row.SummaryRowDescriptor.Title.Length > 0)
                        return GridTableCellType.SummaryTitleCell;
                    return column != null && row.SummaryRowDescriptor.SummaryColumns.Exists(
                        s => string.Equals(s.DisplayColumn ?? s.DataMember, column.MappingName, StringComparison.OrdinalIgnoreCase))
                        ? GridTableCellType.SummaryFieldCell : GridTableCellType.SummaryEmptyCell;
                case DisplayElementKind.NestedTable:
                    return GridTableCellType.NestedTableCell;
                default:
                    return GridTableCellType.EmptyCell;
            }
        }

        /// <summary>
        /// Records at odd positions among their group's filtered records are alternate: positions
        /// 1, 3, 5 are alternate, and 0, 2, 4 are not. A record without a group is not alternate,
        /// and neither is one missing from the list, since -1 % 2 is -1 in C#.
        /// </summary>
        private static bool IsAlternate(Element e)
        {
            Record r = e.GetRecord();
            Group g = r?.ParentGroup;
            return g != null && g.FilteredRecords.IndexOf(r) % 2 == 1;
        }

        /// <summary>The cells a caption spans: from its first caption column to the last column; null for other cells.</summary>
        public GridRangeInfo GetCoveredRange(int rowIndex, int colIndex)
        {
            // Only caption rows span cells; every other row returns null.
            Element e = ShownChildTable.DisplayElements[rowIndex];
            if (e == null || e.Kind != DisplayElementKind.Caption)
                return null;
            int level = CaptionLevel(e);
            int last = TableDescriptor.GetColCount() - 1;
            // The span starts right of the plus/minus button. With two grouped columns and four
            // visible columns, GetColCount is 7, so a level-2 caption covers columns 3 to 6. A
            // level-0 caption covers columns 0 to 6. Columns left of the span return null, so
            // indent and button cells stay separate. This matches the col > level rule in
            // GetTableCellType.
            int left = level == 0 ? 0 : level + 1;
            return colIndex >= left ? GridRangeInfo.Cells(rowIndex, left, rowIndex, last) : null;
        }

        /// <summary>The column shown at a cell, null for row header and indent cells.</summary>
        public GridColumnDescriptor GetColumnDescriptorAt(Element element, int colIndex)
        {
            // With an indent count of 3, cell column 4 maps to visible column 1. The column is
            // then looked up in Columns by name, ignoring case, and is null when no column carries
            // that name.
            int vc = colIndex - TableDescriptor.GetColumnIndentCount();
            GridVisibleColumnDescriptorCollection visible = TableDescriptor.VisibleColumns;
            return vc >= 0 && vc < visible.Count ? TableDescriptor.Columns[visible[vc].Name] : null;
        }
    }

    public class GridChildTable : ChildTable
    {
        public GridChildTable(Table table) : base(table) { }
        public new GridEngine Engine => (GridEngine)base.Engine;
        public new GridTable ParentTable => (GridTable)base.ParentTable;
        /// <summary>
        /// True only when there are neither filtered records nor groups.
        /// </summary>
        public bool IsEmpty => FilteredRecords.Count == 0 && Groups.Count == 0;
    }

    public class GridGroup : Group
    {
        public GridGroup(Table table, Group parent) : base(table, parent) { }
    }

    public class GridRecord : Record
    {
        public GridRecord(Table table, object data, int sourceIndex) : base(table, data, sourceIndex) { }

        /// <summary>The rows of a record laid out over several rows (one per row).</summary>
        public List<GridRecordRow> RecordRows { get; } = new List<GridRecordRow>();
    }

    /// <summary>One row of a record laid out over several rows.</summary>
    public class GridRecordRow : Element
    {
        public GridRecordRow(GridRecord parent) : base(parent) { }
        /// <summary>
        /// Reports Record kind, so GetTableCellType lays each row of a multi-row record out like a
        /// record row.
        /// </summary>
        public override DisplayElementKind Kind => DisplayElementKind.Record;
        public new GridRecord ParentElement => (GridRecord)base.ParentElement;
    }

    public class GridCaptionSection : CaptionSection
    {
        public GridCaptionSection(Group parent) : base(parent) { }
    }

    public class GridCaptionRow : CaptionRow
    {
        public GridCaptionRow(CaptionSection parent) : base(parent) { }
        public CaptionSection GetCaptionSection() => ParentElement;
    }

    public class GridSummaryRow : SummaryRow
    {
        /// <summary>
        /// The descriptor is fixed at construction. GridTable reads its title and summary columns
        /// to type and fill the row's cells.
        /// </summary>
        public GridSummaryRow(SummarySection parent, GridSummaryRowDescriptor descriptor) : base(parent) { SummaryRowDescriptor = descriptor; }
        public GridSummaryRowDescriptor SummaryRowDescriptor { get; }
    }

    public class GridNestedTable : NestedTable
    {
        public GridNestedTable(Record parent, GridChildTable childTable) : base(parent, childTable) { }
        public new GridChildTable ChildTable => (GridChildTable)base.ChildTable;
    }

    /// <summary>The section holding a group's stacked header rows.</summary>
    public class GridStackedHeaderSection : Section
    {
        public GridStackedHeaderSection(Group parent) : base(parent) { }
        public List<GridStackedHeaderRow> StackedHeaderRows { get; } = new List<GridStackedHeaderRow>();
        /// <summary>
        /// The section's display elements are exactly the StackedHeaderRows list, so adding to or
        /// removing from the list changes the rows shown.
        /// </summary>
        protected override IEnumerable<Element> GetDisplayElements() => StackedHeaderRows;
    }

    public class GridStackedHeaderRow : Element
    {
        public GridStackedHeaderRow(GridStackedHeaderSection parent) : base(parent) { }
        /// <summary>
        /// Stacked header rows get the top-left header cell at column 0, indent cells across the
        /// grouped columns and stacked header cells over the visible columns.
        /// </summary>
        public override DisplayElementKind Kind => DisplayElementKind.StackedHeader;
        public new GridStackedHeaderSection ParentElement => (GridStackedHeaderSection)base.ParentElement;
    }

    /// <summary>A section that shows nothing.</summary>
    public class GridHiddenSection : Section
    {
        public GridHiddenSection(Group parent) : base(parent) { }
        /// <summary>
        /// Yields no elements, so the section adds no rows to the display.
        /// </summary>
        protected override IEnumerable<Element> GetDisplayElements() { yield break; }
    }

    public class GridQueryCaptionTextEventArgs : EventArgs
    {
        public GridQueryCaptionTextEventArgs(Group group) { Group = group; }
        public Group Group { get; }

        /// <summary>Text shown as the group's record count; null keeps the counted records.</summary>
        public string QueryCaptionText { get; set; }
    }
}
