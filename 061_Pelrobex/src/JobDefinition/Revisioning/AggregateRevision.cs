using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.JobDefinition.Revisioning
{

    /// <summary>
    /// A list implementation derived from RevisionBase. Contains a collection 
    /// of differences.
    /// </summary>
    internal class AggregateRevision : RecordRevision, IList<RecordRevision>
    {
        private List<RecordRevision> _revisions;

        #region Constructor
        public AggregateRevision(RevisionType revType, string recordId) : base(revType)
        {
            RecordId = recordId;
            _revisions = new List<RecordRevision>();
        }
        #endregion

        #region IList<RevisionBase> Members

        public int IndexOf(RecordRevision item)
        {
            return _revisions.IndexOf(item);
        }

        public void Insert(int index, RecordRevision item)
        {
            item.RevisionType = RevisionType;   // Ensure that the revision types match across all sub revisions.
            item.RecordId = RecordId;           // Ensure that the record id matches its parent
            _revisions.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _revisions.RemoveAt(index);
        }

        public RecordRevision this[int index]
        {
            get
            {
                return _revisions[index];
            }
            set
            {
                // Setting by index replaces the existing item.
                value.RevisionType = RevisionType;   // Ensure that the revision types match across all sub revisions.
                value.RecordId = RecordId;           // Ensure that the record id matches its parent
                _revisions[index] = value;
            }
        }

        public void Add(RecordRevision item)
        {
            item.RevisionType = RevisionType;   // Ensure that the revision types match across all sub revisions.
            item.RecordId = RecordId;           // Ensure that the record id matches its parent
            _revisions.Add(item);
        }

        public void Clear()
        {
            _revisions.Clear();
        }

        public bool Contains(RecordRevision item)
        {
            return _revisions.Contains(item);
        }

        public void CopyTo(RecordRevision[] array, int arrayIndex)
        {
            _revisions.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return _revisions.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(RecordRevision item)
        {
            return _revisions.Remove(item);
        }

        public IEnumerator<RecordRevision> GetEnumerator()
        {
            return _revisions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        
    }
}
