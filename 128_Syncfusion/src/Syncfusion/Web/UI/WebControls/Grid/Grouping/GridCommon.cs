/*
 * Builds string keys that identify grid tables, groups, records, column headers and buttons inside
 * rendered element ids, and resolves those keys back to engine objects. Table keys join relation
 * names from the root down with '+'. Element keys join per-level ids from the top group down with
 * '^'. Header keys append a tag such as ~CH~ and the column index. GetTableKey and
 * GetTableElementKey are the counterparts of GetTableFromKey and GetTableElementFromKey, so the
 * formats on both sides must change together. RenderUtils adds the cells, nested tables, select
 * boxes and spacer rows used while rendering.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Collections;
using Syncfusion.Grouping;
using Syncfusion.Web;
using System.Web.UI.WebControls;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.AjaxMode;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    internal class Utils
    {
        /// <summary>
        /// Marks the root table in table keys and the top-level group in element keys.
        /// </summary>
        public static readonly string TopGroupTag = "_TOPGROUP_";
        /// <summary>
        /// Prefix for a nested table's position among its parent record's nested tables.
        /// </summary>
        private static readonly string NestedTableTag = "_NT_";

        public static string GetColumnHeaderKey(Element elem, GridColumnDescriptor gcd)
        {
            return GetHeaderKeyInternal(elem, gcd, "~CH~");
        }

        public static string GetGroupHeaderKey(GridTable table, GridColumnDescriptor gcd)
        {
            return GetHeaderKeyInternal(table, gcd, "~GH~");
        }

        public static string GetGroupButtonKey(GridTable table, GridColumnDescriptor gcd)
        {
            return GetHeaderKeyInternal(table, gcd, "~GB~");
        }

        public static string GetDragHeaderKey(GridTable table, GridColumnDescriptor gcd)
        {
            return GetHeaderKeyInternal(table, gcd, "~DH~");
        }

        /// <summary>
        /// Walks from the given table up through RelationParentTable, prepending each level's
        /// relation name, or TopGroupTag at the root. Example: a table reached from the root by
        /// relation Orders gives _TOPGROUP_+Orders, and one further level by Items gives
        /// _TOPGROUP_+Orders+Items.
        /// </summary>
        public static string GetTableKey(GridTable table)
        {
            GridTable gt = table;
            string id = string.Empty;
            do
            {
                string s = string.Empty;
                GridRelationDescriptor relation = gt.TableDescriptor.ParentRelation;
                if (relation == null)
                {
                    s = TopGroupTag;
                }
                else
                {
                    s = relation.Name;
                }
                if (id != string.Empty)
                {
                    id = s + "+" + id;
                }
                else
                {
                    id = s;
                }
                gt = gt.RelationParentTable as GridTable;
            }
            while (gt != null);

            return id;
        }

        /// <summary>
        /// The first segment is skipped because gtable is taken as the root. Each later segment is
        /// looked up by relation name in RelatedTables, and a missing relation ends the walk with
        /// null. Only '+' splits, so a prefix such as _TOPGROUP_^3+Orders still resolves, since its
        /// first segment is ignored.
        /// </summary>
        public static GridTable GetTableFromKey(string tableKey, GridTable gtable)
        {
            // first element is the top level table
            char[] separators = new char[1] { '+' };
            string[] relKeys = tableKey.Split(separators);
            GridTable gt = gtable;
            for (int i = 1; i < relKeys.Length; i++)
            {
                string relKey = relKeys[i];
                gt = gt.RelatedTables[relKey] as GridTable;
                if (gt == null)
                {
                    break;
                }
            }

            return gt;
        }

        public static int ConvertColumnsIndexToVisibleColumnsIndex(int colIndex, GridTableDescriptor gtd)
        {
            // The column at colIndex is mapped by its name into VisibleColumns. An index at or
            // past the column count throws ArgumentException.
            if (colIndex >= gtd.Columns.Count)
            {
                throw new ArgumentException("colIndex specified is invalid.", "colIndex");
            }

            string colName = gtd.Columns[colIndex].Name;
            return gtd.VisibleColumns.Find(colName);
        }
        public static GridColumnDescriptor GetColumnFromKey(string key, GridTable gtable, out GridTable sortTable, out bool colHeader)
        {
            // The key must contain ~CH~, ~GH~ or ~GB~, and colHeader is true only for ~CH~. All
            // three tags are four characters long, so the length of ~CH~ locates the column number
            // for each. Example: _TOPGROUP_~GH~3 gives the root table, colHeader false and
            // descriptor column 3. If the table cannot be resolved, the column is null.
            int index = key.IndexOf("~CH~");
            colHeader = true;
            if (index == -1)
            {
                index = key.IndexOf("~GH~");
                if (index == -1)
                {
                    index = key.IndexOf("~GB~");
                }
                colHeader = false;
            }

            string tableKey = key.Substring(0, index);
            int col = int.Parse(key.Substring(index + "~CH~".Length));

            sortTable = GetTableFromKey(tableKey, gtable);
            if (sortTable != null)
            {
                return sortTable.TableDescriptor.Columns[col];
            }
            return null;


        }
        public static string GetStackedHeaderKey(Element elem, GridTableCellStyleInfo style)
        {
            // Finds the stacked header's position by the cell value's text within its collection.
            // The key is then built like a header key, ending in ~STH~ and that position.
            return GetSHeaderKeyInternal(elem, style.TableCellIdentity.StackedHeader.Collection.Find(style.CellValue.ToString()));
        }
        public static string GetSHeaderKeyInternal(Element elem, int index)
        {
            GridTable gridTable;
            string key;
            if (elem.ParentTable != null)
            {
                gridTable = elem.ParentTable as GridTable;
                key = GetTableKey(gridTable);
                string diff = string.Empty;
                int k = key.IndexOf("+");
                if (k != -1)
                {
                    diff = key.Substring(k);
                }
                key = GetTableElementKey(elem.ParentGroup) + diff;
            }
            else
            {
                gridTable = elem as GridTable;
                key = GetTableKey(gridTable);
            }
            return key + "~STH~" + index;
        }

        public static string GetTableElementKey(object tableElement)
        {
            // Builds the key recursively: each kind of element contributes its own id, names a
            // parent, and gets that parent's key prefixed with '^'. ChildTable is tested before
            // Group. A root child table gives TopGroupTag, and a nested one gives _NT_ plus its
            // position. A group gives its position among its siblings, a record gives GetRecordId,
            // and anything else gives an empty key. Example: the record with id 7 in the second
            // subgroup of the top group gives _TOPGROUP_^1^7.
            string elementKey = string.Empty;
            object parent = null;
            if (tableElement is ChildTable)
            {
                ChildTable c = tableElement as ChildTable;
                if (c.ParentNestedTable != null)
                {
                    elementKey = NestedTableTag + c.ParentNestedTable.ParentRecord.NestedTables.IndexOf(c.ParentNestedTable);

                    GridChildTable gc = c as GridChildTable;
                    Record correntParent = gc.Engine.ParentControl.CorrectParentRecord;
                    // The parent record is the parent control's CorrectParentRecord when that
                    // record lies in the same table as the nested table's own parent record.
                    // Otherwise it is that own parent record.
                    if (correntParent != null && correntParent.ParentTable == c.ParentNestedTable.ParentRecord.ParentTable)
                    {
                        parent = correntParent;
                    }
                    else
                    {
                        parent = c.ParentNestedTable.ParentRecord;
                    }
                }
                else
                {
                    elementKey = TopGroupTag;
                }
            }
            else if (tableElement is Group)
            {
                Group g = tableElement as Group;
                elementKey = GetGroupId(g);
                parent = g.ParentGroup;
            }
            else if (tableElement is Record)
            {
                Record r = tableElement as Record;
                elementKey = GetRecordId(r);
                parent = r.ParentGroup;
            }

            string parentKey = string.Empty;
            if (parent != null)
            {
                parentKey = GetTableElementKey(parent);
            }
            if (parentKey != string.Empty)
            {
                elementKey = parentKey + "^" + elementKey;
            }

            return elementKey;
        }
        public static GridColumnDescriptor GetColumn(string colName, ChildTable table)
        {
            // Looks in the table's own descriptor first, then in the descriptors of its direct
            // subgroups' tables, taking the first match. Returns null when none of them has the
            // column.
            Group top = table as Group;
            GridColumnDescriptor gcd = null;
            if (((GridTableDescriptor)top.ParentTable.TableDescriptor).Columns.Contains(colName))
            {
                gcd = ((GridTableDescriptor)top.ParentTable.TableDescriptor).Columns[colName];
            }
            else if (top.Groups.Count > 0)
            {
                foreach (Group grp in top.Groups)
                {
                    if (((GridTableDescriptor)grp.ParentTable.TableDescriptor).Columns.Contains(colName))
                    {
                        gcd = ((GridTableDescriptor)grp.ParentTable.TableDescriptor).Columns[colName];
                        break;
                    }
                }
            }
            return gcd;

        }
        public static object GetTableElement(string activeElement, GridTable table)
        {
            string renderId;
            string elemType;
            int level;
            string key;
            // Only the key part of the element id is used to resolve the element.
            ParseElementId(activeElement, out renderId, out elemType, out level, out key);

            return GetTableElementFromKey(key, table);
        }

        public static object GetTableElementFromKey(string key, GridTable gtable)
        {
            // first element is the top level group
            char[] separators = new char[1] { '^' };
            string[] minorKeys = key.Split(separators);

            object tableElement = gtable;

            foreach (string minorKey in minorKeys)
            {
                bool found = false;

                if (tableElement is Syncfusion.Grouping.Table)
                {
                    Syncfusion.Grouping.Table t = tableElement as Syncfusion.Grouping.Table;
                    if (minorKey.Equals(Utils.TopGroupTag))
                    {
                        found = true;
                        tableElement = t.TopLevelGroup;
                    }
                }
                else if (tableElement is Group)
                {
                    Group g = tableElement as Group;

                    if (g.Groups.Count > 0)
                    {
                        foreach (Group gg in g.Groups)
                        {
                            if (Utils.GetGroupId(gg).Equals(minorKey))
                            {
                                found = true;
                                tableElement = gg;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (Record r in g.FilteredRecords)
                        {
                            if (Utils.GetRecordId(r).Equals(minorKey))
                            {
                                found = true;
                                tableElement = r;
                                break;
                            }
                        }
                    }

                    // A segment that names a column returns that column descriptor at once, and
                    // any later segments are ignored.
                    if (!found)
                    {
                        GridColumnDescriptor gcd = ((GridTableDescriptor)g.ParentTable.TableDescriptor).Columns[minorKey];
                        if (gcd != null)
                        {
                            found = true;
                            tableElement = gcd;
                            break;
                        }
                    }

                    // A segment still unmatched is compared with the first record of each
                    // AddNewRecordSection; this is how the #ADDNEW ids built by GetRecordId are
                    // found again.
                    if (!found)
                    {
                        foreach (Section section in g.Sections)
                        {
                            if (section is AddNewRecordSection)
                            {
                                Record r = (section as AddNewRecordSection).Records[0] as Record;
                                if (Utils.GetRecordId(r).Equals(minorKey))
                                {
                                    found = true;
                                    tableElement = r;
                                }
                            }
                        }
                    }
                }
                else if (tableElement is Record)
                {
                    Record r = tableElement as Record;
                    if (minorKey.IndexOf(NestedTableTag) == 0)
                    {
                        // Example: _NT_1 parses to 1 and selects the record's second nested table,
                        // provided the record has at least two.
                        string index = minorKey.Substring(NestedTableTag.Length);
                        int ind = int.Parse(index);
                        if (r.NestedTables.Count > ind)
                        {
                            found = true;
                            tableElement = r.NestedTables[ind].ChildTable;
                        }
                    }
                }

                if (!found)
                {
                    tableElement = null;
                    break;
                }
            }

            return tableElement;
        }
        public static string GetRecordId(Record r)
        {
            // Add-new records that have a parent child table get an id based on their
            // display position instead of their source index.
            if (r.Kind == DisplayElementKind.AddNewRecord && r.ParentChildTable != null)
            {
                // Example: an add-new record at display position 4 gets the id #ADDNEW4#.
                int idx = r.ParentChildTable.DisplayElements.IndexOf(r);
                return "#ADDNEW" + idx.ToString() + "#";
            }

            return r.GetSourceIndex().ToString();
        }

        public static void ParseElementId(string elementId, out string renderId, out string elemType, out int level, out string key)
        {
            // Splits on '~' and requires exactly four parts: render id, element type, level and
            // key. Any other count sets the strings to null and the level to -1, so a key that
            // itself contains '~' counts as malformed. Example: a~b~2~_TOPGROUP_^3*R1 gives level
            // 2 and key _TOPGROUP_^3, with the text from *R on dropped.
            char[] separators = new char[1] { '~' };
            string[] keys = elementId.Split(separators);
            if (keys.Length == 4)
            {
                renderId = keys[0];
                elemType = keys[1];
                level = int.Parse(keys[2]);
                key = keys[3];

                int idx = key.IndexOf("*R");
                if (idx != -1)
                {
                    key = key.Substring(0, idx);
                }

            }
            else
            {
                renderId = null;
                elemType = null;
                level = -1;
                key = null;
            }
        }

        internal static string StripUnderline(string str)
        {
            // These three helpers return null unchanged. ReplaceSpaces turns each space into a
            // non-breaking space entity.
            return str != null ? str.Replace("_", string.Empty) : str;
        }

        internal static string StripColon(string str)
        {
            return str != null ? str.Replace(":", string.Empty) : str;
        }

        internal static string ReplaceSpaces(string str)
        {
            return str != null ? str.Replace(" ", "&nbsp;") : str;
        }

        internal static string InternalGetGroupId(Group group)
        {
            // Joins the group's category keys with '#' and puts no separator before the first;
            // keys US and 5 give US#5.
            string groupId = string.Empty;

            object[] categories = group.CategoryKeys as object[];

            foreach (object o in categories)
            {
                if (groupId != string.Empty)
                {
                    groupId += "#";
                }
                groupId += o.ToString();
            }
            return groupId;
        }
        private static string GetGroupId(Group group)
        {
            // Group ids are positions among the parent's subgroups. A key built before groups are
            // added, removed or reordered can therefore resolve to a different group.
            return group.ParentGroup.Groups.IndexOf(group).ToString();
        }
        private static string GetHeaderKeyInternal(Element elem, GridColumnDescriptor gcd, string headerTag)
        {
            // For an element inside a table, the prefix is its parent group's element key followed
            // by the table key from its first '+' onward; for a root table that part is empty.
            // Otherwise elem itself is taken as the table. Example: group key _TOPGROUP_^3^_NT_0,
            // table key _TOPGROUP_+Orders, tag ~CH~ and column index 2 give
            // _TOPGROUP_^3^_NT_0+Orders~CH~2.
            GridTable gridTable;
            string key;
            if (elem.ParentTable != null)
            {
                gridTable = elem.ParentTable as GridTable;
                key = GetTableKey(gridTable);
                string diff = string.Empty;
                int k = key.IndexOf("+");
                if (k != -1)
                {
                    diff = key.Substring(k);
                }
                key = GetTableElementKey(elem.ParentGroup) + diff;
            }
            else
            {
                gridTable = elem as GridTable;
                key = GetTableKey(gridTable);
            }
            return key + headerTag + gcd.index;
        }
    }

    internal class RenderUtils
    {
        public static void AddHiddenElementAttributes(HtmlTextWriter writer)
        {
            // These style attributes are queued on the writer, so they apply to the next tag
            // begun: absolute position, z-index 10000 and hidden.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "10000");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
        }
        public static System.Web.UI.WebControls.Table CreateTableInsideRow(TableRow tableRow)
        {
            // Adds one cell with ColumnSpan 100 and nests a new borderless table in it. The code
            // then addresses Cells[0], so the row must start with no cells.
            tableRow.Cells.Add(new TableCell());
            tableRow.Cells[0].ColumnSpan = 100;
            System.Web.UI.WebControls.Table table = RenderUtils.CreateTable();
            tableRow.Cells[0].Controls.Add(table);
            return table;
        }
        public static System.Web.UI.WebControls.Table CreateTable()
        {
            return new System.Web.UI.WebControls.Table()
            {
                CellPadding = 0,
                CellSpacing = 0,
                BorderWidth = 0,
                GridLines = GridLines.None
            };
        }
        public static void AddComboBoxToCell(TableCell cell,
            bool enabled,
            ArrayList values,
            ArrayList displayStrings,
            int selectedValue,
            string clickHandler,
            Style style,
            string css,
            short tabIndex)
        {

            // Options come from parallel lists, so displayStrings needs at least values.Count
            // entries. selectedValue is a position rather than a value, and a position outside the
            // list marks no option as selected. A tabIndex of 0 leaves the tab index unset, and
            // the onchange handler is attached only when enabled.
            WebControl comboBox = new WebControl(HtmlTextWriterTag.Select);
            if (tabIndex != 0)
                comboBox.TabIndex = tabIndex;

            cell.Controls.Add(comboBox);

            if (enabled)
            {
                comboBox.Attributes.Add("onchange", clickHandler);
            }

            for (int i = 0; i < values.Count; i++)
            {
                WebControl comboItem = new WebControl(HtmlTextWriterTag.Option);
                comboBox.Controls.Add(comboItem);
                comboItem.Attributes.Add("value", values[i].ToString());
                if (i == selectedValue)
                {
                    comboItem.Attributes.Add("selected", "selected");
                }

                comboItem.Controls.Add(new LiteralControl(displayStrings[i].ToString()));
            }

            // MergeStyle copies only the style properties that the select box has not already set.
            comboBox.MergeStyle(style);

            if (css != string.Empty && css != null)
            {
                comboBox.CssClass = css;
            }
        }

        public static TableCell AddIndentCellToRow(TableRow row, Unit indentWidth)
        {
            // An empty width adds no cell and returns null, so callers must handle a null result.
            if (indentWidth != Unit.Empty)
            {
                TableCell cell = new TableCell();
                row.Cells.Add(cell);
                cell.Width = indentWidth;
                return cell;
            }
            return null;
        }
        public static TableCell AddCellToRow(TableRow row)
        {
            TableCell cell = new TableCell();
            row.Cells.Add(cell);
            return cell;
        }
        public static WebControl AddEditControlToCell(TableCell cell)
        {
            WebControl edit = new WebControl(HtmlTextWriterTag.Input);
            cell.Controls.Add(edit);
            return edit;
        }
        public static void CreateIndentBetweenRows(System.Web.UI.WebControls.Table table, Unit height)
        {
            // Adds a full-width spacer row whose single cell spans 100 columns. The cell gets the
            // height only for non-percentage units, and percentage heights stay on the row alone.
            TableRow row = new TableRow();
            row.Height = height;
            row.Width = Unit.Percentage(100);
            row.Cells.Add(new TableCell());
            row.Cells[0].ColumnSpan = 100;
            if (height.Type != UnitType.Percentage)
            {
                row.Cells[0].Height = height;
            }
            table.Rows.Add(row);
        }
    }
}
