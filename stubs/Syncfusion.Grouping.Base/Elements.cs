// Stand-in for the grouping engine's element tree: a table's top-level group (ChildTable) holds sections
// (caption, column headers, details, summaries); the details hold records or subgroups. Each ChildTable
// lists the elements it shows, in order, as its DisplayElements.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.Grouping
{
    public enum DisplayElementKind
    {
        None, Record, RecordPreview, RecordPreviewRow, Caption, HeaderCaption, ColumnHeader, StackedHeader, StackedHeaderRow,
        Summary, GroupSummary, GroupFooter, GroupFooterSection, GroupHeader, GroupHeaderSection, GroupPreview, GroupCaption,
        GroupByCaption, GroupBySummaryCaption, Group, ChildTable, NestedTable, AddNew, AddNewRecord, FilterBar, Footer,
        FrozenRecord, Blank, Empty, InsideEmptyRow, TemplateHost
    }

    public class Element : IDisposable
    {
        private Table parentTable;

        protected Element(Element parent)
        {
            ParentElement = parent;
            parentTable = parent?.ParentTable;
        }

        public Element ParentElement { get; internal set; }

        public virtual DisplayElementKind Kind => DisplayElementKind.None;

        public Table ParentTable
        {
            get => parentTable ?? (ParentElement is Table t ? t : ParentElement?.ParentTable);
            set => parentTable = value;
        }

        public TableDescriptor ParentTableDescriptor => ParentTable?.TableDescriptor;
        public Engine Engine => ParentTable?.Engine;
        public Table EngineTable => Engine?.Table;

        /// <summary>The nearest group above this element.</summary>
        public Group ParentGroup
        {
            get
            {
                for (Element e = ParentElement; e != null; e = e.ParentElement)
                    if (e is Group g)
                        return g;
                return null;
            }
        }

        /// <summary>The child table that lists this element (the element itself for a child table).</summary>
        public ChildTable ParentChildTable
        {
            get
            {
                for (Element e = this; e != null; e = e.ParentElement)
                    if (e is ChildTable ct)
                        return ct;
                return null;
            }
        }

        /// <summary>The record this element belongs to (the element itself for a record).</summary>
        public Record ParentRecord
        {
            get
            {
                for (Element e = this; e != null; e = e.ParentElement)
                    if (e is Record r)
                        return r;
                return null;
            }
        }

        public Section ParentSection
        {
            get
            {
                for (Element e = this; e != null; e = e.ParentElement)
                    if (e is Section s)
                        return s;
                return null;
            }
        }

        public virtual int GroupLevel => ParentGroup?.GroupLevel ?? 0;

        /// <summary>The element's position in its child table's display elements, -1 when not shown.</summary>
        public int GetRowIndex() => ParentChildTable?.DisplayElements.IndexOf(this) ?? -1;

        public bool IsCaption() => Kind == DisplayElementKind.Caption;
        public bool IsRecord() => Kind == DisplayElementKind.Record || Kind == DisplayElementKind.AddNewRecord;
        public bool IsColumnHeader() => Kind == DisplayElementKind.ColumnHeader;
        public bool IsFilterBar() => Kind == DisplayElementKind.FilterBar;

        public virtual Record GetRecord() => ParentRecord;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>A part of a group: its caption, column headers, details or footer.</summary>
    public abstract class Section : Element
    {
        protected Section(Group parent) : base(parent) { }

        /// <summary>The rows this section shows.</summary>
        protected internal abstract IEnumerable<Element> GetDisplayElements();
    }

    public class CaptionSection : Section
    {
        public CaptionSection(Group parent) : base(parent) { }
        public List<CaptionRow> CaptionRows { get; } = new List<CaptionRow>();
        public override DisplayElementKind Kind => DisplayElementKind.GroupHeaderSection;
        protected internal override IEnumerable<Element> GetDisplayElements() => CaptionRows;

        /// <summary>A caption shown above paged rows; null shows the plain caption.</summary>
        public string PagingCaptionText { get; set; }
    }

    public class ColumnHeaderSection : Section
    {
        public ColumnHeaderSection(Group parent) : base(parent) { }
        public List<ColumnHeaderRow> ColumnHeaderRows { get; } = new List<ColumnHeaderRow>();
        public override DisplayElementKind Kind => DisplayElementKind.GroupHeaderSection;
        protected internal override IEnumerable<Element> GetDisplayElements() => ColumnHeaderRows;
    }

    /// <summary>The records or subgroups of a group.</summary>
    public class DetailsSection : Section
    {
        public DetailsSection(Group parent) : base(parent) { }

        protected internal override IEnumerable<Element> GetDisplayElements()
        {
            var g = (Group)ParentElement;
            if (g.Groups.Count > 0)
            {
                foreach (Group sub in g.Groups)
                    if (sub.GetFilteredRecordCount() > 0)
                        foreach (Element e in sub.GetDisplayElements())
                            yield return e;
            }
            else
            {
                foreach (Record r in g.FilteredRecords)
                    yield return r;
            }
        }
    }

    public class SummarySection : Section
    {
        public SummarySection(Group parent) : base(parent) { }
        public List<SummaryRow> SummaryRows { get; } = new List<SummaryRow>();
        public override DisplayElementKind Kind => DisplayElementKind.GroupFooterSection;
        protected internal override IEnumerable<Element> GetDisplayElements() => SummaryRows;
    }

    /// <summary>Placeholder section for an add-new row; this engine adds none.</summary>
    public class AddNewRecordSection : Section
    {
        public AddNewRecordSection(Group parent) : base(parent) { }
        public RecordsInDetailsCollection Records { get; } = new RecordsInDetailsCollection();
        protected internal override IEnumerable<Element> GetDisplayElements() { yield break; }
    }

    /// <summary>Placeholder section for an inline filter bar; this engine adds none.</summary>
    public class FilterBarSection : Section
    {
        public FilterBarSection(Group parent) : base(parent) { }
        protected internal override IEnumerable<Element> GetDisplayElements() { yield break; }
    }

    public class CaptionRow : Element
    {
        public CaptionRow(CaptionSection parent) : base(parent) { }
        public override DisplayElementKind Kind => DisplayElementKind.Caption;
        public new CaptionSection ParentElement => (CaptionSection)base.ParentElement;
        public override Record GetRecord() => null;
    }

    public class ColumnHeaderRow : Element
    {
        public ColumnHeaderRow(ColumnHeaderSection parent) : base(parent) { }
        public override DisplayElementKind Kind => DisplayElementKind.ColumnHeader;
        public override Record GetRecord() => null;
    }

    public class SummaryRow : Element
    {
        public SummaryRow(SummarySection parent) : base(parent) { }
        public override DisplayElementKind Kind => DisplayElementKind.Summary;
        public override Record GetRecord() => null;
    }

    /// <summary>A record's nested child table row.</summary>
    public class NestedTable : Element
    {
        public NestedTable(Record parent, ChildTable childTable) : base(parent) { ChildTable = childTable; }
        public override DisplayElementKind Kind => DisplayElementKind.NestedTable;
        public ChildTable ChildTable { get; }
        public bool IsExpanded { get; set; }
    }

    public class NestedTableCollection : IEnumerable
    {
        private readonly List<NestedTable> items = new List<NestedTable>();
        public int Count => items.Count;
        public NestedTable this[int index] => items[index];
        public int IndexOf(NestedTable nt) => items.IndexOf(nt);
        public void Add(NestedTable nt) => items.Add(nt);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A group of records that share the values of the grouped columns.</summary>
    public class Group : Element
    {
        private bool isExpanded;

        public Group(Table table, Group parent) : base(parent)
        {
            ParentTable = table;
        }

        public override DisplayElementKind Kind => DisplayElementKind.Group;

        /// <summary>The value of the grouped column shared by this group's records.</summary>
        public object Category { get; internal set; }

        /// <summary>The grouped-column values from the top group down to this one.</summary>
        public object CategoryKeys { get; internal set; }

        public object UniqueGroupId => CategoryKeys;

        /// <summary>The grouped column this group's category comes from.</summary>
        public string Name { get; internal set; }

        private int groupLevel;
        public override int GroupLevel => groupLevel;
        internal void SetGroupLevel(int level) => groupLevel = level;

        public GroupsInDetailsCollection Groups { get; } = new GroupsInDetailsCollection();
        public RecordsInDetailsCollection Records { get; } = new RecordsInDetailsCollection();
        public RecordsInDetailsCollection FilteredRecords { get; } = new RecordsInDetailsCollection();
        public SectionCollection Sections { get; } = new SectionCollection();

        /// <summary>Expands (or collapses) every group below this one.</summary>
        public void ExpandAllGroups(bool includeThisGroup)
        {
            if (includeThisGroup)
                IsExpanded = true;
            foreach (Group g in Groups)
                g.ExpandAllGroups(true);
        }

        /// <summary>The bound items of the group's filtered records.</summary>
        public IList GroupTypedListRecords
        {
            get
            {
                var list = new ArrayList();
                foreach (Record r in FilteredRecords)
                    list.Add(r.GetData());
                return list;
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                    return;
                Table t = ParentTable;
                var e = new GroupEventArgs(this);
                if (value) t?.RaiseGroupExpanding(e); else t?.RaiseGroupCollapsing(e);
                if (e.Cancel)
                    return;
                isExpanded = value;
                ParentChildTable?.InvalidateDisplayElements();
                if (value) t?.RaiseGroupExpanded(e); else t?.RaiseGroupCollapsed(e);
            }
        }

        internal void SetExpandedQuietly(bool value) => isExpanded = value;

        public int GetFilteredRecordCount() => FilteredRecords.Count;

        /// <summary>Subgroups when grouped further, else filtered records.</summary>
        public int GetChildCount() => Groups.Count > 0 ? Groups.Count : FilteredRecords.Count;

        /// <summary>How many display elements this group shows.</summary>
        public int GetVisibleCount()
        {
            int n = 0;
            foreach (Element e in GetDisplayElements())
                n++;
            return n;
        }

        public Record FindAddNewRecord() => null;

        /// <summary>Whether a section (or other child) of this group is shown.</summary>
        public bool IsChildVisible(Element child)
        {
            if (child == null)
                return false;
            if (!IsExpanded)
                return child is CaptionSection;
            foreach (Element e in (child as Section)?.GetDisplayElements() ?? new Element[] { child })
                return true;
            return false;
        }

        /// <summary>This group's rows, in order: the caption; and when expanded the column headers, details and footer.</summary>
        protected internal IEnumerable<Element> GetDisplayElements()
        {
            foreach (Section s in Sections)
            {
                if (!IsExpanded && !(s is CaptionSection))
                    continue;
                foreach (Element e in s.GetDisplayElements())
                    yield return e;
            }
        }

        public override string ToString() => Name + ": " + Category;
    }

    /// <summary>The top-level group of a table (or of a nested table): it lists the elements it shows.</summary>
    public class ChildTable : Group
    {
        private DisplayElementsInTableCollection displayElements;
        private static int nextId;

        public ChildTable(Table table) : base(table, null)
        {
            Id = ++nextId;
            SetExpandedQuietly(true);
        }

        public override DisplayElementKind Kind => DisplayElementKind.ChildTable;

        public int Id { get; }

        public new string Name => ParentTableDescriptor?.Name ?? string.Empty;

        public NestedTable ParentNestedTable { get; internal set; }

        public Element ParentDisplayElement => (Element)ParentNestedTable ?? this;

        public DisplayElementsInTableCollection DisplayElements
        {
            get
            {
                ParentTable?.EnsureInitialized();
                if (displayElements == null)
                    displayElements = new RuntimeElementsInTableCollection(GetDisplayElements());
                return displayElements;
            }
        }

        /// <summary>All elements shown, the same as DisplayElements.</summary>
        public DisplayElementsInTableCollection Elements => DisplayElements;

        internal void InvalidateDisplayElements() => displayElements = null;
    }

    /// <summary>The elements a child table shows, in display order.</summary>
    public class DisplayElementsInTableCollection : IEnumerable<Element>
    {
        private readonly List<Element> items;

        internal DisplayElementsInTableCollection(IEnumerable<Element> elements) { items = new List<Element>(elements); }

        public int Count => items.Count;
        public Element this[int index] => index >= 0 && index < items.Count ? items[index] : null;
        public int IndexOf(Element e) => items.IndexOf(e);
        public bool Contains(Element e) => items.Contains(e);
        public IEnumerator<Element> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The runtime list of display elements (the same list as DisplayElementsInTableCollection).</summary>
    public class RuntimeElementsInTableCollection : DisplayElementsInTableCollection
    {
        internal RuntimeElementsInTableCollection(IEnumerable<Element> elements) : base(elements) { }
    }

    public class GroupsInDetailsCollection : IEnumerable
    {
        private readonly List<Group> items = new List<Group>();
        public int Count => items.Count;
        public Group this[int index] => items[index];
        public Group this[string category] => items.Find(g => string.Equals(Convert.ToString(g.Category), category, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(Group g) => items.IndexOf(g);
        internal void Add(Group g) => items.Add(g);
        internal void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class RecordsInDetailsCollection : IEnumerable
    {
        private readonly List<Record> items = new List<Record>();
        public int Count => items.Count;
        public Record this[int index] => items[index];
        public int IndexOf(Record r) => items.IndexOf(r);
        public bool Contains(Record r) => items.Contains(r);
        internal void Add(Record r) => items.Add(r);
        internal void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class SectionCollection : IEnumerable
    {
        private readonly List<Section> items = new List<Section>();
        public int Count => items.Count;
        public Section this[int index] => items[index];
        public void Add(Section s) => items.Add(s);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
