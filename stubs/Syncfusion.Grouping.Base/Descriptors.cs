// Stand-in for the grouping engine's descriptors: the fields of the bound items, the sort, group and
// filter settings of a table, and relations to child lists. A change to them marks the table for a
// rebuild.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Syncfusion.Grouping
{
    public class DescriptorPropertyChangedEventArgs : EventArgs
    {
        public DescriptorPropertyChangedEventArgs(string propertyName, object value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; }
        public object Value { get; }
    }

    public delegate void DescriptorPropertyChangedEventHandler(object sender, DescriptorPropertyChangedEventArgs e);

    /// <summary>Base of the named descriptors.</summary>
    public class DescriptorBase
    {
        public virtual string GetName() => (this as SourceListDescriptor)?.Name ?? string.Empty;
    }

    /// <summary>Describes a source list: its name and the properties of its items.</summary>
    public class SourceListDescriptor : DescriptorBase
    {
        private string name = string.Empty;

        public event EventHandler ItemPropertiesChanged;

        public string Name
        {
            get => name;
            set => name = value ?? string.Empty;
        }

        public override string GetName() => name;

        protected void OnItemPropertiesChanged() => ItemPropertiesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The fields, sorting, grouping and filters of one table.</summary>
    public class TableDescriptor : SourceListDescriptor
    {
        private FieldDescriptorCollection fields;

        public TableDescriptor(Engine engine)
        {
            Engine = engine;
            SortedColumns = new SortColumnDescriptorCollection();
            GroupedColumns = new SortColumnDescriptorCollection();
            PrimaryKeyColumns = new SortColumnDescriptorCollection();
            RecordFilters = new RecordFilterDescriptorCollection(this);
            Relations = new RelationDescriptorCollection();
            SortedColumns.Changed += (s, e) => OnLayoutChanged("SortedColumns");
            GroupedColumns.Changed += (s, e) => OnLayoutChanged("GroupedColumns");
            RecordFilters.Changed += (s, e) => OnLayoutChanged("RecordFilters");
        }

        public Engine Engine { get; }

        public SortColumnDescriptorCollection SortedColumns { get; }
        public SortColumnDescriptorCollection GroupedColumns { get; }
        public SortColumnDescriptorCollection PrimaryKeyColumns { get; }
        public RecordFilterDescriptorCollection RecordFilters { get; }
        public RelationDescriptorCollection Relations { get; }

        public bool AllowEdit { get; set; } = true;
        public bool AllowNew { get; set; } = true;
        public bool AllowRemove { get; set; } = true;

        /// <summary>Names of fields the items lack; their values come from the QueryValue event.</summary>
        public UnboundFieldCollection UnboundFields => unboundFields ?? (unboundFields = new UnboundFieldCollection(this));
        private UnboundFieldCollection unboundFields;

        /// <summary>The properties of the bound items, read from the source list on first use.</summary>
        public FieldDescriptorCollection Fields
        {
            get
            {
                if (fields == null)
                {
                    fields = new FieldDescriptorCollection(this);
                    foreach (PropertyDescriptor pd in GetItemProperties())
                    {
                        var fd = new FieldDescriptor(pd.Name, pd.Name, pd.IsReadOnly, pd);
                        fields.Add(fd);
                    }
                    foreach (string name in UnboundFields)
                        fields.Add(new FieldDescriptor(name, name, true, null) { IsUnbound = true });
                }
                return fields;
            }
        }

        /// <summary>The properties of the items in the engine's source list.</summary>
        public PropertyDescriptorCollection GetItemProperties()
        {
            IList list = Engine?.GetSourceList();
            if (list is ITypedList typed)
                return typed.GetItemProperties(null);
            if (list == null)
                return PropertyDescriptorCollection.Empty;
            Type itemType = GetItemType(list);
            if (itemType != null && itemType != typeof(object))
                return TypeDescriptor.GetProperties(itemType);
            return list.Count > 0 && list[0] != null ? TypeDescriptor.GetProperties(list[0]) : PropertyDescriptorCollection.Empty;
        }

        internal static Type GetItemType(IList list)
        {
            foreach (Type i in list.GetType().GetInterfaces())
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                    return i.GetGenericArguments()[0];
            return list.GetType().IsArray ? list.GetType().GetElementType() : null;
        }

        public event GroupEventHandler GroupAdded;
        public event GroupEventHandler GroupRemoving;
        public event GroupEventHandler GroupExpanded;
        public event GroupEventHandler GroupCollapsing;
        public event GroupEventHandler GroupCollapsed;
        public event GroupEventHandler GroupExpanding;
        public event RecordEventHandler RecordCollapsed;
        public event RecordEventHandler RecordExpanded;
        public event RecordEventHandler RecordDeleting;
        public event RecordEventHandler RecordDeleted;
        public event FieldValueEventHandler QueryValue;
        public event RecordValueChangedEventHandler RecordValueChanged;
        public event TableListChangedEventHandler SourceListListChanged;
        public event RecordChangedEventHandler SourceListRecordChanged;
        public event CurrentRecordContextChangeEventHandler CurrentRecordContextChange;
        public event DescriptorPropertyChangedEventHandler PropertyChanged;

        internal void RaiseGroupExpanded(GroupEventArgs e) => GroupExpanded?.Invoke(this, e);
        internal void RaiseGroupExpanding(GroupEventArgs e) => GroupExpanding?.Invoke(this, e);
        internal void RaiseGroupCollapsing(GroupEventArgs e) => GroupCollapsing?.Invoke(this, e);
        internal void RaiseGroupCollapsed(GroupEventArgs e) => GroupCollapsed?.Invoke(this, e);
        internal void RaiseGroupAdded(GroupEventArgs e) => GroupAdded?.Invoke(this, e);
        internal void RaiseGroupRemoving(GroupEventArgs e) => GroupRemoving?.Invoke(this, e);
        internal void RaiseRecordExpanded(RecordEventArgs e) => RecordExpanded?.Invoke(this, e);
        internal void RaiseRecordCollapsed(RecordEventArgs e) => RecordCollapsed?.Invoke(this, e);
        internal void RaiseRecordDeleting(RecordEventArgs e) => RecordDeleting?.Invoke(this, e);
        internal void RaiseRecordDeleted(RecordEventArgs e) => RecordDeleted?.Invoke(this, e);

        /// <summary>Asks the QueryValue handlers for an unbound field's value.</summary>
        protected internal virtual void OnQueryValue(FieldValueEventArgs e) => QueryValue?.Invoke(this, e);

        internal void OnUnboundFieldsChanged()
        {
            fields = null;
            OnItemPropertiesChanged();
        }
        internal void RaiseRecordValueChanged(RecordValueChangedEventArgs e) => RecordValueChanged?.Invoke(this, e);
        internal void RaiseSourceListListChanged(TableListChangedEventArgs e) => SourceListListChanged?.Invoke(this, e);
        internal void RaiseSourceListRecordChanged(RecordChangedEventArgs e) => SourceListRecordChanged?.Invoke(this, e);
        internal void RaiseCurrentRecordContextChange(CurrentRecordContextChangeEventArgs e) => CurrentRecordContextChange?.Invoke(this, e);

        protected void OnPropertyChanged(string propertyName)
        {
            var e = new DescriptorPropertyChangedEventArgs(propertyName, null);
            PropertyChanged?.Invoke(this, e);
            Engine?.OnPropertyChanged(e);
        }

        private void OnLayoutChanged(string propertyName)
        {
            if (Engine != null && Engine.HasTable)
                Engine.Table.MarkDirty();
            OnPropertyChanged(propertyName);
        }

        /// <summary>The source list changed: fields are read again.</summary>
        protected internal virtual void OnSourceListChanged()
        {
            fields = null;
            OnItemPropertiesChanged();
        }

        /// <summary>True when sorting, grouping or filters differ from the defaults.</summary>
        public virtual bool GetModified() => SortedColumns.Count > 0 || GroupedColumns.Count > 0 || RecordFilters.Count > 0;

        public virtual void ResetTableDescriptor()
        {
            SortedColumns.Clear();
            GroupedColumns.Clear();
            RecordFilters.Clear();
            fields = null;
        }

        public virtual void InitializeFrom(TableDescriptor other)
        {
            AllowEdit = other.AllowEdit;
            AllowNew = other.AllowNew;
            AllowRemove = other.AllowRemove;
            SortedColumns.InitializeFrom(other.SortedColumns, false);
            GroupedColumns.InitializeFrom(other.GroupedColumns, false);
            RecordFilters.Clear();
            foreach (RecordFilterDescriptor f in other.RecordFilters)
                RecordFilters.Add(f.Clone());
        }

        /// <summary>Fields are read once and not again when the source list changes.</summary>
        public void EnableOneTimePopulate() { }
    }

    /// <summary>One property of the bound items.</summary>
    public class FieldDescriptor : DescriptorBase
    {
        private readonly PropertyDescriptor propertyDescriptor;

        public FieldDescriptor(string name, string mappingName, bool readOnly, PropertyDescriptor pd)
        {
            Name = name;
            MappingName = mappingName;
            ReadOnly = readOnly;
            propertyDescriptor = pd;
        }

        public string Name { get; set; }
        public string MappingName { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>True for a field of UnboundFields: records ask QueryValue for its value.</summary>
        public bool IsUnbound { get; internal set; }
        public FieldDescriptorCollection Collection { get; internal set; }
        public Type FieldPropertyType => propertyDescriptor?.PropertyType ?? typeof(object);

        public override string GetName() => Name;
        public Type GetPropertyType() => FieldPropertyType;
        public PropertyDescriptor GetPropertyDescriptor() => propertyDescriptor;

        /// <summary>
        /// These four return fixed values in this stub, so no field counts as related or complex.
        /// The library answers from the field's mapping, such as a name that reaches into a related
        /// list or a nested property.
        /// </summary>
        public RelationDescriptor GetRelation() => null;
        public FieldDescriptor GetRelatedDescriptor() => null;
        public bool IsRelatedField() => false;
        public bool IsComplexPropertyField() => false;

        /// <summary>The field's value for one item.</summary>
        public object GetValue(object item)
        {
            if (item == null)
                return null;
            if (item is DataRowView drv)
                return drv.Row.Table.Columns.Contains(MappingName) ? drv[MappingName] : null;
            if (item is DataRow row)
                return row.Table.Columns.Contains(MappingName) ? row[MappingName] : null;
            PropertyDescriptor pd = propertyDescriptor ?? TypeDescriptor.GetProperties(item).Find(MappingName, true);
            return pd?.GetValue(item);
        }

        public void SetValue(object item, object value)
        {
            if (item is DataRowView drv)
                drv[MappingName] = value ?? DBNull.Value;
            else if (item is DataRow row)
                row[MappingName] = value ?? DBNull.Value;
            else
            {
                PropertyDescriptor pd = propertyDescriptor ?? TypeDescriptor.GetProperties(item).Find(MappingName, true);
                pd?.SetValue(item, value);
            }
        }

        public override string ToString() => Name;
    }

    public class FieldDescriptorCollection : IEnumerable
    {
        private readonly List<FieldDescriptor> items = new List<FieldDescriptor>();

        public FieldDescriptorCollection(TableDescriptor owner) { TableDescriptor = owner; }

        public TableDescriptor TableDescriptor { get; }
        public int Count => items.Count;
        public FieldDescriptor this[int index] => items[index];
        public FieldDescriptor this[string name] => items.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        public void Add(FieldDescriptor fd)
        {
            fd.Collection = this;
            items.Add(fd);
        }

        public int IndexOf(FieldDescriptor fd) => items.IndexOf(fd);
        public int IndexOf(string name) => items.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Contains(string name) => IndexOf(name) >= 0;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class UnboundFieldCollection : IEnumerable
    {
        private readonly List<string> names = new List<string>();
        private readonly TableDescriptor owner;

        internal UnboundFieldCollection(TableDescriptor owner) { this.owner = owner; }

        public int Count => names.Count;

        public void Add(string name)
        {
            if (names.Contains(name))
                return;
            names.Add(name);
            owner.OnUnboundFieldsChanged();
        }

        public IEnumerator GetEnumerator() => names.GetEnumerator();
    }

    /// <summary>A field by which records are sorted or grouped, and the direction.</summary>
    public class SortColumnDescriptor : DescriptorBase
    {
        public SortColumnDescriptor() { }
        public SortColumnDescriptor(string name) : this(name, ListSortDirection.Ascending) { }

        public SortColumnDescriptor(string name, ListSortDirection direction)
        {
            Name = name;
            SortDirection = direction;
        }

        public string Name { get; set; }
        public ListSortDirection SortDirection { get; set; }
        public override string GetName() => Name;
        public SortColumnDescriptor Clone() => new SortColumnDescriptor(Name, SortDirection);
        public override string ToString() => Name + (SortDirection == ListSortDirection.Descending ? " DESC" : string.Empty);
    }

    public class SortColumnDescriptorCollection : IList
    {
        private readonly List<SortColumnDescriptor> items = new List<SortColumnDescriptor>();

        public event EventHandler Changed;

        public static SortColumnDescriptorCollection Empty => new SortColumnDescriptorCollection();

        public int Count => items.Count;
        public SortColumnDescriptor this[int index] => items[index];
        public SortColumnDescriptor this[string name] => items.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        object IList.this[int index]
        {
            get => items[index];
            set { items[index] = (SortColumnDescriptor)value; OnChanged(); }
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public int Add(string name) => Add(new SortColumnDescriptor(name));
        public int Add(string name, ListSortDirection direction) => Add(new SortColumnDescriptor(name, direction));

        public int Add(SortColumnDescriptor descriptor)
        {
            items.Add(descriptor);
            OnChanged();
            return items.Count - 1;
        }

        public void Insert(int index, SortColumnDescriptor descriptor)
        {
            items.Insert(index, descriptor);
            OnChanged();
        }

        public void Remove(string name)
        {
            int i = IndexOf(name);
            if (i >= 0)
                RemoveAt(i);
        }

        public void Remove(SortColumnDescriptor descriptor)
        {
            if (items.Remove(descriptor))
                OnChanged();
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            if (items.Count == 0)
                return;
            items.Clear();
            OnChanged();
        }

        public int IndexOf(string name) => items.FindIndex(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(SortColumnDescriptor descriptor) => items.IndexOf(descriptor);
        public bool Contains(string name) => IndexOf(name) >= 0;
        public bool Contains(SortColumnDescriptor descriptor) => items.Contains(descriptor);

        public void InitializeFrom(SortColumnDescriptorCollection other, bool raiseEvents)
        {
            items.Clear();
            if (other != null)
                foreach (SortColumnDescriptor s in other.items)
                    items.Add(s.Clone());
            OnChanged();
        }

        public SortColumnDescriptorCollection Clone()
        {
            var c = new SortColumnDescriptorCollection();
            foreach (SortColumnDescriptor s in items)
                c.items.Add(s.Clone());
            return c;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        int IList.Add(object value) => Add((SortColumnDescriptor)value);
        bool IList.Contains(object value) => value is SortColumnDescriptor s ? Contains(s) : value is string n && Contains(n);
        int IList.IndexOf(object value) => value is SortColumnDescriptor s ? IndexOf(s) : value is string n ? IndexOf(n) : -1;
        void IList.Insert(int index, object value) => Insert(index, (SortColumnDescriptor)value);
        void IList.Remove(object value) { if (value is SortColumnDescriptor s) Remove(s); else if (value is string n) Remove(n); }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
    }

    public enum FilterLogicalOperator { And, Or }

    public enum FilterCompareOperator
    {
        Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match, Wildcard,
        Custom,
        LessThanOrEqual = LessThanOrEqualTo,
        GreaterThanOrEqual = GreaterThanOrEqualTo
    }

    /// <summary>One comparison of a filter: operator and value.</summary>
    public class FilterCondition
    {
        private object compareValue;

        public FilterCondition() { }

        public FilterCondition(FilterCompareOperator compareOperator, object compareValue)
        {
            CompareOperator = compareOperator;
            CompareValue = compareValue;
        }

        public FilterCompareOperator CompareOperator { get; set; }

        /// <summary>Written to XML as CompareText.</summary>
        [XmlIgnore]
        public object CompareValue
        {
            get => compareValue;
            set => compareValue = value;
        }

        public string CompareText
        {
            get => compareValue == null ? null : Convert.ToString(compareValue, CultureInfo.InvariantCulture);
            set => compareValue = value;
        }

        public FilterCondition Clone() => new FilterCondition(CompareOperator, compareValue);

        /// <summary>Whether a field value meets this condition.</summary>
        public bool Matches(object value)
        {
            if (value is DBNull)
                value = null;
            object cmp = compareValue is DBNull ? null : compareValue;
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            string cmpText = Convert.ToString(cmp, CultureInfo.CurrentCulture) ?? string.Empty;
            switch (CompareOperator)
            {
                case FilterCompareOperator.Like:
                case FilterCompareOperator.Wildcard:
                    return WildcardRegex(cmpText).IsMatch(text);
                case FilterCompareOperator.Match:
                    return Regex.IsMatch(text, cmpText, RegexOptions.IgnoreCase);
            }
            int c = Compare(value, cmp);
            switch (CompareOperator)
            {
                case FilterCompareOperator.Equals: return c == 0;
                case FilterCompareOperator.NotEquals: return c != 0;
                case FilterCompareOperator.LessThan: return value != null && c < 0;
                case FilterCompareOperator.LessThanOrEqualTo: return value != null && c <= 0;
                case FilterCompareOperator.GreaterThan: return value != null && c > 0;
                case FilterCompareOperator.GreaterThanOrEqualTo: return value != null && c >= 0;
                default: return true;
            }
        }

        private static Regex WildcardRegex(string pattern)
            => new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);

        /// <summary>Compares a field value with a filter value, converting the filter value (often text) to the field's type.</summary>
        internal static int Compare(object value, object cmp)
        {
            if (value == null || cmp == null)
                return value == null && cmp == null ? 0 : value == null ? -1 : 1;
            if (value.GetType() != cmp.GetType())
            {
                try
                {
                    TypeConverter tc = TypeDescriptor.GetConverter(value.GetType());
                    if (cmp is string s && tc.CanConvertFrom(typeof(string)))
                        cmp = tc.ConvertFrom(null, CultureInfo.CurrentCulture, s);
                    else if (value is IConvertible && cmp is IConvertible)
                        cmp = Convert.ChangeType(cmp, value.GetType(), CultureInfo.CurrentCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is NotSupportedException || ex is ArgumentException)
                {
                    return string.Compare(Convert.ToString(value, CultureInfo.CurrentCulture), Convert.ToString(cmp, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
                }
            }
            if (value is string vs && cmp is string cs)
                return string.Compare(vs, cs, StringComparison.CurrentCultureIgnoreCase);
            if (value is IComparable comparable && value.GetType() == cmp.GetType())
                return comparable.CompareTo(cmp);
            return string.Compare(value.ToString(), cmp.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }

    public class FilterConditionCollection : IEnumerable
    {
        private readonly List<FilterCondition> items = new List<FilterCondition>();

        internal event EventHandler Changed;

        public int Count => items.Count;
        public FilterCondition this[int index] => items[index];

        public int Add(FilterCompareOperator compareOperator, object compareValue) => Add(new FilterCondition(compareOperator, compareValue));

        public int Add(FilterCondition condition)
        {
            items.Add(condition);
            Changed?.Invoke(this, EventArgs.Empty);
            return items.Count - 1;
        }

        public void Clear()
        {
            items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A filter on one field: records pass when their value meets the conditions (all with And, any with Or).</summary>
    public class RecordFilterDescriptor : DescriptorBase
    {
        private string name;

        public RecordFilterDescriptor()
        {
            Conditions = new FilterConditionCollection();
            Conditions.Changed += (s, e) => Owner?.OnChanged();
        }

        public RecordFilterDescriptor(string name) : this() { Name = name; }

        public RecordFilterDescriptor(string name, params FilterCondition[] conditions) : this(name)
        {
            foreach (FilterCondition c in conditions)
                Conditions.Add(c);
        }

        public RecordFilterDescriptor(string name, FilterLogicalOperator logicalOperator, FilterCondition[] conditions) : this(name, conditions)
        {
            LogicalOperator = logicalOperator;
        }

        internal RecordFilterDescriptorCollection Owner { get; set; }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                if (string.IsNullOrEmpty(MappingName))
                    MappingName = value;
            }
        }

        public string MappingName { get; set; }

        /// <summary>A filter expression; when set it is tested against the field instead of the conditions.</summary>
        public string Expression { get; set; }

        public string Format { get; set; }
        public FilterLogicalOperator LogicalOperator { get; set; }
        public FilterConditionCollection Conditions { get; }
        public TableDescriptor TableDescriptor => Owner?.TableDescriptor;
        public override string GetName() => Name;

        public void InitializeFrom(RecordFilterDescriptor other)
        {
            Name = other.Name;
            MappingName = other.MappingName;
            Expression = other.Expression;
            Format = other.Format;
            LogicalOperator = other.LogicalOperator;
            Conditions.Clear();
            foreach (FilterCondition c in other.Conditions)
                Conditions.Add(c.Clone());
        }

        public RecordFilterDescriptor Clone()
        {
            var c = new RecordFilterDescriptor();
            c.InitializeFrom(this);
            return c;
        }

        /// <summary>Whether a record passes this filter.</summary>
        public virtual bool CompareRecord(Record record)
        {
            if (Conditions.Count == 0)
                return true;
            object value = record.GetValue(MappingName ?? Name);
            bool and = LogicalOperator == FilterLogicalOperator.And;
            foreach (FilterCondition c in Conditions)
            {
                bool m = c.Matches(value);
                if (and && !m)
                    return false;
                if (!and && m)
                    return true;
            }
            return and;
        }
    }

    public class RecordFilterDescriptorCollection : IEnumerable
    {
        private readonly List<RecordFilterDescriptor> items = new List<RecordFilterDescriptor>();

        public RecordFilterDescriptorCollection(TableDescriptor owner) { TableDescriptor = owner; }

        public event EventHandler Changed;

        public TableDescriptor TableDescriptor { get; }
        public int Count => items.Count;
        public RecordFilterDescriptor this[int index] => items[index];
        public RecordFilterDescriptor this[string name] => items.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public int Add(RecordFilterDescriptor filter)
        {
            filter.Owner = this;
            items.Add(filter);
            OnChanged();
            return items.Count - 1;
        }

        public int Add(string name, params FilterCondition[] conditions) => Add(new RecordFilterDescriptor(name, conditions));

        public void Remove(RecordFilterDescriptor filter)
        {
            if (items.Remove(filter))
                OnChanged();
        }

        public void Remove(string name)
        {
            int i = IndexOf(name);
            if (i >= 0)
                RemoveAt(i);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            OnChanged();
        }

        public void Clear()
        {
            if (items.Count == 0)
                return;
            items.Clear();
            OnChanged();
        }

        public int IndexOf(string name) => items.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(RecordFilterDescriptor filter) => items.IndexOf(filter);
        public bool Contains(string name) => IndexOf(name) >= 0;
        public bool Contains(RecordFilterDescriptor filter) => items.Contains(filter);

        /// <summary>Whether a record passes every filter.</summary>
        public bool CompareRecord(Record record)
        {
            foreach (RecordFilterDescriptor f in items)
                if (!f.CompareRecord(record))
                    return false;
            return true;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public enum RelationKind { RelatedMasterDetails, UniformChildList, ForeignKeyReference, ForeignKeyKeyWords, ListItemReference }

    /// <summary>Joins a parent field to a child field of a related list.</summary>
    public class RelationKeyDescriptor
    {
        public RelationKeyDescriptor(string parentKeyField, string childKeyField)
        {
            ParentKeyField = parentKeyField;
            ChildKeyField = childKeyField;
        }

        public string ParentKeyField { get; set; }
        public string ChildKeyField { get; set; }
        public string ChildKeyFieldName => ChildKeyField;
    }

    /// <summary>A relation from the table to a child list.</summary>
    public class RelationDescriptor : DescriptorBase
    {
        public string Name { get; set; }
        public string MappingName { get; set; }
        public RelationKind RelationKind { get; set; }
        public TableDescriptor ChildTableDescriptor { get; set; }
        public List<RelationKeyDescriptor> RelationKeys { get; } = new List<RelationKeyDescriptor>();
        public override string GetName() => Name;
    }

    public class RelationDescriptorCollection : IEnumerable
    {
        private readonly List<RelationDescriptor> items = new List<RelationDescriptor>();
        public int Count => items.Count;
        public RelationDescriptor this[int index] => items[index];
        public RelationDescriptor this[string name] => items.Find(r => r.Name == name);
        public int Add(RelationDescriptor relation) { items.Add(relation); return items.Count - 1; }
        public bool Contains(string name) => items.Exists(r => r.Name == name);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
