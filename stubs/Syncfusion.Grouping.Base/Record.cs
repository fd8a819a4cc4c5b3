// Stand-in for the grouping engine's Record: one bound item of the table, its field values, selection
// and edit state.
using System;
using System.Collections.Generic;

namespace Syncfusion.Grouping
{
    public class Record : Element
    {
        private static int nextId;
        private object data;
        private Dictionary<int, object> oldValues;
        private bool isExpanded;

        public Record(Table table, object data, int sourceIndex) : base(null)
        {
            ParentTable = table;
            this.data = data;
            SourceIndex = sourceIndex;
            Id = ++nextId;
        }

        public override DisplayElementKind Kind => IsAddNew ? DisplayElementKind.AddNewRecord : DisplayElementKind.Record;

        /// <summary>True for the table's add-new record until its item is added to the source.</summary>
        public bool IsAddNew { get; internal set; }

        public int Id { get; }

        internal int SourceIndex { get; set; }

        /// <summary>The bound item.</summary>
        public object GetData() => data;

        internal void SetData(object item) => data = item;

        /// <summary>The item's index in the source list.</summary>
        public int GetSourceIndex() => SourceIndex;

        public object GetValue(string fieldName)
        {
            FieldDescriptor fd = ParentTableDescriptor?.Fields[fieldName];
            return fd != null ? GetValue(fd) : new FieldDescriptor(fieldName, fieldName, false, null).GetValue(data);
        }

        /// <summary>The field's value; an unbound field's value is asked of the descriptor's QueryValue handlers.</summary>
        public object GetValue(FieldDescriptor field)
        {
            if (!field.IsUnbound || ParentTableDescriptor == null)
                return field.GetValue(data);
            var e = new FieldValueEventArgs(this, field, null);
            ParentTableDescriptor.OnQueryValue(e);
            return e.Value;
        }

        public object GetValue(SortColumnDescriptor column) => GetValue(column.Name);

        public void SetValue(string fieldName, object value)
        {
            FieldDescriptor fd = ParentTableDescriptor?.Fields[fieldName] ?? new FieldDescriptor(fieldName, fieldName, false, null);
            SetValue(fd, value);
        }

        /// <summary>Writes a value to the bound item; the first value a field had in this edit is kept for GetOldValue.</summary>
        public void SetValue(FieldDescriptor field, object value)
        {
            int index = field.Collection?.IndexOf(field) ?? -1;
            if (oldValues == null)
                oldValues = new Dictionary<int, object>();
            if (index >= 0 && !oldValues.ContainsKey(index))
                oldValues[index] = field.GetValue(data);
            field.SetValue(data, value);
            ParentTable?.RaiseRecordValueChanged(new RecordValueChangedEventArgs(this, field));
        }

        /// <summary>The value a field had before the current edit changed it.</summary>
        public object GetOldValue(int fieldIndex)
        {
            if (oldValues != null && oldValues.TryGetValue(fieldIndex, out object v))
                return v;
            FieldDescriptorCollection fields = ParentTableDescriptor?.Fields;
            return fields != null && fieldIndex >= 0 && fieldIndex < fields.Count ? fields[fieldIndex].GetValue(data) : null;
        }

        internal void AcceptChanges() => oldValues = null;

        public NestedTableCollection NestedTables { get; } = new NestedTableCollection();

        public bool HasNestedTables => NestedTables.Count > 0;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                var e = new RecordEventArgs(this);
                if (value) ParentTable?.RaiseRecordExpanded(e); else ParentTable?.RaiseRecordCollapsed(e);
            }
        }

        /// <summary>The child table a relation gives this record; this engine binds no related lists.</summary>
        public ChildTable GetRelatedChildTable(RelationDescriptor relation) => null;

        public bool IsSelected() => ParentTable != null && ParentTable.SelectedRecords.Contains(this);

        public void SetSelected(bool selected)
        {
            if (ParentTable == null)
                return;
            if (selected)
                ParentTable.SelectedRecords.Add(this);
            else
                ParentTable.SelectedRecords.Remove(this);
        }

        /// <summary>Makes this record the table's current record.</summary>
        public void SetCurrent() => ParentTable.CurrentRecordManager.MoveTo(this);

        public bool BeginEdit()
        {
            ParentTable.CurrentElement = this;
            return ParentTable.CurrentRecordManager.BeginEdit();
        }

        public void EndEdit()
        {
            if (ParentTable.CurrentRecord == this)
                ParentTable.CurrentRecordManager.EndEdit();
        }

        public void CancelEdit()
        {
            if (ParentTable.CurrentRecord == this)
                ParentTable.CurrentRecordManager.CancelEdit();
        }

        /// <summary>Removes the item from the source list.</summary>
        public void Delete() => ParentTable?.DeleteRecord(this);

        public override string ToString() => "Record " + SourceIndex + ": " + data;
    }
}
