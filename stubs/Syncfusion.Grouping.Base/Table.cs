// Stand-in for the grouping engine's Table: it reads the engine's source list into records, filters
// them with the descriptor's record filters, sorts them by the grouped then the sorted columns, and
// categorizes them into nested groups, one level per grouped column. The build runs again whenever
// the data source or the sort, group or filter settings change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Syncfusion.Grouping
{
    /// <summary>A table is the root element of its records and groups (its own ParentTable is null).</summary>
    public class Table : Element
    {
        private bool dirty = true;
        private bool building;
        private ChildTable topLevelGroup;
        private Element currentElement;
        private Record addNewRecord;
        private readonly RecordsInTableCollection records = new RecordsInTableCollection();
        private readonly RecordsInTableCollection filteredRecords = new RecordsInTableCollection();
        private readonly RecordsInTableCollection unsortedRecords = new RecordsInTableCollection();
        private readonly Dictionary<string, bool> expandedGroups = new Dictionary<string, bool>();

        public Table(Engine engine, TableDescriptor tableDescriptor) : base(null)
        {
            Engine = engine;
            TableDescriptor = tableDescriptor;
            CurrentRecordManager = new CurrentRecordManager(this);
            SelectedRecords = new SelectedRecordsCollection(this);
            RelatedTables = new Hashtable();
        }

        public new Engine Engine { get; }
        public TableDescriptor TableDescriptor { get; }
        public new TableDescriptor ParentTableDescriptor => TableDescriptor;
        public Table RelationParentTable { get; protected set; }
        public Hashtable RelatedTables { get; }
        public CurrentRecordManager CurrentRecordManager { get; }
        public SelectedRecordsCollection SelectedRecords { get; }
        public IPassThroughGroupingResult PassThroughGroupingResult { get; set; }

        /// <summary>First and last record index of the page being shown.</summary>
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }

        /// <summary>The child table currently rendered for this table (a nested table while it renders).</summary>
        public ChildTable FilteredChildTable { get; set; }

        /// <summary>True when the records must be read, sorted and grouped again before use.</summary>
        public bool TableDirty
        {
            get => dirty;
            set => dirty = value;
        }

        /// <summary>The bound list (the engine's source list).</summary>
        public IList SourceList => Engine.GetSourceList();

        public ChildTable TopLevelGroup
        {
            get
            {
                EnsureInitialized();
                return topLevelGroup;
            }
        }

        public DisplayElementsInTableCollection DisplayElements => TopLevelGroup.DisplayElements;

        /// <summary>All records, sorted, including those the filters hide.</summary>
        public RecordsInTableCollection Records
        {
            get
            {
                EnsureInitialized();
                return records;
            }
        }

        /// <summary>The records that pass the filters, in display order.</summary>
        public RecordsInTableCollection FilteredRecords
        {
            get
            {
                EnsureInitialized();
                return filteredRecords;
            }
        }

        public Element CurrentElement
        {
            get => currentElement;
            set
            {
                if (currentElement == value)
                    return;
                var changing = new CurrentRecordContextChangeEventArgs(CurrentRecordAction.AboutToChangePos, this, value, true);
                RaiseCurrentRecordContextChange(changing);
                if (changing.Cancel)
                    return;
                currentElement = value;
                RaiseCurrentRecordContextChange(new CurrentRecordContextChangeEventArgs(CurrentRecordAction.ChangedPos, this, value, false));
            }
        }

        public Record CurrentRecord => currentElement?.GetRecord();

        /// <summary>The record through which a new item is added: its BeginEdit makes the item, its EndEdit adds it to the source.</summary>
        public Record AddNewRecord
        {
            get
            {
                if (addNewRecord == null)
                {
                    addNewRecord = Engine.CreateRecord(this, null, -1);
                    addNewRecord.IsAddNew = true;
                }
                return addNewRecord;
            }
        }

        /// <summary>A new item for the source list, not yet part of it (a DataView's pending row).</summary>
        internal object CreateNewItem()
        {
            IList list = SourceList;
            if (list is DataView view)
                return view.AddNew();
            Type itemType = list == null ? null : TableDescriptor.GetItemType(list) ?? (list.Count > 0 ? list[0]?.GetType() : null);
            return itemType != null && itemType != typeof(object) ? Activator.CreateInstance(itemType) : null;
        }

        /// <summary>Adds the add-new record's item to the source, through the update helper when it can save it.</summary>
        internal void AddToSource(Record record)
        {
            object item = record.GetData();
            IRecordUpdateHelper helper = CurrentRecordManager.UpdateHelper;
            if (helper != null && helper.CanSaveRecord(item))
                helper.AddRecord(item, this);
            else if (item is DataRowView drv)
                drv.EndEdit();
            else if (item != null)
                SourceList.Add(item);
            record.IsAddNew = false;
            addNewRecord = null;
        }

        public bool IsEditing => CurrentRecordManager.IsEditing;

        public void MarkDirty()
        {
            dirty = true;
            topLevelGroup?.InvalidateDisplayElements();
        }

        /// <summary>Drops cached record lists so they are read again.</summary>
        public void ClearCollectionCaches() => MarkDirty();

        /// <summary>Reads the source list again and rebuilds records and groups.</summary>
        public void Reload()
        {
            MarkDirty();
            EnsureInitialized();
        }

        public void EnsureInitialized()
        {
            if (!dirty || building)
                return;
            building = true;
            try
            {
                Build();
                dirty = false;
            }
            finally
            {
                building = false;
            }
        }

        private void Build()
        {
            RememberExpandedGroups();
            bool addNewCurrent = addNewRecord != null && currentElement == addNewRecord;
            object currentItem = addNewCurrent ? null : CurrentRecord?.GetData();
            object pendingItem = addNewRecord?.GetData();
            records.Clear();
            filteredRecords.Clear();
            unsortedRecords.Clear();

            IList list = Engine.GetSourceList();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                    if (pendingItem == null || !Equals(list[i], pendingItem))
                        unsortedRecords.Add(Engine.CreateRecord(this, list[i], i));
            }

            var sorted = new List<Record>();
            foreach (Record r in unsortedRecords)
                sorted.Add(r);
            Comparison<Record> comparison = CreateComparison();
            if (comparison != null)
                StableSort(sorted, comparison);
            foreach (Record r in sorted)
            {
                records.Add(r);
                if (TableDescriptor.RecordFilters.CompareRecord(r))
                    filteredRecords.Add(r);
            }

            topLevelGroup = Engine.CreateChildTable(this);
            topLevelGroup.SetGroupLevel(0);
            topLevelGroup.CategoryKeys = new object[0];
            FillGroup(topLevelGroup, sorted, 0);

            currentElement = addNewCurrent ? addNewRecord : null;
            if (currentItem != null)
                foreach (Record r in records)
                    if (Equals(r.GetData(), currentItem))
                    {
                        currentElement = r;
                        break;
                    }
            if (SelectedRecords.Count > 0)
                SelectedRecords.Rebind(records);
            RaiseCategorizedRecords(new TableEventArgs(this));
        }

        /// <summary>Sections and contents of one group: records of the level, or subgroups per value of the next grouped column.</summary>
        private void FillGroup(Group group, List<Record> sortedRecords, int level)
        {
            if (Engine.ShowGroupCaption(group))
            {
                CaptionSection caption = Engine.CreateCaptionSection(group);
                caption.CaptionRows.Add(Engine.CreateCaptionRow(caption));
                group.Sections.Add(caption);
            }
            if (Engine.ShowGroupColumnHeaders(group))
            {
                ColumnHeaderSection headers = Engine.CreateColumnHeaderSection(group);
                headers.ColumnHeaderRows.Add(Engine.CreateColumnHeaderRow(headers));
                group.Sections.Add(headers);
            }
            var details = new DetailsSection(group);
            group.Sections.Add(details);

            foreach (Record r in sortedRecords)
            {
                group.Records.Add(r);
                if (filteredRecords.Contains(r))
                    group.FilteredRecords.Add(r);
            }

            if (level < TableDescriptor.GroupedColumns.Count)
            {
                string field = TableDescriptor.GroupedColumns[level].Name;
                Group current = null;
                var members = new List<Record>();
                foreach (Record r in sortedRecords)
                {
                    object key = Normalize(r.GetValue(field));
                    if (current == null || !Equals(current.Category, key))
                    {
                        if (current != null)
                            FillGroup(current, members, level + 1);
                        current = Engine.CreateGroup(this, group);
                        current.Name = field;
                        current.Category = key;
                        current.SetGroupLevel(level + 1);
                        var keys = new List<object>((object[])group.CategoryKeys) { key };
                        current.CategoryKeys = keys.ToArray();
                        current.SetExpandedQuietly(IsExpanded(current));
                        group.Groups.Add(current);
                        members = new List<Record>();
                    }
                    members.Add(r);
                }
                if (current != null)
                    FillGroup(current, members, level + 1);
            }
            else
            {
                foreach (Record r in sortedRecords)
                    r.ParentElement = details;
            }

            var summary = new SummarySection(group);
            summary.SummaryRows.AddRange(Engine.CreateSummaryRows(summary));
            if (summary.SummaryRows.Count > 0)
                group.Sections.Add(summary);
        }

        private static object Normalize(object value) => value is DBNull ? null : value;

        private static string GroupKey(Group g) => string.Join("\u001f", Array.ConvertAll((object[])g.CategoryKeys, k => Convert.ToString(k)));

        private bool IsExpanded(Group g) => expandedGroups.TryGetValue(GroupKey(g), out bool x) ? x : Engine.IsGroupExpandedInitially(g);

        private void RememberExpandedGroups()
        {
            if (topLevelGroup == null)
                return;
            var stack = new Stack<Group>();
            stack.Push(topLevelGroup);
            while (stack.Count > 0)
            {
                Group g = stack.Pop();
                if (!(g is ChildTable))
                    expandedGroups[GroupKey(g)] = g.IsExpanded;
                foreach (Group sub in g.Groups)
                    stack.Push(sub);
            }
        }

        /// <summary>Orders records by the grouped columns, then the sorted columns; null when neither is set.</summary>
        private Comparison<Record> CreateComparison()
        {
            var keys = new List<SortColumnDescriptor>();
            foreach (SortColumnDescriptor s in TableDescriptor.GroupedColumns)
                keys.Add(s);
            foreach (SortColumnDescriptor s in TableDescriptor.SortedColumns)
                if (!TableDescriptor.GroupedColumns.Contains(s.Name))
                    keys.Add(s);
            if (keys.Count == 0)
                return null;
            return (a, b) =>
            {
                foreach (SortColumnDescriptor s in keys)
                {
                    int c = CompareValues(Normalize(a.GetValue(s.Name)), Normalize(b.GetValue(s.Name)));
                    if (c != 0)
                        return s.SortDirection == ListSortDirection.Descending ? -c : c;
                }
                return 0;
            };
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            if (x is string sx && y is string sy)
                return string.Compare(sx, sy, StringComparison.CurrentCultureIgnoreCase);
            if (x is IComparable cx && x.GetType() == y.GetType())
                return cx.CompareTo(y);
            return FilterCondition.Compare(x, y);
        }

        private static void StableSort(List<Record> list, Comparison<Record> comparison)
        {
            var indexed = new List<KeyValuePair<int, Record>>();
            for (int i = 0; i < list.Count; i++)
                indexed.Add(new KeyValuePair<int, Record>(i, list[i]));
            indexed.Sort((a, b) =>
            {
                int c = comparison(a.Value, b.Value);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            for (int i = 0; i < list.Count; i++)
                list[i] = indexed[i].Value;
        }

        public void ExpandAllGroups()
        {
            var stack = new Stack<Group>();
            stack.Push(TopLevelGroup);
            while (stack.Count > 0)
            {
                Group g = stack.Pop();
                if (!(g is ChildTable))
                    g.IsExpanded = true;
                foreach (Group sub in g.Groups)
                    stack.Push(sub);
            }
        }

        public int GetFilteredRecordCount() => FilteredRecords.Count;

        public int GetChildCount() => TopLevelGroup.GetChildCount();

        public void BeginEdit() => CurrentRecordManager.BeginEdit();
        public void EndEdit() => CurrentRecordManager.EndEdit();
        public void CancelEdit() => CurrentRecordManager.CancelEdit();

        public void MoveFirst() => CurrentRecordManager.MoveTo(FilteredRecords.Count > 0 ? FilteredRecords[0] : null);
        public void MoveLast() => CurrentRecordManager.MoveTo(FilteredRecords.Count > 0 ? FilteredRecords[FilteredRecords.Count - 1] : null);

        /// <summary>Reports a change of the source list as the list itself would, so the table is rebuilt.</summary>
        public void SimulateListChanged(ListChangedEventArgs e)
        {
            MarkDirty();
            var args = new TableListChangedEventArgs(this, e);
            TableDescriptor.RaiseSourceListListChanged(args);
            Engine.EventsTarget?.OnSourceListListChanged(args);
            Engine.EventsTarget?.OnSourceListListChangedCompleted(args);
        }

        /// <summary>Deletes the record from the source, through the update helper when one is set.</summary>
        public void DeleteRecord(Record record)
        {
            var e = new RecordEventArgs(record);
            TableDescriptor.RaiseRecordDeleting(e);
            if (e.Cancel)
                return;
            Engine.EventsTarget?.OnRecordDeleting(e);
            if (e.Cancel)
                return;
            bool deleted = CurrentRecordManager.UpdateHelper != null
                ? CurrentRecordManager.UpdateHelper.DeleteRecord(record.GetData(), this)
                : RemoveFromSource(record);
            if (!deleted)
                return;
            if (CurrentRecord == record)
                currentElement = null;
            SelectedRecords.Remove(record);
            MarkDirty();
            TableDescriptor.RaiseRecordDeleted(e);
            Engine.EventsTarget?.OnRecordDeleted(e);
        }

        private bool RemoveFromSource(Record record)
        {
            object item = record.GetData();
            if (item is DataRowView drv)
            {
                drv.Delete();
                return true;
            }
            IList list = SourceList;
            if (list == null || list.IsReadOnly || list.IsFixedSize)
                return false;
            list.Remove(item);
            return true;
        }

        /// <summary>Returns the nested child table for the given keys; this engine binds no related lists, so it is the top-level group.</summary>
        public ChildTable AddChildTableIfNotExists(object[] keyValues) => TopLevelGroup;

        /// <summary>
        /// These three have empty bodies in this stub, so calling them changes nothing; in
        /// Syncfusion's grouping engine they mark the cached summaries or counters of the table's
        /// groups as out of date, so that they are computed again when next read.
        /// </summary>
        public void InvalidateSummariesTopDown() { }
        public void InvalidateSummariesBottomUp() { }
        public void InvalidateCounterTopDown(bool notifyParent) { }

        internal void RaiseGroupExpanding(GroupEventArgs e) { TableDescriptor.RaiseGroupExpanding(e); Engine.EventsTarget?.OnGroupExpanding(e); }
        internal void RaiseGroupExpanded(GroupEventArgs e) { TableDescriptor.RaiseGroupExpanded(e); Engine.EventsTarget?.OnGroupExpanded(e); }
        internal void RaiseGroupCollapsing(GroupEventArgs e) { TableDescriptor.RaiseGroupCollapsing(e); Engine.EventsTarget?.OnGroupCollapsing(e); }
        internal void RaiseGroupCollapsed(GroupEventArgs e) { TableDescriptor.RaiseGroupCollapsed(e); Engine.EventsTarget?.OnGroupCollapsed(e); }
        internal void RaiseRecordExpanded(RecordEventArgs e) { TableDescriptor.RaiseRecordExpanded(e); Engine.EventsTarget?.OnRecordExpanded(e); }
        internal void RaiseRecordCollapsed(RecordEventArgs e) { TableDescriptor.RaiseRecordCollapsed(e); Engine.EventsTarget?.OnRecordCollapsed(e); }
        internal void RaiseRecordValueChanged(RecordValueChangedEventArgs e) { TableDescriptor.RaiseRecordValueChanged(e); Engine.EventsTarget?.OnRecordValueChanged(e); }
        internal void RaiseCurrentRecordContextChange(CurrentRecordContextChangeEventArgs e) { TableDescriptor.RaiseCurrentRecordContextChange(e); Engine.EventsTarget?.OnCurrentRecordContextChange(e); }
        internal void RaiseSelectedRecordsChanged(SelectedRecordsChangedEventArgs e) { Engine.EventsTarget?.OnSelectedRecordsChanged(e); }
        internal void RaiseCategorizedRecords(TableEventArgs e) { Engine.EventsTarget?.OnCategorizedRecords(e); }

        protected override void Dispose(bool disposing)
        {
            topLevelGroup = null;
            currentElement = null;
        }
    }

    public class RecordsInTableCollection : IEnumerable
    {
        private readonly List<Record> items = new List<Record>();
        private HashSet<Record> set;

        public int Count => items.Count;
        public Record this[int index] => items[index];
        public int IndexOf(Record r) => items.IndexOf(r);
        public bool Contains(Record r) => (set ?? (set = new HashSet<Record>(items))).Contains(r);

        internal void Add(Record r)
        {
            items.Add(r);
            set?.Add(r);
        }

        internal void Clear()
        {
            items.Clear();
            set = null;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class SelectedRecordsCollection : IEnumerable
    {
        private readonly Table table;
        private readonly List<Record> items = new List<Record>();

        internal SelectedRecordsCollection(Table table) { this.table = table; }

        public int Count => items.Count;
        public Record this[int index] => items[index];
        public bool Contains(Record r) => items.Contains(r);

        public void Add(Record r)
        {
            if (r == null || items.Contains(r))
                return;
            items.Add(r);
            table.RaiseSelectedRecordsChanged(new SelectedRecordsChangedEventArgs(table, SelectedRecordsChangedType.Added, r));
        }

        public void Remove(Record r)
        {
            if (items.Remove(r))
                table.RaiseSelectedRecordsChanged(new SelectedRecordsChangedEventArgs(table, SelectedRecordsChangedType.Removed, r));
        }

        public void Clear()
        {
            if (items.Count == 0)
                return;
            items.Clear();
            table.RaiseSelectedRecordsChanged(new SelectedRecordsChangedEventArgs(table, SelectedRecordsChangedType.ResetSelection, null));
        }

        /// <summary>After a rebuild, points the selection at the new records of the same items.</summary>
        internal void Rebind(RecordsInTableCollection records)
        {
            var data = new List<object>();
            foreach (Record r in items)
                data.Add(r.GetData());
            items.Clear();
            foreach (Record r in records)
                if (data.Contains(r.GetData()))
                    items.Add(r);
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Moves the current record and runs its edits; an update helper, when set, writes edits back to the data source.</summary>
    public class CurrentRecordManager
    {
        private readonly Table table;

        internal CurrentRecordManager(Table table) { this.table = table; }

        public IRecordUpdateHelper UpdateHelper { get; set; }

        public bool IsEditing { get; private set; }

        public Record CurrentRecord => table.CurrentRecord;

        internal void MoveTo(Record r)
        {
            if (IsEditing)
                EndEdit();
            table.CurrentElement = r;
        }

        /// <summary>Moves the current record by the given number of positions in display order.</summary>
        public bool Navigate(int offset)
        {
            RecordsInTableCollection records = table.FilteredRecords;
            int index = table.CurrentRecord != null ? records.IndexOf(table.CurrentRecord) : -1;
            int target = index + offset;
            if (target < 0 || target >= records.Count)
                return false;
            MoveTo(records[target]);
            return true;
        }

        public bool BeginEdit()
        {
            if (table.CurrentRecord == null)
                return false;
            if (!IsEditing)
            {
                var e = new CurrentRecordContextChangeEventArgs(CurrentRecordAction.BeginEdit, table, table.CurrentElement, true);
                table.RaiseCurrentRecordContextChange(e);
                if (e.Cancel)
                    return false;
                Record r = table.CurrentRecord;
                if (r.IsAddNew && r.GetData() == null)
                    r.SetData(table.CreateNewItem());
                IsEditing = true;
                table.RaiseCurrentRecordContextChange(new CurrentRecordContextChangeEventArgs(CurrentRecordAction.BeginEditCalled, table, table.CurrentElement, false));
            }
            return true;
        }

        /// <summary>
        /// Ends the edit; the update helper saves the record when it can, and an add-new record's item is added
        /// to the source. An exception of the data source goes to the table's events target: if that cancels it,
        /// the edit stays open.
        /// </summary>
        public bool EndEdit()
        {
            if (!IsEditing)
                return true;
            Record r = table.CurrentRecord;
            var e = new CurrentRecordContextChangeEventArgs(CurrentRecordAction.EndEdit, table, table.CurrentElement, true);
            table.RaiseCurrentRecordContextChange(e);
            if (e.Cancel)
                return false;
            try
            {
                if (r != null && r.IsAddNew)
                    table.AddToSource(r);
                else if (r != null && UpdateHelper != null && UpdateHelper.CanSaveRecord(r.GetData()))
                {
                    table.RaiseCurrentRecordContextChange(new CurrentRecordContextChangeEventArgs(CurrentRecordAction.UpdatingSourceList, table, r, false));
                    UpdateHelper.SaveRecord(r.GetData(), table);
                }
            }
            catch (Exception ex) when (table.Engine.EventsTarget != null)
            {
                var raised = new ExceptionRaisedEventArgs(table, ex);
                table.Engine.EventsTarget.OnExceptionRaised(raised);
                if (raised.Cancel)
                    return false;
            }
            r?.AcceptChanges();
            IsEditing = false;
            table.MarkDirty();
            table.RaiseCurrentRecordContextChange(new CurrentRecordContextChangeEventArgs(CurrentRecordAction.EndEditCalled, table, r, false));
            return true;
        }

        /// <summary>Cancels the edit, restoring the values the fields had before it.</summary>
        public void CancelEdit()
        {
            if (!IsEditing)
                return;
            Record r = table.CurrentRecord;
            FieldDescriptorCollection fields = table.TableDescriptor.Fields;
            if (r != null && r.IsAddNew)
            {
                (r.GetData() as DataRowView)?.CancelEdit();
                r.SetData(null);
            }
            else if (r != null)
            {
                for (int i = 0; i < fields.Count; i++)
                    if (!fields[i].ReadOnly && !Equals(r.GetOldValue(i), fields[i].GetValue(r.GetData())))
                        fields[i].SetValue(r.GetData(), r.GetOldValue(i));
                r.AcceptChanges();
            }
            IsEditing = false;
            table.RaiseCurrentRecordContextChange(new CurrentRecordContextChangeEventArgs(CurrentRecordAction.CancelEdit, table, r, false));
        }

        public void DeleteCurrentRecord() => table.CurrentRecord?.Delete();

        /// <summary>Ends any edit and clears the current record.</summary>
        public void Reset()
        {
            IsEditing = false;
            table.CurrentElement = null;
            table.Engine.EventsTarget?.OnCurrentRecordManagerReset(new TableEventArgs(table));
        }
    }
}
