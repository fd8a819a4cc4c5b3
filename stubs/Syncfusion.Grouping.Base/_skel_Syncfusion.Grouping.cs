namespace Syncfusion.Grouping
{
    public class Engine { }
    public class Table { }
    public class Element { }
    public class Group : Element { }
    public class ChildTable : Group { }
    public class NestedTable : Element { }
    public class Record : Element { }
    public class RecordRow : Element { }
    public class CaptionRow : Element { }
    public class SummaryRow : Element { }
    public class ColumnHeaderRow : Element { }
    public class ColumnHeaderSection : Element { }
    public class DisplayElementsInTableCollection { }
    public class DescriptorBase { }
    public class TableDescriptor : DescriptorBase { }
    public class FieldDescriptor : DescriptorBase { }
    public class SortColumnDescriptor : DescriptorBase { }
    public class SortColumnDescriptorCollection { }
    public class RecordFilterDescriptor : DescriptorBase { }
    public class SourceListSetEntry { }
    public class SourceListDescriptor { }
    public class CollectionWrapper { }
    public interface ITableEventsTarget { }
    public interface IRecordUpdateHelper { }
    public interface IPassThroughGroupingResult { }
    public interface IInsideCollectionEditorProperty { }
    public enum DisplayElementKind { None, Record, Caption, ColumnHeader }
    public enum CurrentRecordAction { None }
    public enum FilterCompareOperator { Equals }
    public class TableEventArgs : System.EventArgs { }
    public class GroupEventArgs : System.EventArgs { }
    public class RecordEventArgs : System.EventArgs { }
    public class RecordChangedEventArgs : System.EventArgs { }
    public class RecordValueChangedEventArgs : System.EventArgs { }
    public class RecordValueChangingEventArgs : System.EventArgs { }
    public class SelectedRecordsChangedEventArgs : System.EventArgs { }
    public class TableListChangedEventArgs : System.EventArgs { }
    public class FieldValueEventArgs : System.EventArgs { }
    public class DisplayElementChangedEventArgs : System.EventArgs { }
    public class DisplayElementChangingEventArgs : System.EventArgs { }
    public class ExceptionRaisedEventArgs : System.EventArgs { }
    public class CurrentRecordContextChangeEventArgs : System.EventArgs { }
    public class QueryRecordMeetsFilterCriteriaEventArgs : System.EventArgs { }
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
