// Stand-in for the grouping engine (Engine): it binds a data source, describes its fields in a
// TableDescriptor and keeps the Table of records, groups and display elements built from it. The
// Create* methods are the points where a derived engine (the grid's) supplies its own element types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Syncfusion.Grouping
{
    public class Engine : IDisposable
    {
        private object dataSource;
        private string dataMember = string.Empty;
        private TableDescriptor tableDescriptor;
        private Table table;
        private readonly SourceListSet sourceListSet = new SourceListSet();
        private bool useLazyUniformChildListRelation;

        public Engine() { }

        public event EventHandler DataSourceChanged;
        public event DescriptorPropertyChangedEventHandler PropertyChanged;

        /// <summary>The bound data: a list, a DataTable/DataView/DataSet, an IListSource or any IEnumerable.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (ReferenceEquals(dataSource, value))
                    return;
                dataSource = value;
                OnDataSourceChanged();
            }
        }

        public string DataMember
        {
            get => dataMember;
            set
            {
                dataMember = value ?? string.Empty;
                OnDataSourceChanged();
            }
        }

        public bool AllowResetTableDescriptorWhenDataSourceSetNull { get; set; } = true;

        public bool UseLazyUniformChildListRelation
        {
            get => useLazyUniformChildListRelation;
            set => useLazyUniformChildListRelation = value;
        }

        public bool ShouldSerializeUseLazyUniformChildListRelation() => useLazyUniformChildListRelation;

        public void ResetUseLazyUniformChildListRelation() => useLazyUniformChildListRelation = false;

        public SourceListSet SourceListSet => sourceListSet;

        public TableDescriptor TableDescriptor
        {
            get
            {
                if (tableDescriptor == null)
                {
                    tableDescriptor = CreateTableDescriptor();
                    tableDescriptor.Name = SourceListName;
                }
                return tableDescriptor;
            }
        }

        public Table Table
        {
            get
            {
                if (table == null)
                    table = CreateTable(null);
                return table;
            }
        }

        /// <summary>True once the table has been created.</summary>
        public bool HasTable => table != null;

        internal string SourceListName
        {
            get
            {
                if (!string.IsNullOrEmpty(dataMember))
                    return dataMember;
                if (dataSource is DataTable dt)
                    return dt.TableName;
                if (dataSource is DataView dv && dv.Table != null)
                    return dv.Table.TableName;
                return string.Empty;
            }
        }

        protected virtual TableDescriptor CreateTableDescriptor() => new TableDescriptor(this);

        protected virtual Table CreateTable(Table relationParentTable) => new Table(this, TableDescriptor);

        protected internal virtual Record CreateRecord(Table table, object item, int sourceIndex) => new Record(table, item, sourceIndex);

        protected internal virtual Group CreateGroup(Table table, Group parent) => new Group(table, parent);

        protected internal virtual ChildTable CreateChildTable(Table table) => new ChildTable(table);

        protected internal virtual CaptionSection CreateCaptionSection(Group group) => new CaptionSection(group);

        protected internal virtual CaptionRow CreateCaptionRow(CaptionSection section) => new CaptionRow(section);

        protected internal virtual ColumnHeaderSection CreateColumnHeaderSection(Group group) => new ColumnHeaderSection(group);

        protected internal virtual ColumnHeaderRow CreateColumnHeaderRow(ColumnHeaderSection section) => new ColumnHeaderRow(section);

        /// <summary>The summary rows shown in a group's footer; none unless a derived engine defines them.</summary>
        protected internal virtual IEnumerable<SummaryRow> CreateSummaryRows(SummarySection section) { yield break; }

        /// <summary>Whether a group shows a caption row above its details.</summary>
        protected internal virtual bool ShowGroupCaption(Group group) => !(group is ChildTable);

        /// <summary>Whether a group shows a row of column headers above its details.</summary>
        protected internal virtual bool ShowGroupColumnHeaders(Group group) => group is ChildTable;

        /// <summary>Whether a newly created group starts expanded.</summary>
        protected internal virtual bool IsGroupExpandedInitially(Group group) => true;

        /// <summary>Resolves the data source to the list of items the table shows.</summary>
        public IList GetSourceList()
        {
            object ds = dataSource;
            if (ds == null)
                return null;
            if (ds is DataSet set)
            {
                DataTable dt = dataMember.Length > 0 ? set.Tables[dataMember] : set.Tables.Count > 0 ? set.Tables[0] : null;
                return dt?.DefaultView;
            }
            if (ds is DataTable dataTable)
                return dataTable.DefaultView;
            if (ds is IListSource listSource)
                ds = listSource.GetList();
            if (ds is IList list)
                return list;
            if (ds is IEnumerable enumerable)
            {
                var copy = new ArrayList();
                foreach (object o in enumerable)
                    copy.Add(o);
                return copy;
            }
            return new ArrayList { ds };
        }

        protected virtual void OnDataSourceChanged()
        {
            IList list = GetSourceList();
            sourceListSet.Set(SourceListName, list);
            if (dataSource == null && !AllowResetTableDescriptorWhenDataSourceSetNull)
            {
                table?.MarkDirty();
            }
            else
            {
                tableDescriptor?.OnSourceListChanged();
                if (tableDescriptor != null)
                    tableDescriptor.Name = SourceListName;
                table?.MarkDirty();
            }
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(new DescriptorPropertyChangedEventArgs("DataSource", null));
        }

        protected internal virtual void OnPropertyChanged(DescriptorPropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);

        /// <summary>A record of the source list was added, changed or deleted: the table is rebuilt on next use.</summary>
        public virtual void OnSourceListRecordChanged(RecordChangedEventArgs e)
        {
            table?.MarkDirty();
            TableDescriptor.RaiseSourceListRecordChanged(e);
            EventsTarget?.OnSourceListRecordChanged(e);
        }

        /// <summary>Drops the table; the next access builds it again from the data source.</summary>
        public void ResetTable()
        {
            table?.Dispose();
            table = null;
        }

        /// <summary>Copies data binding and table layout from another engine.</summary>
        public virtual void InitializeFrom(Engine other)
        {
            if (other == null)
                return;
            dataMember = other.dataMember;
            TableDescriptor.InitializeFrom(other.TableDescriptor);
            table?.MarkDirty();
        }

        /// <summary>The object told about the table's changes (the control that shows the table).</summary>
        protected internal virtual ITableEventsTarget EventsTarget => null;

        public virtual void Dispose() => ResetTable();
    }

    /// <summary>The source lists an engine knows by name.</summary>
    public class SourceListSet : IEnumerable
    {
        private readonly Dictionary<string, SourceListSetEntry> entries = new Dictionary<string, SourceListSetEntry>();

        public SourceListSetEntry this[string name] => entries.TryGetValue(name ?? string.Empty, out SourceListSetEntry e) ? e : null;

        public bool Contains(string name) => entries.ContainsKey(name ?? string.Empty);

        public void Add(string name, IList list) => Set(name, list);

        public void Add(SourceListSetEntry entry) => entries[entry.Name] = entry;

        internal void Set(string name, IList list)
        {
            entries.Clear();
            if (list != null)
                entries[name ?? string.Empty] = new SourceListSetEntry(name ?? string.Empty, list);
        }

        public int Count => entries.Count;

        public IEnumerator GetEnumerator() => entries.Values.GetEnumerator();
    }

    public class SourceListSetEntry
    {
        public SourceListSetEntry(string name, IList list)
        {
            Name = name;
            List = list;
        }

        public string Name { get; }
        public IList List { get; set; }
    }
}
