/*
 * Holds a record's fields in two keyed indices, one keyed by hash code and one keyed by a name
 * that a NameAttributeIndexer delegate produces. In indexed mode, Add rejects repeated keys, and a
 * field the indexer declines goes only into the hash index. Count, enumeration, Contains and
 * CopyTo all read the name index. Setting UseIndex to false swaps both indices for list-backed
 * sequential ones that allow repeats and turn off each field's duplicate checks. Setting it back
 * to true checks uniqueness first and then rebuilds the keyed indices with the default indexer. A
 * custom indexer can only be set in indexed mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;

namespace Pelrobex.JobDefinition
{
    internal class TransformRecordFields : ICollection<TransformRecordField>
    {
        /// <summary>
        /// Shared by every instance; UseIndex tests for it with Equals before allowing sequential
        /// mode.
        /// </summary>
        private static readonly NameAttributeIndexer _defaultIndexer = new NameAttributeIndexer(DefaultIndexer);
        private bool _fastAccess;
        private NameAttributeIndexer _indexer;
        /// <summary>
        /// Each index object is held twice: through IInternalIndex for local work and through the
        /// external field as ICollectionIndex. Whenever an index is replaced, both fields must be
        /// reassigned together.
        /// </summary>
        private IInternalIndex<string, TransformRecordField> _internalNameIndex;
        private ICollectionIndex<string, TransformRecordField> _externalHashIndex;
        private ICollectionIndex<string, TransformRecordField> _externalNameIndex;
        private IInternalIndex<string, TransformRecordField> _internalHashIndex;


        public TransformRecordFields() : this(_defaultIndexer) { }

        public TransformRecordFields(NameAttributeIndexer indexer)
        {
            _fastAccess = true;
            // A null indexer falls back to the default, so _indexer is non-null in every
            // constructed instance.
            _indexer = indexer ?? _defaultIndexer;

            _internalHashIndex = new HashIdx();
            _externalHashIndex = (ICollectionIndex<string, TransformRecordField>)_internalHashIndex;
            _internalNameIndex = new NameIdx(_indexer);
            _externalNameIndex = (ICollectionIndex<string, TransformRecordField>)_internalNameIndex;
        }

        internal bool UseIndex
        {
            get
            {
                return _fastAccess;
            }

            set
            {
                if (_fastAccess == value)
                {
                    return;
                }

                // The condition reduces to value || default indexer, so sequential mode is refused
                // while a custom indexer is set, because the sequential name index matches on
                // Name.
                ExceptionExtensions.Check<InvalidOperationException>(
                    value || (!value &&  _indexer.Equals(_defaultIndexer)), JobDefinitionRsrc.TFM_FLDS_ALT_IDX_AND_SEQUENTIAL_NOT_ALLOWED);

                if (!value) //Don't use fast index
                {
                    //i have to go doing this conversion because the callback only applies to the index and shutdowns the update of the underlying collection
                    var hashItems = _internalHashIndex.ToList();
                    var nameItems = _internalNameIndex.ToList();

                    // The lists copy the current items, so later adds in sequential mode go only
                    // to these lists.
                    _internalHashIndex = new SequentialHashIdx(hashItems);
                    _internalNameIndex = new SequentialNameIdx(nameItems);

                    // The callbacks are cleared so renames don't try to rekey the discarded keyed
                    // collections. With checks off, names and hash codes may repeat.
                    hashItems.ForEach(i =>
                    {
                        i.HashCollection = null;
                        i.NameCollection = null;
                        i.EnableDuplicateChecks = false;
                    });
                }
                else
                {
                    var tmpHashItems = _internalHashIndex;
                    var tmpNameItems = _internalNameIndex;

                    // Both uniqueness checks run before any index is replaced, so a failure leaves
                    // the sequential state as it was. For example, two fields with hash code "A"
                    // throw a DuplicateKeyException naming "A".
                    var dupHash = tmpHashItems.GroupBy(i => i.HashCode).FirstOrDefault(g => g.Count() > 1);
                    ExceptionExtensions.Check<DuplicateKeyException>(dupHash == null,
                        JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "HashCode", dupHash?.Key);
                    var dupName = tmpNameItems.GroupBy(i => i.Name).FirstOrDefault(g => g.Count() > 1);
                    ExceptionExtensions.Check<DuplicateKeyException>(dupName == null,
                        JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "Name", dupName?.Key);

                    _internalHashIndex = new HashIdx();

                    tmpHashItems.ToList().ForEach(i =>
                    {
                        // Both callbacks are reset to null before each field is re-added to the
                        // new hash index.
                        i.HashCollection = null;
                        i.NameCollection = null;
                        i.EnableDuplicateChecks = true;
                        _internalHashIndex.Add(i);
                    });

                    // The default indexer is correct here: entering sequential mode required it,
                    // and SetNameIndexer throws in sequential mode, so _indexer is already the
                    // default.
                    _internalNameIndex = new NameIdx(_defaultIndexer);

                    tmpNameItems.ToList().ForEach(i =>
                    {
                        i.NameCollection = null;
                        i.EnableDuplicateChecks = true;
                        // Re-adding goes through the keyed collections; duplicates allowed
                        // during sequential mode are rejected before the indices are replaced.
                        _internalNameIndex.Add(i);
                    });
                }

                // Re-points the external views at the new index objects. _fastAccess is updated
                // last, after every step that can throw has run.
                _externalHashIndex = (ICollectionIndex<string, TransformRecordField>)_internalHashIndex;
                _externalNameIndex = (ICollectionIndex<string, TransformRecordField>)_internalNameIndex;
                _fastAccess = value;
            }
        }

        #region ICollection<TransformRecordField>

        public int Count => _internalNameIndex.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// A null argument is ignored. Otherwise this throws in sequential mode and re-keys the
        /// name index from the hash index contents.
        /// </summary>
        public void SetNameIndexer(NameAttributeIndexer indexer)
        {
            if (indexer == null)
            {
                return;
            }

            ExceptionExtensions.Check<InvalidOperationException>(_fastAccess, JobDefinitionRsrc.TFM_FLDS_ALT_IDX_AND_SEQUENTIAL_NOT_ALLOWED);
            RebuildNameIndex(indexer);
        }

        /// <summary>
        /// Goes back to keying by Name, adding every field from the hash index back into the name
        /// index.
        /// </summary>
        public void RemoveCustomIndexer()
        {
            if (_indexer == null)
            {
                return;
            }
            RebuildNameIndex(_defaultIndexer);
        }

        public void Add(TransformRecordField field)
        {
            if (_fastAccess)
            {
                string nameValue = string.Empty;
                // A field the indexer rejects is added only to the hash index. The hash code is checked
                // for duplicates before the name is.
                ExceptionExtensions.Check<DuplicateKeyException>(!_internalHashIndex.Contains(field.HashCode),
                    JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "HashCode", field.HashCode);

                // The duplicate check uses the key the indexer produces, which the NameIdx key
                // function also returns, not necessarily field.Name.
                if (_indexer.Invoke(field, out nameValue))
                {
                    ExceptionExtensions.Check<DuplicateKeyException>(!_internalNameIndex.Contains(nameValue),
                        JobDefinitionRsrc.TFM_DEF_DUP_VALUE, "Name", nameValue);
                    
                    _internalNameIndex.Add(field);
                }

                _internalHashIndex.Add(field);
            }
            else
            {
                //force the add because indices don't make sense
                _internalNameIndex.Add(field);
                // In sequential mode both calls append to the lists with no key checks.
                _internalHashIndex.Add(field);
            }
        }

        /// <summary>
        /// The name removal runs only if the hash removal succeeded. A field the custom indexer
        /// declined is removed from the hash index, but the call still returns false.
        /// </summary>
        public bool Remove(TransformRecordField field)
        {
            return _internalHashIndex.Remove(field) && _internalNameIndex.Remove(field);
        }

        public void Clear()
        {
            _internalNameIndex.Clear();
            _internalHashIndex.Clear();
        }

        /// <summary>
        /// Reads only the name index, so a field the custom indexer declined reports false even
        /// though it is held.
        /// </summary>
        public bool Contains(TransformRecordField field)
        {
            return _internalNameIndex.Contains(field);
        }

        public void CopyTo(TransformRecordField[] array, int arrayIndex)
        {
            // Copies from the name index, matching Count and enumeration.
            _internalNameIndex.CopyTo(array, arrayIndex);
        }

        #endregion

        #region IEnumerable<TransformRecordField>

        /// <summary>
        /// Fields the custom indexer declined are neither enumerated nor counted.
        /// </summary>
        public IEnumerator<TransformRecordField> GetEnumerator()
        {
            return _internalNameIndex.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _internalNameIndex.GetEnumerator();
        }

        #endregion

        internal ICollectionIndex<string, TransformRecordField> NameIndex => _externalNameIndex;
        internal ICollectionIndex<string, TransformRecordField> HashIndex => _externalHashIndex;

        /// <summary>
        /// Accepts every field and keys it by Name, so with it both indices hold the same fields.
        /// </summary>
        private static bool DefaultIndexer(TransformRecordField item, out string nameValue)
        {
            nameValue = item.Name;
            return true;
        }

        /// <summary>
        /// Returns early in sequential mode, leaving _indexer unchanged. Otherwise it empties the
        /// name index, installs the new indexer, and refills it from the hash index, skipping
        /// fields the indexer declines, so their order follows the hash index.
        /// </summary>
        private void RebuildNameIndex(NameAttributeIndexer indexer)
        {
            //You may ask why if this indexer doesn't provide fast look up... well it does for us because
            //it's gets us to the foreign key of name and we hold the collection for hash codes (such as a lambda)
            if (!(_internalNameIndex is NameIdx))
            {
                return;
            }

            string nameValue = null;
            _indexer = indexer;
            _internalNameIndex.Clear();     
                
            (_internalNameIndex as NameIdx).Indexer = indexer;

            foreach (var i in _internalHashIndex)
            {
                if (_indexer.Invoke(i, out nameValue))
                {
                    _internalNameIndex.Add(i);
                }
            }
        }

        /// <summary>
        /// Common surface of the keyed and the list-backed indices, so UseIndex can swap one for
        /// the other under the same calling code.
        /// </summary>
        public interface IInternalIndex<TKey, TValue> : IEnumerable<TValue>
        {
            ICollection<TKey> Keys { get; }

            int Count { get; }

            TValue ElementAt(int elementId);
            bool Contains(TKey key);
            bool Remove(TKey key);
            TValue this[int index] { get; set; }
            void Add(TValue item);
            void Clear();
            bool Contains(TValue item);
            void CopyTo(TValue[] array, int index);
            int IndexOf(TValue item);
            void Insert(int index, TValue item);
            bool Remove(TValue item);
            void RemoveAt(int index);        
        }

        /// <summary>
        /// GetKeyForItem throws for a field the indexer declines, which is why Add and
        /// RebuildNameIndex ask the indexer before adding.
        /// </summary>
        private class NameIdx : MutableKeyedCollection<string, TransformRecordField>, IInternalIndex<string,TransformRecordField>
        {
            public NameIdx(NameAttributeIndexer indexer) : base("NameCollection")
            {
                Indexer = indexer;
            }

            public NameIdx(IList<TransformRecordField> items) : base("NameCollection")
            {
                foreach(var it in items)
                {
                    Add(it);
                }
            }

            public NameAttributeIndexer Indexer { get; set; }

            protected override string GetKeyForItem(TransformRecordField item)
            {
                string key = string.Empty;
                if (Indexer.Invoke(item, out key))
                {
                    return key;
                }
                throw new ArgumentException(string.Format(JobDefinitionRsrc.TFM_FLDS_FLD_NOT_PART_OF_NAME_IDX, item.Name), nameof(item));
            }

            /// <summary>
            /// The explicit members forward to the keyed collection's key-based Contains and
            /// Remove.
            /// </summary>
            bool IInternalIndex<string, TransformRecordField>.Contains(string key)
            {
                return Contains(key);
            }

            bool IInternalIndex<string, TransformRecordField>.Remove(string key)
            {
                return Remove(key);
            }
        }

        private class HashIdx : MutableKeyedCollection<string, TransformRecordField>, IInternalIndex<string, TransformRecordField>
        {
            public HashIdx() : base("HashCollection") { }

            public HashIdx(IList<TransformRecordField> items) : base("HashCollection")
            {
                foreach (var it in items)
                {
                    Add(it);
                }
            }

            protected override string GetKeyForItem(TransformRecordField item)
            {
                return item.HashCode;
            }

            bool IInternalIndex<string, TransformRecordField>.Contains(string key)
            {
                return Contains(key);
            }

            bool IInternalIndex<string, TransformRecordField>.Remove(string key)
            {
                return Remove(key);
            }
        }

        /// <summary>
        /// Simulates a Unique Collection of Items with a List
        /// It supports the same search functions as KeyedCollection
        /// </summary>
        private class SequentialHashIdx : List<TransformRecordField>, ICollectionIndex<string, TransformRecordField>,
            IInternalIndex<string, TransformRecordField>
        {
            /// <summary>
            /// Copies the given items; lookups scan in list order, so when hash codes repeat, the
            /// first match wins.
            /// </summary>
            public SequentialHashIdx(IList<TransformRecordField> items) : base(items) { }

            public bool Contains(string key)
            {
                return this.Any(fldDef => fldDef.HashCode == key);
            }

            /// <summary>
            /// Removes only the first field with that hash code.
            /// </summary>
            public bool Remove(string index)
            {
                var fldDef = this[index];
                if (fldDef == null)
                {
                    return false;
                }

                base.Remove(fldDef);
                return true;
            }

            /// <summary>
            /// Throws KeyNotFoundException rather than returning null when no field has the hash
            /// code.
            /// </summary>
            public TransformRecordField this[string index]
            {
                get
                {
                    var fldDef = this.FirstOrDefault(i => i.HashCode == index);
                    ExceptionExtensions.Check<KeyNotFoundException>(fldDef != null, JobDefinitionRsrc.TFM_FLD_DEF_FLD_NOT_EXIST, index);
                    return fldDef;
                }
            }

            public ICollection<string> Keys
            {
                get
                {
                    return this.Select(fldDef => fldDef.HashCode).ToList();
                }
            }

            /// <summary>
            /// Positional access through the list indexer, as the keyed index offers.
            /// </summary>
            public TransformRecordField ElementAt(int elementId)
            {
                return this[elementId];
            }
        }

        /// <summary>
        /// Simulates a Unique Collection of Items with a List
        /// It supports the same search functions as KeyedCollection
        /// </summary>
        private class SequentialNameIdx : List<TransformRecordField>, ICollectionIndex<string, TransformRecordField>, IInternalIndex<string, TransformRecordField>
        {
            /// <summary>
            /// Same as SequentialHashIdx, but matches on field Name; with repeated names, the first
            /// match in list order wins.
            /// </summary>
            public SequentialNameIdx(IList<TransformRecordField> items) : base(items) { }

            public bool Contains(string key)
            {
                return this.Any(fldDef => fldDef.Name == key);
            }

            public bool Remove(string index)
            {
                var fldDef = this[index];
                if (fldDef == null)
                {
                    return false;
                }

                base.Remove(fldDef);
                return true;
            }

            /// <summary>
            /// Throws KeyNotFoundException when no field has that name.
            /// </summary>
            public TransformRecordField this[string index]
            {
                get
                {
                    var fldDef = this.FirstOrDefault(i => i.Name == index);
                    ExceptionExtensions.Check<KeyNotFoundException>(fldDef != null, JobDefinitionRsrc.TFM_FLD_DEF_FLD_NOT_EXIST, index);
                    return fldDef;
                }
            }

            public ICollection<string> Keys
            {
                get
                {
                    return this.Select(fldDef => fldDef.Name).ToList();
                }
            }

            public TransformRecordField ElementAt(int elementId)
            {
                return this[elementId];
            }
        }
    }
}
