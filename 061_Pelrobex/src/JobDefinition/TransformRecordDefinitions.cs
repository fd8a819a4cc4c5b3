using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Supports dotnet collection semantics and adds the functionality of a keyed collection.
    /// The key can be changed without breaking the keyed access on one of the two keys.
    /// Because of this the TransformDefinitions will manage a name index as well as a hashcode index.
    /// Either or both indices can be disabled for scenarios where the dotnet list semantics are needed.
    /// </summary>
    public class TransformRecordDefinitions : ICollection<TransformRecordDefinition>
    {
        /// <summary>
        /// The name index is the primary store: Count, Contains and enumeration all read from it,
        /// and the hash index must hold exactly the same items.
        /// </summary>
        private readonly RecordIdIdx _nameIndex = new RecordIdIdx();
        private readonly HashcodeIdx _hashIndex = new HashcodeIdx();
        /// <summary>
        /// Derived data, keyed by ParentRecordId and rebuilt in full from the name index after
        /// every add, remove or record-id change, so it is never edited directly.
        /// </summary>
        private readonly Dictionary<string, List<TransformRecordDefinition>> _parentIdIndex = new Dictionary<string, List<TransformRecordDefinition>>();
        private bool _useFastIndex;

        public TransformRecordDefinitions()
        {
            _useFastIndex = true;
            // A record id rename changes which record a lookup by id returns, so the parent
            // grouping is recomputed whenever the name index reports a changed key.
            _nameIndex.OnKeyChanged += NameIndex_OnKeyChanged;
        }

        //A temporary solution to enable this class to be serialized for logging explicit nodes need to be extracted. 
        internal bool UseIndex { get => _useFastIndex; set { } }

        #region ICollection<TransformRecordDefinition>

        public int Count => _nameIndex.Count;

        public bool IsReadOnly => false;

        public void Add(TransformRecordDefinition recDef)
        {
            // Both keys are checked before either index is written, so a duplicate id or hash code
            // throws without leaving the record in only one index.
            if (_useFastIndex)
            {
                ExceptionExtensions.Check<DuplicateKeyException>(!_nameIndex.Contains(recDef.RecordId),
                    JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "Name", recDef.RecordId);

                ExceptionExtensions.Check<DuplicateKeyException>(!_hashIndex.Contains(recDef.HashCode),
                    JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "HashCode", recDef.HashCode);
            }

            _nameIndex.Add(recDef);
            _hashIndex.Add(recDef);
            // The parent index is rebuilt on every add, so AddRange over n records costs n full
            // passes over the collection.
            RebuildParentIndex();
        }

        public void AddRange(IEnumerable<TransformRecordDefinition> recDefs)
        {
            foreach (var recDef in recDefs)
            {
                Add(recDef);
            }
        }

        public bool Remove(TransformRecordDefinition recDef)
        {
            // The hash index is tried first, and the name index is only touched when that removal
            // succeeds; a record missing from the hash index returns false and leaves the name
            // index alone.
            if (_hashIndex.Remove(recDef))
            {
                // The rebuild runs after the name index removal and reads the name index, so the
                // removed record is no longer grouped under its parent after this call.
                var removed = _nameIndex.Remove(recDef);
                RebuildParentIndex();
                return removed;
            }

            return false;
        }

        public void Clear()
        {
            _nameIndex.Clear();
            _hashIndex.Clear();
            _parentIdIndex.Clear();
        }

        public bool Contains(TransformRecordDefinition recDef)
        {
            return _nameIndex.Contains(recDef);
        }

        public void CopyTo(TransformRecordDefinition[] array, int arrayIndex)
        {
            // Both indices copy starting at the same arrayIndex, so the hash index overwrites the
            // slots the name index has just filled.
            _nameIndex.CopyTo(array, arrayIndex);
            _hashIndex.CopyTo(array, arrayIndex);
        }

        public IEnumerator<TransformRecordDefinition> GetEnumerator()
        {
            return _nameIndex.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _nameIndex.GetEnumerator();
        }
        #endregion

        #region Indexers to access record definition

        internal ICollectionIndex<string, TransformRecordDefinition> RecordIdIndex => _nameIndex;
        internal ICollectionIndex<string, TransformRecordDefinition> HashIndex => _hashIndex;
        #endregion

        #region Internals for fast key retrieval
        /// <summary>
        /// Returns the live list held by the index when the parent is known. An unknown parent gets
        /// a new empty list that is not stored, so adding to it changes nothing.
        /// </summary>
        internal List<TransformRecordDefinition> TransformRecordsByParent(string parentId)
        {
            if (_parentIdIndex.ContainsKey(parentId))
            {
                return _parentIdIndex[parentId];
            }
            return new List<TransformRecordDefinition>(); ;
        }

        internal Dictionary<string, List<TransformRecordDefinition>> ParentIdIndex => _parentIdIndex;

        internal void RebuildParentIndex()
        {
            _parentIdIndex.Clear();
            // Records keep the order of the name index inside each parent group.
            foreach (var td in _nameIndex)
            {
                var parentRecId = td.ParentRecordId;
                if (_parentIdIndex.ContainsKey(parentRecId))
                {
                    _parentIdIndex[parentRecId].Add(td);
                }
                else
                {
                    _parentIdIndex.Add(
                        parentRecId,
                        new List<TransformRecordDefinition> { td });
                }
            }
        }

        private void NameIndex_OnKeyChanged(object sender, MutableKeyChangedEventArgs<string> e)
        {
            RebuildParentIndex();
        }

        #endregion 

        /// <summary>
        /// Keyed by RecordId. The base type handles renames in place, so a changed id does not
        /// break lookups.
        /// </summary>
        private class RecordIdIdx : MutableKeyedCollection<string, TransformRecordDefinition>
        {
            public RecordIdIdx() : base("RecordIdCollection") { }

            protected override string GetKeyForItem(TransformRecordDefinition item)
            {
                return item.RecordId;
            }
        }

        private class HashcodeIdx : MutableKeyedCollection<string, TransformRecordDefinition>
        {
            public HashcodeIdx() : base("HashCollection") { }

            protected override string GetKeyForItem(TransformRecordDefinition item)
            {
                return item.HashCode;
            }
        }

        /// <summary>
        /// Simulates a Unique Collection of Items with a List
        /// It supports the same search functions as KeyedCollection
        /// </summary>
        private class RecordIdSequentialIdx : List<TransformRecordDefinition>, ICollectionIndex<string, TransformRecordDefinition>
        {
            public bool Contains(string key)
            {
                return this.Any(recDef => recDef.RecordId == key);
            }

            public TransformRecordDefinition this[string index]
            {
                get
                {
                    return this.FirstOrDefault(recDef => recDef.RecordId == index);
                }
            }

            public ICollection<string> Keys
            {
                get
                {
                    return this.Select(recDef => recDef.RecordId).ToList();
                }
            }

            public TransformRecordDefinition ElementAt(int elementId)
            {
                return this[elementId];
            }
        }
    }
}
