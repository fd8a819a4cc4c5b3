// Stand-in for the grouping engine's small helper types: the record update helper interface that a
// control hands the engine to write edits back, pass-through grouping, and a collection editor base.
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace Syncfusion.Grouping
{
    /// <summary>Writes a record's edits, additions and deletions back to the data source.</summary>
    public interface IRecordUpdateHelper
    {
        bool CanSaveRecord(object item);
        void SaveRecord(object item, Table table);
        void AddRecord(object item, Table table);
        bool DeleteRecord(object item, Table table);
    }

    /// <summary>A grouping result computed by the data source instead of the engine.</summary>
    public interface IPassThroughGroupingResult
    {
    }

    /// <summary>Implemented by an object that knows whether it is being edited inside a collection editor.</summary>
    public interface IInsideCollectionEditorProperty
    {
        bool InsideCollectionEditor { get; set; }
    }

    /// <summary>A read-only list over any collection.</summary>
    public class CollectionWrapper : IList
    {
        private readonly ArrayList items;

        public CollectionWrapper(ICollection collection) { items = collection != null ? new ArrayList(collection) : new ArrayList(); }

        public object this[int index] { get => items[index]; set => throw new NotSupportedException(); }
        public int Count => items.Count;
        public bool IsReadOnly => true;
        public bool IsFixedSize => true;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public bool Contains(object value) => items.Contains(value);
        public int IndexOf(object value) => items.IndexOf(value);
        public void CopyTo(Array array, int index) => items.CopyTo(array, index);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public int Add(object value) => throw new NotSupportedException();
        public void Clear() => throw new NotSupportedException();
        public void Insert(int index, object value) => throw new NotSupportedException();
        public void Remove(object value) => throw new NotSupportedException();
        public void RemoveAt(int index) => throw new NotSupportedException();
    }

    /// <summary>Collection editor base for the grid's design-time collections.</summary>
    public class GroupingCollectionEditor : CollectionEditor
    {
        public GroupingCollectionEditor(Type type) : base(type) { }
    }
}
