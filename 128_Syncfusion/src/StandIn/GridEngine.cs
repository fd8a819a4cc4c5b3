// Written from its callers: the grid's engine (GridEngine), the factory the control gets it from, and the
// look-and-feel settings it saves and loads. The engine writes its schema (columns, sorting, grouping, filters,
// edit settings, options and appearance) as XML for the control's view state; data and records are not written. The engine binds the grouping engine to the grid: it makes
// the grid's element types, keeps the table and group options and the appearance, and reports the
// table's changes to the control it belongs to. These classes of the grid web control's own assembly are
// not among the files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Syncfusion.Grouping;
using Syncfusion.Styles;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Grid version of the grouping engine. The base engine builds its elements through the Create
    /// overrides below, which return the grid's own types. The engine then reads table, group and
    /// summary choices from the option styles kept here, and sends table events to the control set
    /// with SetParentControl.
    /// </summary>
    public class GridEngine : Engine, IXmlSerializable
    {
        /// <summary>
        /// Backing fields for the lazily created option styles, base styles and cell model; each
        /// stays null until its property is first read.
        /// </summary>
        private GridTableOptionsStyleInfo tableOptions;
        private GridGroupOptionsStyleInfo topLevelGroupOptions;
        private GridGroupOptionsStyleInfo childGroupOptions;
        private GridGroupOptionsStyleInfo nestedTableGroupOptions;
        private GridTableBaseStyleCollection baseStyles;
        private GridModel tableModel;

        /// <summary>
        /// Parameterless so that GridEngineFactory and XML deserialization can create an engine
        /// without arguments.
        /// </summary>
        public GridEngine() { }

        /// <summary>The control that shows this engine's table; it receives the table's notifications.</summary>
        [XmlIgnore]
        public GridGroupingControl ParentControl { get; private set; }

        /// <summary>
        /// Until this is called, ParentControl and EventsTarget are null, so table events have no
        /// control to reach.
        /// </summary>
        public void SetParentControl(GridGroupingControl control) => ParentControl = control;

        /// <summary>
        /// The base engine sends table notifications to this target; it is the control set with
        /// SetParentControl, or null before that.
        /// </summary>
        protected override ITableEventsTarget EventsTarget => ParentControl;

        /// <summary>
        /// The cast holds because CreateTableDescriptor always makes a GridTableDescriptor.
        /// </summary>
        public new GridTableDescriptor TableDescriptor => (GridTableDescriptor)base.TableDescriptor;

        /// <summary>
        /// The cast holds because CreateTable always makes a GridTable.
        /// </summary>
        public new GridTable Table => (GridTable)base.Table;

        /// <summary>
        /// Appearance is stored on the table descriptor, not on the engine, so it is copied and
        /// written together with the descriptor.
        /// </summary>
        public GridTableCellAppearance Appearance => TableDescriptor.Appearance;

        /// <summary>
        /// Created on first read, so a property getter never returns null.
        /// </summary>
        public GridTableOptionsStyleInfo TableOptions => tableOptions ?? (tableOptions = new GridTableOptionsStyleInfo());

        /// <summary>
        /// The identity argument is true here and false for ChildGroupOptions;
        /// NestedTableGroupOptions also passes true.
        /// </summary>
        public GridGroupOptionsStyleInfo TopLevelGroupOptions => topLevelGroupOptions ?? (topLevelGroupOptions = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(true)));

        public GridGroupOptionsStyleInfo ChildGroupOptions => childGroupOptions ?? (childGroupOptions = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(false)));

        public GridGroupOptionsStyleInfo NestedTableGroupOptions => nestedTableGroupOptions ?? (nestedTableGroupOptions = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(true)));

        /// <summary>
        /// Reading this property creates the collection; ShouldSerializeBaseStyles and
        /// ResetBaseStyles use the field so that they do not create it.
        /// </summary>
        public GridTableBaseStyleCollection BaseStyles => baseStyles ?? (baseStyles = new GridTableBaseStyleCollection());

        /// <summary>
        /// Follows the component-model ShouldSerialize pattern: false when the collection was never
        /// created or holds no styles.
        /// </summary>
        public bool ShouldSerializeBaseStyles() => baseStyles != null && baseStyles.Count > 0;

        /// <summary>
        /// Does nothing when the collection was never created.
        /// </summary>
        public void ResetBaseStyles() => baseStyles?.Clear();

        /// <summary>The cell models of the table (named base styles and cell types).</summary>
        public GridModel TableModel => tableModel ?? (tableModel = new GridModel());

        /// <summary>Raised for each cell style the table builds.</summary>
        public event GridTableCellStyleInfoEventHandler QueryCellStyleInfo;

        /// <summary>Raised for each group caption; a handler may supply the record count text.</summary>
        public event GridQueryCaptionTextEventHandler QueryCaptionText;

        /// <summary>
        /// With no handler attached the event is skipped and e stays unchanged.
        /// </summary>
        internal void RaiseQueryCellStyleInfo(GridTableCellStyleInfoEventArgs e) => QueryCellStyleInfo?.Invoke(this, e);

        /// <summary>
        /// GetGroupCaptionDisplayText calls this and then reads e.QueryCaptionText to replace the
        /// record count.
        /// </summary>
        internal void RaiseQueryCaptionText(GridQueryCaptionTextEventArgs e) => QueryCaptionText?.Invoke(this, e);

        /// <summary>
        /// The base engine calls the Create overrides, so every element it builds is a grid type;
        /// the casts in TableDescriptor and Table rely on this.
        /// </summary>
        protected override TableDescriptor CreateTableDescriptor() => new GridTableDescriptor(this);

        /// <summary>
        /// The relation parent argument is not used; every table is built on this engine's own
        /// descriptor.
        /// </summary>
        protected override Table CreateTable(Table relationParentTable) => new GridTable(this, TableDescriptor);

        protected override Record CreateRecord(Table table, object item, int sourceIndex) => new GridRecord(table, item, sourceIndex);

        protected override Group CreateGroup(Table table, Group parent) => new GridGroup(table, parent);

        protected override ChildTable CreateChildTable(Table table) => new GridChildTable(table);

        protected override CaptionSection CreateCaptionSection(Group group) => new GridCaptionSection(group);

        protected override CaptionRow CreateCaptionRow(CaptionSection section) => new GridCaptionRow(section);

        protected override ColumnHeaderRow CreateColumnHeaderRow(ColumnHeaderSection section) => new GridColumnHeaderRow(section);

        /// <summary>
        /// Iterator method, so nothing runs until the rows are enumerated. It yields no rows when
        /// the group's options turn summaries off. Otherwise it yields one row for each visible
        /// summary descriptor, in descriptor order.
        /// </summary>
        protected override IEnumerable<SummaryRow> CreateSummaryRows(SummarySection section)
        {
            // The cast assumes a summary section's parent element is always a group.
            var group = (Group)section.ParentElement;
            if (!GetGroupOptions(group).ShowSummaries)
                yield break;
            foreach (GridSummaryRowDescriptor d in TableDescriptor.SummaryRows)
                if (d.Visible)
                    yield return new GridSummaryRow(section, d);
        }

        /// <summary>The options of a group: the top-level options for the table, the child options for groups.</summary>
        public GridGroupOptionsStyleInfo GetGroupOptions(Group group) => group is ChildTable ? TopLevelGroupOptions : ChildGroupOptions;

        /// <summary>
        /// Shares the same top-level/child choice as summaries through GetGroupOptions.
        /// </summary>
        protected override bool ShowGroupCaption(Group group) => GetGroupOptions(group).ShowCaption;

        protected override bool ShowGroupColumnHeaders(Group group) => GetGroupOptions(group).ShowColumnHeaders;

        /// <summary>
        /// Reads ChildGroupOptions for every group, whatever the group is.
        /// </summary>
        protected override bool IsGroupExpandedInitially(Group group) => ChildGroupOptions.IsExpandedInitialValue;

        /// <summary>
        /// Copies another engine's settings into this one, with the base engine's part first.
        /// </summary>
        public override void InitializeFrom(Engine other)
        {
            base.InitializeFrom(other);
            // When the other engine is not a GridEngine, only the base part is copied.
            if (other is GridEngine ge)
            {
                // Reading the option properties creates them on both engines if needed, so
                // CopyFrom never receives null.
                TableOptions.CopyFrom(ge.TableOptions);
                TopLevelGroupOptions.CopyFrom(ge.TopLevelGroupOptions);
                ChildGroupOptions.CopyFrom(ge.ChildGroupOptions);
                NestedTableGroupOptions.CopyFrom(ge.NestedTableGroupOptions);
                Appearance.InitializeFrom(ge.Appearance);
            }
        }

        /// <summary>
        /// Returning null is the usual IXmlSerializable choice when no schema is supplied.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema() => null;

        /// <summary>
        /// Writes one Schema element inside the element the caller has already opened for the
        /// engine.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer) => GridEngineSchema.Serializer.Serialize(writer, new GridEngineSchema(this));

        /// <summary>
        /// Reads back what WriteXml wrote and applies it to this engine through
        /// GridEngineSchema.ApplyTo.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Read before ReadStartElement, because after that call the reader has moved past the
            // start tag.
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            // An empty wrapper element holds no schema, so the engine keeps its current settings.
            if (empty)
                return;
            // Skips whitespace so the deserializer starts on the Schema element.
            reader.MoveToContent();
            ((GridEngineSchema)GridEngineSchema.Serializer.Deserialize(reader)).ApplyTo(this);
            // Moves past whitespace to the wrapper's end tag, so that ReadEndElement consumes it
            // and leaves the reader after the engine's element.
            reader.MoveToContent();
            reader.ReadEndElement();
        }

        /// <summary>Reads an engine's layout written as XML (the engine's sort, group and option settings).</summary>
        public static GridEngine CreateFromXml(XmlReader reader)
        {
            // The engine is new, so the layout is applied to empty collections.
            var engine = GridEngineFactory.CreateEngine();
            // Only the sorted, grouped and visible columns are applied to the engine.
            GridGroupingLookAndFeel.CreateFromXml(reader).ApplyTo(engine);
            return engine;
        }

        /// <summary>The caption of a group: {Category}, {CategoryName} and {RecordCount} replaced in the caption text.</summary>
        public static string GetGroupCaptionDisplayText(Group group, string captionText, GridEngine engine)
        {
            // With no group there is nothing to substitute, so the caption text is returned as it
            // is, or empty when it is null.
            if (group == null)
                return captionText ?? string.Empty;
            // By default the count is the number of the group's filtered records.
            string count = GetGroupCaptionRecordCount(group).ToString();
            // A QueryCaptionText handler may replace the count text; a null or empty answer keeps
            // the number.
            if (engine != null)
            {
                var e = new GridQueryCaptionTextEventArgs(group);
                engine.RaiseQueryCaptionText(e);
                if (!string.IsNullOrEmpty(e.QueryCaptionText))
                    count = e.QueryCaptionText;
            }
            // Looks up the grouped column by the group's name. With no engine, or no matching
            // column, the name itself is used.
            GridColumnDescriptor column = engine?.TableDescriptor.Columns.FindByMappingName(group.Name);
            // For example, the caption "{CategoryName}: {Category} ({RecordCount})" for a group
            // named Country with header "Country Name", category France and 3 records gives
            // "Country Name: France (3)". Replacing "{Category}" first does not affect
            // "{CategoryName}", because that token does not contain "{Category}".
            return (captionText ?? string.Empty)
                .Replace("{Category}", Convert.ToString(group.Category))
                .Replace("{CategoryName}", column?.HeaderText ?? group.Name ?? string.Empty)
                .Replace("{RecordCount}", count);
        }

        /// <summary>
        /// Counts only the records that pass the filters.
        /// </summary>
        public static int GetGroupCaptionRecordCount(Group group) => group.GetFilteredRecordCount();
    }

    /// <summary>What the engine writes to XML: its table descriptor and the option and appearance values that are set.</summary>
    [XmlRoot("Schema")]
    public class GridEngineSchema
    {
        /// <summary>
        /// Made once and shared by WriteXml and ReadXml.
        /// </summary>
        internal static readonly XmlSerializer Serializer = new XmlSerializer(typeof(GridEngineSchema));

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to deserialize.
        /// </summary>
        public GridEngineSchema() { }

        /// <summary>
        /// Collects the engine's schema for writing. Members left null are not written.
        /// </summary>
        internal GridEngineSchema(GridEngine engine)
        {
            GridTableDescriptor td = engine.TableDescriptor;
            DataMember = engine.DataMember;
            AllowEdit = td.AllowEdit;
            AllowNew = td.AllowNew;
            AllowRemove = td.AllowRemove;
            AllowFilter = td.AllowFilter;
            FormEditMode = td.FormEditMode;
            // Columns stays null while the column set is the default one, so only columns that
            // were changed are written.
            if (!td.Columns.IsDefault)
                Columns = new List<GridColumnDescriptor>(td.Columns);
            // Builds the visible names and all column names in order so they can be compared.
            var visible = new List<string>();
            foreach (GridVisibleColumnDescriptor c in td.VisibleColumns)
                visible.Add(c.Name);
            var all = new List<string>();
            foreach (GridColumnDescriptor c in td.Columns)
                all.Add(c.Name);
            // VisibleColumns is kept only when it differs. For example, with columns A, B, C and
            // visible A, C it is written; with visible A, B, C it stays null.
            if (!visible.SequenceEqual(all))
                VisibleColumns = visible;
            SortedColumns = new List<SortColumnDescriptor>(td.SortedColumns.Cast<SortColumnDescriptor>());
            GroupedColumns = new List<SortColumnDescriptor>(td.GroupedColumns.Cast<SortColumnDescriptor>());
            // Each filter and its conditions are copied into new objects, so the written schema
            // does not refer to the descriptor's own conditions.
            foreach (RecordFilterDescriptor f in td.RecordFilters)
            {
                var filter = new FilterSchema { Name = f.Name, MappingName = f.MappingName, Expression = f.Expression, LogicalOperator = f.LogicalOperator };
                foreach (FilterCondition c in f.Conditions)
                    filter.Conditions.Add(new FilterCondition(c.CompareOperator, c.CompareText));
                RecordFilters.Add(filter);
            }
            // Only properties that were set on each option style are written; the null cell type
            // marks them as option values.
            TableOptions = StyleValue.Read(engine.TableOptions, null);
            TopLevelGroupOptions = StyleValue.Read(engine.TopLevelGroupOptions, null);
            ChildGroupOptions = StyleValue.Read(engine.ChildGroupOptions, null);
            NestedTableGroupOptions = StyleValue.Read(engine.NestedTableGroupOptions, null);
            // Appearance values are tagged with their cell type's enum name so ApplyTo can find
            // the matching style again.
            foreach (KeyValuePair<GridTableCellType, GridTableCellStyleInfo> kv in engine.Appearance.Styles)
                Appearance.AddRange(StyleValue.Read(kv.Value, kv.Key.ToString()));
        }

        public string DataMember { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowNew { get; set; }
        public bool AllowRemove { get; set; }
        public bool AllowFilter { get; set; }
        public TableEditMode FormEditMode { get; set; }
        /// <summary>Empty while the columns are the ones made from the bound fields.</summary>
        public List<GridColumnDescriptor> Columns { get; set; }
        /// <summary>Empty while every column is shown in column order.</summary>
        public List<string> VisibleColumns { get; set; }
        public List<SortColumnDescriptor> SortedColumns { get; set; }
        public List<SortColumnDescriptor> GroupedColumns { get; set; }
        /// <summary>
        /// Initialized so that the constructor and ApplyTo can add to it or loop over it without a
        /// null check.
        /// </summary>
        public List<FilterSchema> RecordFilters { get; set; } = new List<FilterSchema>();
        public List<StyleValue> TableOptions { get; set; }
        public List<StyleValue> TopLevelGroupOptions { get; set; }
        public List<StyleValue> ChildGroupOptions { get; set; }
        public List<StyleValue> NestedTableGroupOptions { get; set; }
        public List<StyleValue> Appearance { get; set; } = new List<StyleValue>();

        /// <summary>Gives a new engine (no data source) this schema.</summary>
        internal void ApplyTo(GridEngine engine)
        {
            engine.DataMember = DataMember;
            GridTableDescriptor td = engine.TableDescriptor;
            td.AllowEdit = AllowEdit;
            td.AllowNew = AllowNew;
            td.AllowRemove = AllowRemove;
            td.AllowFilter = AllowFilter;
            td.FormEditMode = FormEditMode;
            // Null Columns adds nothing, leaving the columns made from the bound fields.
            foreach (GridColumnDescriptor c in Columns ?? new List<GridColumnDescriptor>())
                td.Columns.Add(c);
            // Null or empty VisibleColumns leaves the default visible columns in place.
            if (VisibleColumns != null && VisibleColumns.Count > 0)
            {
                td.VisibleColumns.Clear();
                foreach (string name in VisibleColumns)
                    td.VisibleColumns.Add(name);
            }
            foreach (SortColumnDescriptor s in SortedColumns ?? new List<SortColumnDescriptor>())
                td.SortedColumns.Add(s);
            foreach (SortColumnDescriptor s in GroupedColumns ?? new List<SortColumnDescriptor>())
                td.GroupedColumns.Add(s);
            // Each FilterSchema becomes a new RecordFilterDescriptor built from its stored
            // conditions.
            foreach (FilterSchema f in RecordFilters)
                td.RecordFilters.Add(new RecordFilterDescriptor(f.Name, f.LogicalOperator, f.Conditions.ToArray()) { MappingName = f.MappingName, Expression = f.Expression });
            // StyleValue.Write skips names it cannot find, so values for unknown properties are
            // dropped.
            StyleValue.Write(engine.TableOptions, TableOptions);
            StyleValue.Write(engine.TopLevelGroupOptions, TopLevelGroupOptions);
            StyleValue.Write(engine.ChildGroupOptions, ChildGroupOptions);
            StyleValue.Write(engine.NestedTableGroupOptions, NestedTableGroupOptions);
            // Each value is written alone to the style of its cell type. Enum.Parse throws when
            // CellType is not a name of GridTableCellType.
            foreach (StyleValue v in Appearance)
                StyleValue.Write(engine.Appearance[(GridTableCellType)Enum.Parse(typeof(GridTableCellType), v.CellType)], new List<StyleValue> { v });
        }
    }

    /// <summary>
    /// Serializable form of a record filter, since the filter descriptor itself is not written
    /// directly.
    /// </summary>
    public class FilterSchema
    {
        public string Name { get; set; }
        public string MappingName { get; set; }
        public string Expression { get; set; }
        public FilterLogicalOperator LogicalOperator { get; set; }
        public List<FilterCondition> Conditions { get; set; } = new List<FilterCondition>();
    }

    /// <summary>A value set on a style, as invariant text; values that have no text form are not written.</summary>
    public class StyleValue
    {
        /// <summary>
        /// Holds the enum name of a GridTableCellType for appearance values, and null for option
        /// values.
        /// </summary>
        [XmlAttribute] public string CellType { get; set; }
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Value { get; set; }

        /// <summary>
        /// Builds one value for each modified property of the style.
        /// </summary>
        internal static List<StyleValue> Read(StyleInfoBase style, string cellType)
        {
            var values = new List<StyleValue>();
            foreach (StyleInfoProperty p in style.Store.ModifiedProperties)
            {
                // Properties whose converter cannot convert both to and from string are skipped,
                // so every written value can be read back by Write.
                TypeConverter converter = TypeDescriptor.GetConverter(p.PropertyType);
                object value = style.Store.GetValue(p);
                if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                    values.Add(new StyleValue { CellType = cellType, Name = p.PropertyName, Value = value == null ? null : converter.ConvertToInvariantString(value) });
            }
            return values;
        }

        /// <summary>
        /// Sets each named value on the style; a null list does nothing.
        /// </summary>
        internal static void Write(StyleInfoBase style, List<StyleValue> values)
        {
            foreach (StyleValue v in values ?? new List<StyleValue>())
            {
                // Looks for the property first on the style's own type and then on its store's
                // type; a name found on neither is skipped.
                StyleInfoProperty p = Find(style.GetType(), v.Name) ?? Find(style.Store.GetType(), v.Name);
                if (p != null)
                    style.SetValue(p, v.Value == null ? null : TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(v.Value));
            }
        }

        /// <summary>The style property of that name declared on the type or its bases.</summary>
        private static StyleInfoProperty Find(Type type, string name)
        {
            // Walks from the given type up through its base types, checking each level's public
            // static StyleInfoProperty fields; the first match, starting from the most derived
            // type, wins.
            for (; type != null; type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    if (f.FieldType == typeof(StyleInfoProperty) && ((StyleInfoProperty)f.GetValue(null)).PropertyName == name)
                        return (StyleInfoProperty)f.GetValue(null);
            return null;
        }
    }

    /// <summary>
    /// Single place where engines are created, used by GridEngine.CreateFromXml.
    /// </summary>
    public static class GridEngineFactory
    {
        /// <summary>Makes a new grid engine.</summary>
        public static GridEngine CreateEngine() => new GridEngine();
    }

    /// <summary>Named base styles of the grid's cells.</summary>
    public class GridTableBaseStyleCollection : IEnumerable
    {
        /// <summary>
        /// Keyed by style name with the default, case-sensitive string comparer.
        /// </summary>
        private readonly Dictionary<string, GridTableCellStyleInfo> styles = new Dictionary<string, GridTableCellStyleInfo>();

        public int Count => styles.Count;

        /// <summary>
        /// Reading an unknown name creates an empty style and stores it, so a lookup can raise
        /// Count and make ShouldSerializeBaseStyles true.
        /// </summary>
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
        /// <summary>
        /// Enumerates the styles only, not their names.
        /// </summary>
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
        /// <summary>
        /// Each entry is the text of a SortColumnDescriptor's ToString; Apply reads an entry ending
        /// in " DESC" as descending.
        /// </summary>
        public List<string> SortedColumns { get; set; } = new List<string>();
        public List<string> GroupedColumns { get; set; } = new List<string>();
        public List<string> VisibleColumns { get; set; } = new List<string>();

        /// <summary>Top-level group options saved with the layout.</summary>
        [XmlIgnore]
        public GridGroupOptionsStyleInfo TopLevelGroupOptions { get; } = new GridGroupOptionsStyleInfo(new GridGroupOptionsStyleInfoIdentity(true));

        /// <summary>
        /// A new serializer is created on each call.
        /// </summary>
        public static GridGroupingLookAndFeel CreateFromXml(XmlReader reader)
            => (GridGroupingLookAndFeel)new XmlSerializer(typeof(GridGroupingLookAndFeel)).Deserialize(reader);

        public static GridGroupingLookAndFeel CreateFromXml(TextReader reader)
            => (GridGroupingLookAndFeel)new XmlSerializer(typeof(GridGroupingLookAndFeel)).Deserialize(reader);

        public void WriteXml(XmlWriter writer) => new XmlSerializer(typeof(GridGroupingLookAndFeel)).Serialize(writer, this);

        /// <summary>Reads the layout of a grid.</summary>
        public void InitializeFrom(GridGroupingControl grid) => InitializeFrom(grid.Engine);

        /// <summary>
        /// Clears the three lists before filling them, so the layout holds only the engine's
        /// current state.
        /// </summary>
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
            // The engine's columns are set first; the saved top-level group options then override
            // the grid's own.
            ApplyTo(grid.Engine);
            grid.TopLevelGroupOptions.ModifyStyle(TopLevelGroupOptions, Syncfusion.Styles.StyleModifyType.Override);
        }

        /// <summary>
        /// Unlike GridEngineSchema.ApplyTo, this clears the sorted and grouped columns before
        /// adding to them.
        /// </summary>
        public void ApplyTo(GridEngine engine)
        {
            GridTableDescriptor td = engine.TableDescriptor;
            Apply(td.SortedColumns, SortedColumns);
            Apply(td.GroupedColumns, GroupedColumns);
            // An empty VisibleColumns list leaves the engine's visible columns unchanged.
            if (VisibleColumns.Count > 0)
            {
                td.VisibleColumns.Clear();
                foreach (string name in VisibleColumns)
                    td.VisibleColumns.Add(name);
            }
        }

        /// <summary>
        /// Replaces the target's sort columns with the parsed entries.
        /// </summary>
        private static void Apply(SortColumnDescriptorCollection target, List<string> source)
        {
            target.Clear();
            foreach (string s in source)
            {
                // Ordinal match on the five-character suffix " DESC". For example, "Price DESC"
                // adds "Price" descending, and "Price" adds "Price" ascending.
                bool desc = s.EndsWith(" DESC", StringComparison.Ordinal);
                target.Add(desc ? s.Substring(0, s.Length - 5) : s, desc ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
            }
        }
    }
}
