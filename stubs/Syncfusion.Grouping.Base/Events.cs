// Stand-in for the grouping engine's event arguments, handlers and the ITableEventsTarget interface through
// which a table reports its changes to the control that shows it.
using System;
using System.ComponentModel;

namespace Syncfusion.Grouping
{
    /// <summary>Receives the table's notifications; the engine hands each one to its target.</summary>
    public interface ITableEventsTarget
    {
        void OnCategorizedRecords(TableEventArgs e);
        void OnCategorizingRecords(TableEventArgs e);
        void OnCurrentRecordContextChange(CurrentRecordContextChangeEventArgs e);
        void OnCurrentRecordManagerReset(TableEventArgs e);
        void OnDisplayElementChanged(DisplayElementChangedEventArgs e);
        void OnDisplayElementChanging(DisplayElementChangingEventArgs e);
        void OnExceptionRaised(ExceptionRaisedEventArgs e);
        void OnGroupAdded(GroupEventArgs e);
        void OnGroupCollapsed(GroupEventArgs e);
        void OnGroupCollapsing(GroupEventArgs e);
        void OnGroupExpanded(GroupEventArgs e);
        void OnGroupExpanding(GroupEventArgs e);
        void OnGroupRemoving(GroupEventArgs e);
        void OnGroupSummaryInvalidated(GroupEventArgs e);
        void OnInvalidatingCounters(TableEventArgs e);
        void OnInvalidatingSummaries(TableEventArgs e);
        void OnRecordCollapsed(RecordEventArgs e);
        void OnRecordCollapsing(RecordEventArgs e);
        void OnRecordDeleted(RecordEventArgs e);
        void OnRecordDeleting(RecordEventArgs e);
        void OnRecordExpanded(RecordEventArgs e);
        void OnRecordExpanding(RecordEventArgs e);
        void OnRecordValueChanged(RecordValueChangedEventArgs e);
        void OnRecordValueChanging(RecordValueChangingEventArgs e);
        void OnSelectedRecordsChanged(SelectedRecordsChangedEventArgs e);
        void OnSelectedRecordsChanging(SelectedRecordsChangedEventArgs e);
        void OnSortedItemsInGroup(GroupEventArgs e);
        void OnSortingItemsInGroup(GroupEventArgs e);
        void OnSourceListListChanged(TableListChangedEventArgs e);
        void OnSourceListListChangedCompleted(TableListChangedEventArgs e);
        void OnSourceListRecordChanged(RecordChangedEventArgs e);
        void OnSourceListRecordChanging(RecordChangedEventArgs e);
        void OnTableSourceListChanged(TableEventArgs e);
    }

    /// <summary>
    /// Every name after EnterRecordCalled through ConcurrencyViolation is an alias for BeginEdit,
    /// EndEdit or CancelEdit. The library's enum has no such aliases, so code that uses them builds
    /// only against this stub. Because aliases share a value, a switch cannot have a case for both
    /// a name and its alias.
    /// </summary>
    public enum CurrentRecordAction
    {
        None, AboutToChangePos, ChangedPos, BeginEdit, BeginEditCalled, EndEdit, EndEditCalled, CancelEdit, CancelNew,
        EnterRecordCalled, LeaveRecordCalled, UpdatingSourceList, UpdatedSourceList, ConcurrencyViolation,

        // Other names the site's pages give these steps. An edit or add begins:
        StartEdit = BeginEdit, Edit = BeginEdit, Add = BeginEdit, BeginAddNew = BeginEdit, RedirectToEditing = BeginEdit,
        // the record is about to be written (cancelling keeps the form open and writes nothing):
        Commit = EndEdit, CommitChanges = EndEdit, RecordValidated = EndEdit, Save = EndEdit, Saved = EndEdit,
        SaveRecord = EndEdit, SaveCurrent = EndEdit, SaveCurrentRecord = EndEdit, CellEdit = EndEdit,
        SetCurrentCellInDataRecord = EndEdit, MoveFormEditToObscuredRecord = EndEdit,
        // the edit is dropped:
        DiscardChanges = CancelEdit
    }

    public enum RecordChangedType { Add, Edit, Delete }

    public class TableEventArgs : EventArgs
    {
        public TableEventArgs(Table table) { Table = table; }
        public Table Table { get; }
    }

    public class GroupEventArgs : EventArgs
    {
        public GroupEventArgs(Group group) { Group = group; }
        public Group Group { get; }
        public bool Cancel { get; set; }
    }

    public class RecordEventArgs : EventArgs
    {
        public RecordEventArgs(Record record) { Record = record; }
        public Record Record { get; }
        public bool Cancel { get; set; }
    }

    public class RecordChangedEventArgs : EventArgs
    {
        public RecordChangedEventArgs(Record record, RecordChangedType action, int oldIndex, int newIndex)
        {
            Record = record;
            Action = action;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public Record Record { get; }
        public RecordChangedType Action { get; }
        public int OldIndex { get; }
        public int NewIndex { get; }
        public bool Cancel { get; set; }
    }

