// Written from its callers: the grid's table descriptor (GridTableDescriptor) and its column, visible-column,
// column-set, stacked-header, summary and relation descriptors. Columns default to one per field of the
// bound items, all visible, in field order. These classes of the grid web control's own assembly are not
// among the files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Xml.Serialization;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Columns and VisibleColumns are built lazily and cached in their fields. Setting a field to
    /// null makes the next read rebuild it: columns from the fields of the bound items, visible
    /// columns from the columns.
    /// </summary>
    public class GridTableDescriptor : TableDescriptor, IGridTableCellAppearanceSource
    {
        /// <summary>
        /// Null means rebuild on next read. While IsDefault is true, the collection was made from
        /// the fields and is discarded when the fields change. Columns added explicitly survive
        /// field changes.
        /// </summary>
        private GridColumnDescriptorCollection columns;
        /// <summary>
        /// Derived from the columns and dropped whenever they change, so any customized visible
        /// list is lost at that point.
        /// </summary>
        private GridVisibleColumnDescriptorCollection visibleColumns;
        private GridLocalizationStrings localization;
        private GridTableCellAppearance appearance;

        public GridTableDescriptor(GridEngine engine) : base(engine)
        {
            ColumnSets = new GridColumnSetDescriptorCollection();
            SummaryRows = new GridSummaryRowDescriptorCollection();
            GridRelations = new GridRelationDescriptorCollection();
            editFormSettings = new EditFormSettings();
            StackedHeaderRows = new List<GridStackedHeaderDescriptor>();
            // When the item properties change, default columns are discarded so they are rebuilt
            // from the new fields, while customized columns are kept. The visible columns are
            // always dropped.
            ItemPropertiesChanged += (s, e) => { if (columns != null && columns.IsDefault) columns = null; visibleColumns = null; };
        }

        public new GridEngine Engine => (GridEngine)base.Engine;

        /// <summary>The grid's columns; one per field of the bound items unless columns were added.</summary>
        public GridColumnDescriptorCollection Columns
        {
            get
            {
                if (columns == null)
                {
                    // The name and the header text are both the field's name, and the mapping name
                    // is the field's mapping name. Fields Id and Name yield two columns, Id and
                    // Name.
                    columns = new GridColumnDescriptorCollection(this) { IsDefault = true };
                    // AddDefault raises no Changed event and leaves IsDefault true.
                    foreach (FieldDescriptor fd in Fields)
                        columns.AddDefault(new GridColumnDescriptor(fd.Name, fd.MappingName, fd.Name));
                    // Subscribed after the defaults are added. Any later Add, Remove, Clear or
                    // Move then drops the visible list, which is rebuilt from all columns on its
                    // next read.
                    columns.Changed += (s, e) => visibleColumns = null;
                }
                return columns;
            }
        }

        /// <summary>The columns shown, in display order: every column unless set otherwise.</summary>
        public GridVisibleColumnDescriptorCollection VisibleColumns
        {
            get
            {
                if (visibleColumns == null)
                {
                    visibleColumns = new GridVisibleColumnDescriptorCollection();
                    // Reading Columns here may itself build the default columns first. Visible
                    // columns hold only names, in the columns' order.
                    foreach (GridColumnDescriptor c in Columns)
                        visibleColumns.Add(new GridVisibleColumnDescriptor(c.Name));
                }
                return visibleColumns;
            }
        }

        public GridColumnSetDescriptorCollection ColumnSets { get; }
        public GridSummaryRowDescriptorCollection SummaryRows { get; }
        public GridRelationDescriptorCollection GridRelations { get; }
        /// <summary>
        /// Source of ParentTableDescriptor; null leaves this descriptor at the top.
        /// </summary>
        public GridRelationDescriptor ParentRelation { get; set; }
        /// <summary>How records are edited (FormEditMode) and how the built-in edit form is laid out.</summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditFormSettings EditFormSettings
        {
            get => editFormSettings;
            // A null value is replaced with new default settings, so the getter never returns
            // null.
            set => editFormSettings = value ?? new EditFormSettings();
        }
        private EditFormSettings editFormSettings;
        public List<GridStackedHeaderDescriptor> StackedHeaderRows { get; }

        public GridLocalizationStrings Localization
        {
            // Built once on first read, for the culture named by Localize or with the default
            // constructor when Localize is null. Changing Localize later has no effect on the
            // cached instance. CultureInfo.GetCultureInfo throws CultureNotFoundException for an
            // unknown name.
            get => localization ?? (localization = Localize != null ? new GridLocalizationStrings(System.Globalization.CultureInfo.GetCultureInfo(Localize)) : new GridLocalizationStrings());
            set => localization = value;
        }

        /// <summary>Culture name for the localized strings; null uses the current UI culture.</summary>
        public string Localize { get; set; }

        /// <summary>
        /// Created on first read with this descriptor as its source.
        /// </summary>
        public GridTableCellAppearance Appearance => appearance ?? (appearance = new GridTableCellAppearance(this));

        /// <summary>
        /// These options are forwarded from the engine, so the descriptor and its tables share one
        /// set.
        /// </summary>
        public GridTableOptionsStyleInfo TableOptions => Engine.TableOptions;
        public GridGroupOptionsStyleInfo TopLevelGroupOptions => Engine.TopLevelGroupOptions;
        public GridGroupOptionsStyleInfo ChildGroupOptions => Engine.ChildGroupOptions;
        public GridGroupOptionsStyleInfo NestedTableGroupOptions => Engine.NestedTableGroupOptions;

        public bool AllowFilter { get; set; }
        public bool AllowColumnResize { get; set; }
        /// <summary>
        /// Fixed at one row per record.
        /// </summary>
        public int RowsPerRecord => 1;

        /// <summary>
        /// Image and CSS settings default to empty strings, not null.
        /// </summary>
        public string GroupCollapseImage { get; set; } = string.Empty;
        public string GroupExpandImage { get; set; } = string.Empty;
        public string SortUpImage { get; set; } = string.Empty;
        public string SortDownImage { get; set; } = string.Empty;
        public string GroupDropAreaCssClass { get; set; } = string.Empty;

        public ITemplate GroupCaptionTemplate { get; set; }
        public ITemplate ItemTemplate { get; set; }
        [TemplateContainer(typeof(GridFormEditCell))]
        public ITemplate FormModeTemplate { get; set; }
        [TemplateContainer(typeof(GridFormEditCell))]
        public ITemplate InlineFormModeTemplate { get; set; }
        /// <summary>The edit mode of EditFormSettings; setting either sets both.</summary>
        public TableEditMode FormEditMode
        {
            get => EditFormSettings.FormEditMode;
            set => EditFormSettings.FormEditMode = value;
        }

        /// <summary>The descriptor of the table this one is nested in through a relation; null at the top.</summary>
        public GridTableDescriptor ParentTableDescriptor => ParentRelation?.ParentTableDescriptor;
        public ITemplate ExpandBtnTemplate { get; set; }
        public ITemplate RowBtnTemplate { get; set; }

        public bool AreTemplatesAvailable()
        {
            // Checks the group caption, expand button and row button templates, then each column's
            // item, edit item and header templates. It returns at the first one set.
            if (GroupCaptionTemplate != null || ExpandBtnTemplate != null || RowBtnTemplate != null)
                return true;
            // Enumerating Columns may build the default columns.
            foreach (GridColumnDescriptor c in Columns)
                if (c.ItemTemplate != null || c.EditItemTemplate != null || c.HeaderTemplate != null)
                    return true;
            return false;
        }

        /// <summary>Row header plus one indent column per grouped column.</summary>
        public int GetColumnIndentCount() => 1 + GroupedColumns.Count;

        /// <summary>All columns of a row: the indent columns and the visible columns.</summary>
        public int GetColCount() => GetColumnIndentCount() + VisibleColumns.Count;

        /// <summary>
        /// Matches names ignoring case and returns null when no column has the name.
        /// </summary>
        public GridColumnDescriptor GetColumnDescriptor(string name) => Columns[name];

        /// <summary>
        /// Also counts as modified once the columns are no longer the defaults made from the
        /// fields.
        /// </summary>
        public override bool GetModified() => base.GetModified() || (columns != null && !columns.IsDefault);

        /// <summary>Takes the other descriptor's columns (keeping the templates and appearance of columns of the same name
        /// here), visible columns and edit settings, besides its sorting, grouping and filters.</summary>
        public override void InitializeFrom(TableDescriptor other)
        {
            // Sorting, grouping and filters are taken by the base first. A descriptor of another
            // type stops after that.
            base.InitializeFrom(other);
            if (!(other is GridTableDescriptor td))
                return;
            AllowFilter = td.AllowFilter;
            FormEditMode = td.FormEditMode;
            // Only customized columns are copied; default columns of the other descriptor are left
            // alone.
            if (td.columns != null && !td.columns.IsDefault)
            {
                var merged = new List<GridColumnDescriptor>();
                foreach (GridColumnDescriptor c in td.columns)
                {
                    // A column of the same name here is reused. CopySettingsFrom does not touch
                    // templates or appearance, so those stay. An unknown name gets a new column
                    // carrying only the copied settings.
                    GridColumnDescriptor mine = Columns[c.Name];
                    merged.Add(mine == null ? new GridColumnDescriptor() : mine);
                    merged[merged.Count - 1].CopySettingsFrom(c);
                }
                // The merged list must be built before Clear, because the lookups above need the
                // existing columns. Clear marks the columns customized and drops the visible list.
                Columns.Clear();
                foreach (GridColumnDescriptor c in merged)
                    columns.Add(c);
            }
            // This runs after the column merge because that merge's Changed events would otherwise
            // drop the copied visible columns. Only names are copied, and only when the other
            // descriptor holds a non-empty cached list.
            if (td.visibleColumns != null && td.visibleColumns.Count > 0)
            {
                // Reading VisibleColumns rebuilds the list from the merged columns before it is
                // cleared and refilled.
                VisibleColumns.Clear();
                foreach (GridVisibleColumnDescriptor c in td.visibleColumns)
                    visibleColumns.Add(c.Name);
            }
        }

        public override void ResetTableDescriptor()
        {
            base.ResetTableDescriptor();
            // Both caches are dropped, customized columns included, so the next read rebuilds
            // everything from the fields.
            columns = null;
            visibleColumns = null;
        }

        protected override void OnSourceListChanged()
        {
            base.OnSourceListChanged();
            // As with a change of item properties: default columns are discarded, customized ones
            // kept, and the visible list always dropped.
            if (columns != null && columns.IsDefault)
                columns = null;
            visibleColumns = null;
        }

        /// <summary>An unbound field's value is also asked of the grid's QueryValue handlers.</summary>
        protected override void OnQueryValue(FieldValueEventArgs e)
        {
            base.OnQueryValue(e);
            // Base handling runs first, and the event is passed on only when the engine has a
            // parent control.
            Engine.ParentControl?.RaiseQueryValue(e);
        }

        GridTableCellAppearance IGridTableCellAppearanceSource.GetAppearance() => Appearance;
        /// <summary>
        /// Serialized only when the appearance was created and modified. Reading the field rather
        /// than Appearance avoids creating it.
        /// </summary>
        bool IGridTableCellAppearanceSource.ShouldSerializeAppearance() => appearance != null && appearance.IsModified;
        /// <summary>
        /// A table descriptor has no base appearance to inherit from.
        /// </summary>
        GridTableCellAppearance IGridTableCellAppearanceSource.GetBaseAppearance() => null;
        GridEngine IGridTableCellAppearanceSource.Engine => Engine;
        /// <summary>
        /// An appearance change is reported as a change of the Appearance property. Changing
        /// notifications are ignored.
        /// </summary>
        void IGridTableCellAppearanceSource.RaiseAppearanceChanged(GridTableCellStyleInfoChangedEventArgs e) => OnPropertyChanged("Appearance");
        void IGridTableCellAppearanceSource.RaiseAppearanceChanging(GridTableCellStyleInfoChangedEventArgs e) { }
    }

    public class EditFormSettings
    {
        public TableEditMode FormEditMode { get; set; }
        /// <summary>
        /// The built-in edit form defaults to one column and a caption format of "{0}".
        /// </summary>
        public int ColumnNumber { get; set; } = 1;
        public string CaptionDataField { get; set; } = string.Empty;
        public string CaptionFormatString { get; set; } = "{0}";
    }

    /// <summary>A column of the grid: which field it shows, its header, width, templates and appearance.</summary>
    public class GridColumnDescriptor : DescriptorBase
    {
        private GridTableCellAppearance appearance;
        private string headerText;
        private string name;

        public GridColumnDescriptor() { }

        public GridColumnDescriptor(string name) : this(name, name, name) { }

        /// <summary>
        /// This overload stores the header text raw; empty header text falls back to Name when
        /// read.
        /// </summary>
        public GridColumnDescriptor(string name, string mappingName, string headerText)
        {
            Name = name;
            MappingName = mappingName;
            this.headerText = headerText;
        }

        /// <summary>The column's name; a column given none (markup naming only its MappingName) takes its MappingName.</summary>
        public string Name
        {
            // A column given only MappingName "Price" reads back Name "Price" and, through the
            // HeaderText fallback, header "Price".
            get => string.IsNullOrEmpty(name) ? MappingName : name;
            set => name = value;
        }

        public string MappingName { get; set; }

        public string HeaderText
        {
            get => string.IsNullOrEmpty(headerText) ? Name : headerText;
            set => headerText = value;
        }

        /// <summary>
        /// -1 means no width set; EditFormColumnIndex uses -1 likewise.
        /// </summary>
        public int Width { get; set; } = -1;
        public bool ReadOnly { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroupByColumn { get; set; } = true;
        public bool AutoCheckBox { get; set; }
        public int EditFormColumnIndex { get; set; } = -1;

        /// <summary>Position of the column in its table's columns.</summary>
        public int index => TableDescriptor?.Columns.IndexOf(this) ?? -1;

        [XmlIgnore]
        public GridTableDescriptor TableDescriptor { get; internal set; }

        /// <summary>
        /// The field is looked up by mapping name, not by column name.
        /// </summary>
        public FieldDescriptor FieldDescriptor => TableDescriptor?.Fields[MappingName];

        /// <summary>
        /// Created on first read; HasAppearance checks without creating one.
        /// </summary>
        public GridTableCellAppearance Appearance => appearance ?? (appearance = new GridTableCellAppearance());
        public bool HasAppearance => appearance != null && appearance.IsModified;

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCell)), XmlIgnore]
        public ITemplate ItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCell)), XmlIgnore]
        public ITemplate EditItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCell)), XmlIgnore]
        public ITemplate HeaderTemplate { get; set; }

        /// <summary>
        /// Copies the raw header text, not the HeaderText fallback, so an empty header keeps
        /// falling back to the copied Name. Templates, appearance and TableDescriptor are not
        /// copied.
        /// </summary>
        internal void CopySettingsFrom(GridColumnDescriptor other)
        {
            Name = other.Name;
            MappingName = other.MappingName;
            headerText = other.headerText;
            Width = other.Width;
            ReadOnly = other.ReadOnly;
            AllowSort = other.AllowSort;
            AllowFilter = other.AllowFilter;
            AllowGroupByColumn = other.AllowGroupByColumn;
            AutoCheckBox = other.AutoCheckBox;
            EditFormColumnIndex = other.EditFormColumnIndex;
        }

        public ITemplate GetItemTemplate() => ItemTemplate;
        /// <summary>
        /// Editing uses the item template when no edit template is set.
        /// </summary>
        public ITemplate GetEditItemTemplate() => EditItemTemplate ?? ItemTemplate;
        public ITemplate GetHeaderTemplate() => HeaderTemplate;

        public override string GetName() => Name;
        public override string ToString() => Name;
    }

    /// <summary>An IList, so that a page's markup can list its columns (&lt;Columns&gt;; a precompiled page adds them
    /// through IList.Add).</summary>
    public class GridColumnDescriptorCollection : IEnumerable<GridColumnDescriptor>, IList
    {
        private readonly List<GridColumnDescriptor> items = new List<GridColumnDescriptor>();
        private readonly GridTableDescriptor owner;

        public GridColumnDescriptorCollection(GridTableDescriptor owner) { this.owner = owner; }

        public event EventHandler Changed;

        /// <summary>True while the columns are the ones made from the fields.</summary>
        internal bool IsDefault { get; set; }

        public int Count => items.Count;
        public GridColumnDescriptor this[int index] => items[index];
        /// <summary>
        /// Matches names ignoring case, returns the first match, or null.
        /// </summary>
        public GridColumnDescriptor this[string name] => items.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        internal void AddDefault(GridColumnDescriptor c)
        {
            c.TableDescriptor = owner;
            items.Add(c);
        }

        /// <summary>
        /// The first explicit add replaces the default columns. With defaults Id and Name,
        /// Add("Total") leaves only Total. Each add raises Changed, and the return value is the new
        /// index.
        /// </summary>
        public int Add(GridColumnDescriptor c)
        {
            if (IsDefault)
            {
                items.Clear();
                IsDefault = false;
            }
            c.TableDescriptor = owner;
            items.Add(c);
            Changed?.Invoke(this, EventArgs.Empty);
            return items.Count - 1;
        }

        public int Add(string name) => Add(new GridColumnDescriptor(name));

        public void Remove(string name)
        {
            // An unknown name changes nothing and raises no event.
            int i = IndexOf(name);
            if (i < 0)
                return;
            IsDefault = false;
            items.RemoveAt(i);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            IsDefault = false;
            items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The target index counts after removal: [A,B,C] with Move(0,2) gives [B,C,A]. Indexes out
        /// of range throw ArgumentOutOfRangeException.
        /// </summary>
        public void Move(int from, int to)
        {
            GridColumnDescriptor c = items[from];
            items.RemoveAt(from);
            items.Insert(to, c);
            IsDefault = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public int IndexOf(string name) => items.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(GridColumnDescriptor c) => items.IndexOf(c);
        public int Find(string name) => IndexOf(name);
        public bool Contains(string name) => IndexOf(name) >= 0;
        /// <summary>
        /// Matches mapping names ignoring case and returns the first match or null.
        /// </summary>
        public GridColumnDescriptor FindByMappingName(string mappingName) => items.Find(c => string.Equals(c.MappingName, mappingName, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<GridColumnDescriptor> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => items;
        /// <summary>
        /// Markup adds columns through this method. A value that is not a column descriptor throws
        /// InvalidCastException, while a null value reaches Add and fails when its TableDescriptor
        /// is set.
        /// </summary>
        int IList.Add(object value) => Add((GridColumnDescriptor)value);
        bool IList.Contains(object value) => items.Contains(value as GridColumnDescriptor);
        int IList.IndexOf(object value) => items.IndexOf(value as GridColumnDescriptor);
        /// <summary>
        /// Inserting, removing and setting through IList are not supported; only Add and reads go
        /// through.
        /// </summary>
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
        void IList.RemoveAt(int index) => throw new NotSupportedException();
        object IList.this[int index] { get => items[index]; set => throw new NotSupportedException(); }
        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => false;

        /// <summary>The columns as a list.</summary>
        internal ArrayList _inner => new ArrayList(items);
    }

    /// <summary>
    /// Refers to its column by name only; GridTable resolves the name through the columns when
    /// laying cells out.
    /// </summary>
    public class GridVisibleColumnDescriptor : DescriptorBase
    {
        public GridVisibleColumnDescriptor() { }
        public GridVisibleColumnDescriptor(string name) { Name = name; }
        public string Name { get; set; }
        public override string GetName() => Name;
        public override string ToString() => Name;
    }

    /// <summary>An ICollection, so that a page's markup can list its visible columns (&lt;VisibleColumns&gt;).</summary>
    public class GridVisibleColumnDescriptorCollection : IEnumerable<GridVisibleColumnDescriptor>, ICollection
    {
        private readonly List<GridVisibleColumnDescriptor> items = new List<GridVisibleColumnDescriptor>();
        public int Count => items.Count;
        public GridVisibleColumnDescriptor this[int index] => items[index];
        public GridVisibleColumnDescriptor this[string name] => items.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        /// <summary>
        /// Duplicates and names missing from the columns are accepted. Such a name shows no column,
        /// since GetColumnDescriptorAt then returns null.
        /// </summary>
        public int Add(GridVisibleColumnDescriptor c) { items.Add(c); return items.Count - 1; }
        public int Add(string name) => Add(new GridVisibleColumnDescriptor(name));
        /// <summary>
        /// An unknown name is ignored.
        /// </summary>
        public void Remove(string name) { int i = IndexOf(name); if (i >= 0) items.RemoveAt(i); }
        public void Clear() => items.Clear();
        public int IndexOf(string name) => items.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public int Find(string name) => IndexOf(name);
        public bool Contains(string name) => IndexOf(name) >= 0;

        /// <summary>
        /// As with the columns, the target index counts after removal.
        /// </summary>
        public void Move(int from, int to)
        {
            GridVisibleColumnDescriptor c = items[from];
            items.RemoveAt(from);
            items.Insert(to, c);
        }

        public IEnumerator<GridVisibleColumnDescriptor> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => items;

        /// <summary>The visible columns as a list.</summary>
        internal ArrayList inner => new ArrayList(items);
    }

    /// <summary>A set of columns laid out in several rows of one record.</summary>
    public class GridColumnSetDescriptor : DescriptorBase
    {
        public GridColumnSetDescriptor(string name) { Name = name; }
        public string Name { get; set; }
        public GridColumnSpanDescriptorCollection ColumnSpans { get; } = new GridColumnSpanDescriptorCollection();
        /// <summary>
        /// Span names are matched exactly and with case.
        /// </summary>
        public bool Contains(string columnName) => ColumnSpans.IndexOf(columnName) >= 0;

        /// <summary>Columns the set takes: the rightmost edge of its spans.</summary>
        public int GetColCount()
        {
            // Spans whose ranges end at columns 0 and 2 give 3. A set with no spans gives 0.
            int n = 0;
            foreach (GridColumnSpanDescriptor s in ColumnSpans)
                n = Math.Max(n, s.Range.Right + 1);
            return n;
        }

        public override string GetName() => Name;
    }

    public class GridColumnSetDescriptorCollection : IEnumerable
    {
        private readonly List<GridColumnSetDescriptor> items = new List<GridColumnSetDescriptor>();
        public int Count => items.Count;
        public GridColumnSetDescriptor this[int index] => items[index];
        /// <summary>
        /// A set of this name is tried first; otherwise the result is the first set that contains a
        /// column of this name.
        /// </summary>
        public GridColumnSetDescriptor this[string name] => items.Find(s => s.Name == name) ?? GetColumnSetDescriptor(name);
        public int Add(GridColumnSetDescriptor s) { items.Add(s); return items.Count - 1; }
        /// <summary>
        /// Returns the first set whose spans include the column, or null.
        /// </summary>
        public GridColumnSetDescriptor GetColumnSetDescriptor(string columnName) => items.Find(s => s.Contains(columnName));
        public bool ContainsColumn(string columnName) => GetColumnSetDescriptor(columnName) != null;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Where a column sits inside a column set.</summary>
    public class GridColumnSpanDescriptor
    {
        public GridColumnSpanDescriptor(string name) { Name = name; }
        public string Name { get; set; }
        /// <summary>
        /// A new span covers the single cell at row 0, column 0 until its range is set.
        /// </summary>
        public Syncfusion.Windows.Forms.Grid.GridRangeInfo Range { get; set; } = Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cell(0, 0);
    }

    public class GridColumnSpanDescriptorCollection : IEnumerable
    {
        private readonly List<GridColumnSpanDescriptor> items = new List<GridColumnSpanDescriptor>();
        public int Count => items.Count;
        public GridColumnSpanDescriptor this[int index] => items[index];
        public GridColumnSpanDescriptor this[string name] => items.Find(s => s.Name == name);
        public int Add(GridColumnSpanDescriptor s) { items.Add(s); return items.Count - 1; }
        public int IndexOf(string name) => items.FindIndex(s => s.Name == name);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A header spanning several columns above the column headers.</summary>
    public class GridStackedHeaderDescriptor : DescriptorBase
    {
        public GridStackedHeaderDescriptor(string name, string headerText, string[] visibleColumns)
        {
            Name = name;
            HeaderText = headerText;
            // A null array gives an empty list. The names are copied, so later changes to the
            // passed array are not seen.
            VisibleColumns = new List<string>(visibleColumns ?? new string[0]);
        }

        public string Name { get; set; }
        public string HeaderText { get; set; }
        public List<string> VisibleColumns { get; }

        /// <summary>The stacked headers of the row this header is in.</summary>
        public GridStackedHeaderDescriptorCollection Collection { get; internal set; }

        public override string GetName() => Name;
    }

    public class GridStackedHeaderDescriptorCollection : IEnumerable<GridStackedHeaderDescriptor>
    {
        private readonly List<GridStackedHeaderDescriptor> items = new List<GridStackedHeaderDescriptor>();
        public int Count => items.Count;
        public GridStackedHeaderDescriptor this[int index] => items[index];

        public int Add(GridStackedHeaderDescriptor header)
        {
            // Sets the back reference; a header added to two collections points to the last one.
            header.Collection = this;
            items.Add(header);
            return items.Count - 1;
        }

        /// <summary>Index of the header with the given name or header text, -1 when none.</summary>
        public int Find(string name) => items.FindIndex(h => h.Name == name || h.HeaderText == name);
        public IEnumerator<GridStackedHeaderDescriptor> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A row of summaries under a table or group.</summary>
    public class GridSummaryRowDescriptor : DescriptorBase
    {
        public GridSummaryRowDescriptor() { }
        public GridSummaryRowDescriptor(string name) { Name = name; }
        public string Name { get; set; }
        /// <summary>
        /// Defaults to empty. GridTable reads Title.Length when typing summary cells, so the title
        /// is kept non-null.
        /// </summary>
        public string Title { get; set; } = string.Empty;
        public bool IsPageLevelSummary { get; set; }
        public bool Visible { get; set; } = true;
        public List<GridSummaryColumnDescriptor> SummaryColumns { get; } = new List<GridSummaryColumnDescriptor>();

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCell))]
        public ITemplate TitleTemplate { get; set; }

        public override string GetName() => Name;
    }

    public class GridSummaryRowDescriptorCollection : IEnumerable
    {
        private readonly List<GridSummaryRowDescriptor> items = new List<GridSummaryRowDescriptor>();
        public int Count => items.Count;
        public GridSummaryRowDescriptor this[int index] => items[index];
        public GridSummaryRowDescriptor this[string name] => items.Find(s => s.Name == name);
        public int Add(GridSummaryRowDescriptor s) { items.Add(s); return items.Count - 1; }
        /// <summary>
        /// Counts only the rows marked visible.
        /// </summary>
        public int VisibleRowCount => items.FindAll(s => s.Visible).Count;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public enum SummaryType { Count, Int32Aggregate, DoubleAggregate, MaxLength, StringAggregate, Custom }

    /// <summary>One summary of a column: its kind and the format that shows it.</summary>
    public class GridSummaryColumnDescriptor : DescriptorBase
    {
        public GridSummaryColumnDescriptor() { }

        public GridSummaryColumnDescriptor(string name, SummaryType summaryType, string dataMember, string format)
        {
            Name = name;
            SummaryType = summaryType;
            DataMember = dataMember;
            Format = format;
        }

        public string Name { get; set; }
        public string DataMember { get; set; }
        public string DisplayColumn { get; set; }
        public SummaryType SummaryType { get; set; }
        /// <summary>
        /// Placeholders in the format are replaced literally; text that is not a known placeholder
        /// stays as it is.
        /// </summary>
        public string Format { get; set; } = "{Count}";

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridCell))]
        public ITemplate DisplayTemplate { get; set; }

        public override string GetName() => Name;

        /// <summary>The summary of the given records, formatted: {Count}, {Sum}, {Average}, {Minimum}, {Maximum}.</summary>
        public string GetDisplayText(IEnumerable records)
        {
            // Null and DBNull values are skipped. Other values are counted even when they are not
            // numeric, but only numeric ones add to the sum, minimum and maximum. Values 2, "x",
            // null and 4 give Count 3, Sum 6, Average 2, Minimum 2, Maximum 4.
            int count = 0;
            // Min and max start as NaN and print as NaN when no value parses as a number.
            double sum = 0, min = double.NaN, max = double.NaN;
            foreach (Record r in records)
            {
                object v = r.GetValue(DataMember);
                if (v == null || v is DBNull)
                    continue;
                count++;
                // Values are turned into text and parsed with the invariant culture, so parsing
                // does not depend on the current culture. The output below is formatted with the
                // current culture.
                if (double.TryParse(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double d))
                {
                    sum += d;
                    min = double.IsNaN(min) ? d : Math.Min(min, d);
                    max = double.IsNaN(max) ? d : Math.Max(max, d);
                }
            }
            // Average divides the sum by all counted values, numeric or not, and is "0" when
            // nothing was counted.
            return (Format ?? string.Empty).Replace("{Count}", count.ToString()).Replace("{Sum}", sum.ToString())
                .Replace("{Average}", count > 0 ? (sum / count).ToString() : "0").Replace("{Minimum}", min.ToString()).Replace("{Maximum}", max.ToString());
        }
    }

    /// <summary>A relation of the grid's table to a child table.</summary>
    public class GridRelationDescriptorCollection : IEnumerable<GridRelationDescriptor>
    {
        private readonly List<GridRelationDescriptor> items = new List<GridRelationDescriptor>();
        public int Count => items.Count;
        public GridRelationDescriptor this[int index] => items[index];
        /// <summary>
        /// Relation names are matched exactly and with case; a missing name gives null.
        /// </summary>
        public GridRelationDescriptor this[string name] => items.Find(r => r.Name == name);
        public int Add(GridRelationDescriptor relation) { items.Add(relation); return items.Count - 1; }
        public IEnumerator<GridRelationDescriptor> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class GridRelationDescriptor : RelationDescriptor
    {
        /// <summary>The descriptor of the table the relation starts from.</summary>
        public GridTableDescriptor ParentTableDescriptor { get; set; }

        public new GridTableDescriptor ChildTableDescriptor
        {
            // The getter casts, so a child descriptor that is not a GridTableDescriptor throws
            // InvalidCastException when read.
            get => (GridTableDescriptor)base.ChildTableDescriptor;
            set => base.ChildTableDescriptor = value;
        }
    }
}
