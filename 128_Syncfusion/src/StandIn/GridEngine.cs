// Written from its callers: the grid's engine (GridEngine), the factory the control gets it from, and the
// look-and-feel settings it saves and loads. The engine binds the grouping engine to the grid: it makes
// the grid's element types, keeps the table and group options and the appearance, and reports the
// table's changes to the control it belongs to. These classes of the grid web control's own assembly are
// not among the files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class GridEngine : Engine
    {
        private GridTableOptionsStyleInfo tableOptions;
        private GridGroupOptionsStyleInfo topLevelGroupOptions;
        private GridGroupOptionsStyleInfo childGroupOptions;
        private GridGroupOptionsStyleInfo nestedTableGroupOptions;
        private GridTableBaseStyleCollection baseStyles;
        private GridModel tableModel;

        public GridEngine() { }

        /// <summary>The control that shows this engine's table; it receives the table's notifications.</summary>
        [XmlIgnore]
        public GridGroupingControl ParentControl { get; private set; }

        public void SetParentControl(GridGroupingControl control) => ParentControl = control;

        protected override ITableEventsTarget EventsTarget => ParentControl;

        public new GridTableDescriptor TableDescriptor => (GridTableDescriptor)base.TableDescriptor;

        public new GridTable Table => (GridTable)base.Table;

        public GridTableCellAppearance Appearance => TableDescriptor.Appearance;

        public GridTableOptionsStyleInfo TableOptions => tableOptions ?? (tableOptions = new GridTableOptionsStyleInfo());

        public GridGroupOptionsStyleInfo TopLevelGroupOptions => topLevelGroupOptions ?? (topLevelGroupOptions = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(true)));

        public GridGroupOptionsStyleInfo ChildGroupOptions => childGroupOptions ?? (childGroupOptions = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(false)));

        public GridGroupOptionsStyleInfo NestedTableGroupOptions => nestedTableGroupOptions ?? (nestedTableGroupOptions = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(true)));

        public GridTableBaseStyleCollection BaseStyles => baseStyles ?? (baseStyles = new GridTableBaseStyleCollection());

        public bool ShouldSerializeBaseStyles() => baseStyles != null && baseStyles.Count > 0;

        public void ResetBaseStyles() => baseStyles?.Clear();

        /// <summary>The cell models of the table (named base styles and cell types).</summary>
        public GridModel TableModel => tableModel ?? (tableModel = new GridModel());

        /// <summary>Raised for each cell style the table builds.</summary>
        public event GridTableCellStyleInfoEventHandler QueryCellStyleInfo;

        /// <summary>Raised for each group caption; a handler may supply the record count text.</summary>
        public event GridQueryCaptionTextEventHandler QueryCaptionText;

        internal void RaiseQueryCellStyleInfo(GridTableCellStyleInfoEventArgs e) => QueryCellStyleInfo?.Invoke(this, e);

        internal void RaiseQueryCaptionText(GridQueryCaptionTextEventArgs e) => QueryCaptionText?.Invoke(this, e);

        protected override TableDescriptor CreateTableDescriptor() => new GridTableDescriptor(this);

        protected override Table CreateTable(Table relationParentTable) => new GridTable(this, TableDescriptor);

        protected override Record CreateRecord(Table table, object item, int sourceIndex) => new GridRecord(table, item, sourceIndex);

        protected override Group CreateGroup(Table table, Group parent) => new GridGroup(table, parent);

        protected override ChildTable CreateChildTable(Table table) => new GridChildTable(table);

        protected override CaptionSection CreateCaptionSection(Group group) => new GridCaptionSection(group);

        protected override CaptionRow CreateCaptionRow(CaptionSection section) => new GridCaptionRow(section);

        protected override ColumnHeaderRow CreateColumnHeaderRow(ColumnHeaderSection section) => new GridColumnHeaderRow(section);

        protected override IEnumerable<SummaryRow> CreateSummaryRows(SummarySection section)
        {
            var group = (Group)section.ParentElement;
            if (!GetGroupOptions(group).ShowSummaries)
                yield break;
            foreach (GridSummaryRowDescriptor d in TableDescriptor.SummaryRows)
                if (d.Visible)
                    yield return new GridSummaryRow(section, d);
        }

        /// <summary>The options of a group: the top-level options for the table, the child options for groups.</summary>
        public GridGroupOptionsStyleInfo GetGroupOptions(Group group) => group is ChildTable ? TopLevelGroupOptions : ChildGroupOptions;

        protected override bool ShowGroupCaption(Group group) => GetGroupOptions(group).ShowCaption;

        protected override bool ShowGroupColumnHeaders(Group group) => GetGroupOptions(group).ShowColumnHeaders;

        protected override bool IsGroupExpandedInitially(Group group) => ChildGroupOptions.IsExpandedInitialValue;

        public override void InitializeFrom(Engine other)
        {
            base.InitializeFrom(other);
            if (other is GridEngine ge)
            {
                TableOptions.CopyFrom(ge.TableOptions);
                TopLevelGroupOptions.CopyFrom(ge.TopLevelGroupOptions);
                ChildGroupOptions.CopyFrom(ge.ChildGroupOptions);
                NestedTableGroupOptions.CopyFrom(ge.NestedTableGroupOptions);
                Appearance.InitializeFrom(ge.Appearance);
            }
        }

        /// <summary>Reads an engine's layout written as XML (the engine's sort, group and option settings).</summary>
        public static GridEngine CreateFromXml(XmlReader reader)
        {
            var engine = GridEngineFactory.CreateEngine();
            GridGroupingLookAndFeel.CreateFromXml(reader).ApplyTo(engine);
            return engine;
        }

        /// <summary>The caption of a group: {Category}, {CategoryName} and {RecordCount} replaced in the caption text.</summary>
        public static string GetGroupCaptionDisplayText(Group group, string captionText, GridEngine engine)
        {
            if (group == null)
                return captionText ?? string.Empty;
            string count = GetGroupCaptionRecordCount(group).ToString();
            if (engine != null)
            {
                var e = new GridQueryCaptionTextEventArgs(group);
                engine.RaiseQueryCaptionText(e);
                if (!string.IsNullOrEmpty(e.QueryCaptionText))
                    count = e.QueryCaptionText;
            }
            GridColumnDescriptor column = engine?.TableDescriptor.Columns.FindByMappingName(group.Name);
            return (captionText ?? string.Empty)
                .Replace("{Category}", Convert.ToString(group.Category))
                .Replace("{CategoryName}", column?.HeaderText ?? group.Name ?? string.Empty)
                .Replace("{RecordCount}", count);
        }

        public static int GetGroupCaptionRecordCount(Group group) => group.GetFilteredRecordCount();
    }

    public static class GridEngineFactory
    {
        /// <summary>Makes a new grid engine.</summary>
        public static GridEngine CreateEngine() => new GridEngine();
    }

    /// <summary>Named base styles of the grid's cells.</summary>
    public class GridTableBaseStyleCollection : IEnumerable
    {
        private readonly Dictionary<string, GridTableCellStyleInfo> styles = new Dictionary<string, GridTableCellStyleInfo>();

        public int Count => styles.Count;

        public GridTableCellStyleInfo this[string name]
        {
            get
            {
                if (!styles.TryGetValue(name, out GridTableCellStyleInfo s))
                    styles[name] = s = new GridTableCellStyleInfo();
                return s;
            }
        }

        public void Clear() => styles.Clear();
        public IEnumerator GetEnumerator() => styles.Values.GetEnumerator();
    }

    /// <summary>The name of a base style, as shown in the designer's property grid.</summary>
    public class GridPropertyTypeDefaultStyle
    {
        public GridPropertyTypeDefaultStyle(string name) { Name = name; }
        public string Name { get; set; }
        public GridTableCellStyleInfo Style { get; set; } = new GridTableCellStyleInfo();
    }

    /// <summary>The layout a grid saves and loads: sorted and grouped columns and the visible columns.</summary>
    [XmlRoot("GridGroupingLookAndFeel")]
    public class GridGroupingLookAndFeel
    {
        public List<string> SortedColumns { get; set; } = new List<string>();
        public List<string> GroupedColumns { get; set; } = new List<string>();
        public List<string> VisibleColumns { get; set; } = new List<string>();

        /// <summary>Top-level group options saved with the layout.</summary>
        [XmlIgnore]
        public GridGroupOptionsStyleInfo TopLevelGroupOptions { get; } = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(true));

        public static GridGroupingLookAndFeel CreateFromXml(XmlReader reader)
            => (GridGroupingLookAndFeel)new XmlSerializer(typeof(GridGroupingLookAndFeel)).Deserialize(reader);

        public static GridGroupingLookAndFeel CreateFromXml(TextReader reader)
            => (GridGroupingLookAndFeel)new XmlSerializer(typeof(GridGroupingLookAndFeel)).Deserialize(reader);

        public void WriteXml(XmlWriter writer) => new XmlSerializer(typeof(GridGroupingLookAndFeel)).Serialize(writer, this);

        /// <summary>Reads the layout of a grid.</summary>
        public void InitializeFrom(GridGroupingControl grid) => InitializeFrom(grid.Engine);

        public void InitializeFrom(GridEngine engine)
        {
            GridTableDescriptor td = engine.TableDescriptor;
            SortedColumns.Clear();
            foreach (SortColumnDescriptor s in td.SortedColumns)
                SortedColumns.Add(s.ToString());
            GroupedColumns.Clear();
            foreach (SortColumnDescriptor s in td.GroupedColumns)
                GroupedColumns.Add(s.ToString());
            VisibleColumns.Clear();
            foreach (GridVisibleColumnDescriptor c in td.VisibleColumns)
                VisibleColumns.Add(c.Name);
        }

        /// <summary>Gives a grid this layout.</summary>
        public void ApplyTo(GridGroupingControl grid)
        {
            ApplyTo(grid.Engine);
            grid.TopLevelGroupOptions.ModifyStyle(TopLevelGroupOptions, Syncfusion.Styles.StyleModifyType.Override);
        }

        public void ApplyTo(GridEngine engine)
        {
            GridTableDescriptor td = engine.TableDescriptor;
            Apply(td.SortedColumns, SortedColumns);
            Apply(td.GroupedColumns, GroupedColumns);
            if (VisibleColumns.Count > 0)
            {
                td.VisibleColumns.Clear();
                foreach (string name in VisibleColumns)
                    td.VisibleColumns.Add(name);
            }
        }

        private static void Apply(SortColumnDescriptorCollection target, List<string> source)
        {
            target.Clear();
            foreach (string s in source)
            {
                bool desc = s.EndsWith(" DESC", StringComparison.Ordinal);
                target.Add(desc ? s.Substring(0, s.Length - 5) : s, desc ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
            }
        }
    }
}