    public class RecordValueChangedEventArgs : EventArgs
    {
        public RecordValueChangedEventArgs(Record record, FieldDescriptor field)
        {
            Record = record;
            Field = field;
        }

        public Record Record { get; }
        public FieldDescriptor Field { get; }
    }

    public class RecordValueChangingEventArgs : RecordValueChangedEventArgs
    {
        public RecordValueChangingEventArgs(Record record, FieldDescriptor field, object newValue) : base(record, field)
        {
            NewValue = newValue;
        }

        public object NewValue { get; set; }
        public bool Cancel { get; set; }
    }

    public enum SelectedRecordsChangedType { Added, Removed, ResetSelection }

    public class SelectedRecordsChangedEventArgs : EventArgs
    {
        public SelectedRecordsChangedEventArgs(Table table, SelectedRecordsChangedType action, Record record)
        {
            Table = table;
            Action = action;
            Record = record;
        }

        public Table Table { get; }
        public SelectedRecordsChangedType Action { get; }
        public Record Record { get; }
        public bool Cancel { get; set; }
    }

    public class TableListChangedEventArgs : EventArgs
    {
        public TableListChangedEventArgs(Table table, ListChangedEventArgs listChangedEventArgs)
        {
            Table = table;
            ListChangedEventArgs = listChangedEventArgs;
        }

        public Table Table { get; }
        public ListChangedEventArgs ListChangedEventArgs { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>Asks for (or hands on) the value of an unbound field of one record.</summary>
    public class FieldValueEventArgs : EventArgs
    {
        public FieldValueEventArgs(Record record, FieldDescriptor field, object value)
        {
            Record = record;
            Field = field;
            Value = value;
        }

        public Record Record { get; }
        public FieldDescriptor Field { get; }
        public object Value { get; set; }
    }

    public class DisplayElementChangedEventArgs : EventArgs
    {
        public DisplayElementChangedEventArgs(Table table, Element element)
        {
            Table = table;
            Element = element;
        }

        public Table Table { get; }
        public Element Element { get; }
    }

    public class DisplayElementChangingEventArgs : DisplayElementChangedEventArgs
    {
        public DisplayElementChangingEventArgs(Table table, Element element) : base(table, element) { }
        public bool Cancel { get; set; }
    }

    public class ExceptionRaisedEventArgs : EventArgs
    {
        public ExceptionRaisedEventArgs(Exception exception) { Exception = exception; }
        public ExceptionRaisedEventArgs(Table table, Exception exception) : this(exception) { Table = table; }
        public Exception Exception { get; }
        /// <summary>The table whose data source raised the exception.</summary>
        public Table Table { get; }
        public bool Handled { get; set; }
        public bool Cancel { get; set; }
    }

    public class CurrentRecordContextChangeEventArgs : CancelEventArgs
    {
        public CurrentRecordContextChangeEventArgs(CurrentRecordAction action, Table table, Element element, bool cancelable)
        {
            Action = action;
            Table = table;
            Element = element;
            Cancelable = cancelable;
        }

        public CurrentRecordAction Action { get; }
        public Table Table { get; }
        public Element Element { get; }
        public Record Record => Element as Record ?? Element?.GetRecord();
        public bool Cancelable { get; }
        /// <summary>True unless a handler cancelled the step.</summary>
        public bool Success => !Cancel;
    }

    public class QueryRecordMeetsFilterCriteriaEventArgs : EventArgs
    {
        public QueryRecordMeetsFilterCriteriaEventArgs(Record record, bool result)
        {
            Record = record;
            Result = result;
        }

        public Record Record { get; }
        public bool Result { get; set; }
    }

    public delegate void TableEventHandler(object sender, TableEventArgs e);
    public delegate void GroupEventHandler(object sender, GroupEventArgs e);
    public delegate void RecordEventHandler(object sender, RecordEventArgs e);
    public delegate void RecordChangedEventHandler(object sender, RecordChangedEventArgs e);
    public delegate void RecordValueChangedEventHandler(object sender, RecordValueChangedEventArgs e);
    public delegate void RecordValueChangingEventHandler(object sender, RecordValueChangingEventArgs e);
    public delegate void SelectedRecordsChangedEventHandler(object sender, SelectedRecordsChangedEventArgs e);
    public delegate void TableListChangedEventHandler(object sender, TableListChangedEventArgs e);
    public delegate void FieldValueEventHandler(object sender, FieldValueEventArgs e);
    public delegate void DisplayElementChangedEventHandler(object sender, DisplayElementChangedEventArgs e);
    public delegate void DisplayElementChangingEventHandler(object sender, DisplayElementChangingEventArgs e);
    public delegate void ExceptionRaisedEventHandler(object sender, ExceptionRaisedEventArgs e);
    public delegate void CurrentRecordContextChangeEventHandler(object sender, CurrentRecordContextChangeEventArgs e);
}
