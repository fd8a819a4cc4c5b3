/*
 * Places transactions into a hierarchy of contexts, matching each child to its parent by key
 * values. The constructor builds one cache entry per record in use, checking parent-child key
 * relationships, then links each entry to its children and notes the leaf records. Each
 * InsertTransaction call reads the key values through the record's access strategy and rejects
 * non-leaf duplicates by composite key. It finds a parent context from the parent's last insert,
 * then from its insert dictionary, then from an XPath search over the factory's data context.
 * After a non-leaf insert, the record's entry stores the key and context and invalidates its
 * children.
 */
using Pelrobex.JobDefinition;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    class HierarchicalDataLoader
    {
        /// <summary>
        /// Appended after every part of a composite key so values stay apart. For example, keys
        /// "4","2" and "42" cannot collide.
        /// </summary>
        private const string KEY_VALUE_SEPARATOR = "£¬";
        
        /// <summary>
        /// Key values of one transaction, its composite key once built, and the transaction itself.
        /// </summary>
        private class TransactionKey
        {
            public String[] Key { get; set; }
            /// <summary>
            /// Built once on the first existence check and reused when the insert cache is updated,
            /// so both use the same key.
            /// </summary>
            public String CompositeKey { get; set; }
            public Transaction Transaction { get; set; }
        }

        //Cache Object for a given level of the transaction hierarchy.
        private class HierarchyCacheItem
        {
            public HierarchyCacheItem()
            {
                ChildrenCacheObject = new List<HierarchyCacheItem>();
                InsertedQueue = new Dictionary<String, TransactionContext>();
            }

            public String RecordId { get; set; }
            /// <summary>
            /// False until a transaction of this record is inserted, and reset when its parent gets
            /// a new insert, so stale last-inserted values are not matched.
            /// </summary>
            public Boolean IsValid { get; set; }
            /// <summary>
            /// Access strategy handle from the factory, used to fetch this record's key values in
            /// key-field order.
            /// </summary>
            public int AccessId { get; set; }
            public TransactionContext TransactionContext { get; set; }
            public List<HierarchyCacheItem> ChildrenCacheObject { get; set; }
            public List<TransformRecordField> KeyFields { get; set; }
            /// <summary>
            /// Key values of the most recently inserted transaction of this record.
            /// </summary>
            public String[] LastInsertedCacheKeyValues { get; set; }
            /// <summary>
            /// Maps the composite key of each non-leaf transaction inserted for this record to its
            /// context. It serves both duplicate checks and parent lookup.
            /// </summary>
            public Dictionary<String, TransactionContext> InsertedQueue { get; set; }

            /// <summary>
            /// Marks only the direct children; deeper levels keep their state.
            /// </summary>
            public void InvalidChildCache()
            {
                ChildrenCacheObject.ForEach(i => i.IsValid = false);
            }
        }


        private bool _bCheckDups;
        private JobDefinition.TransformDefinition _tfmDef;
        private TransactionFactory _tranFactory;
        private TransactionSelectorStringBuilder _transactionStringBuilder;
        private String _hierarchyTopRecordId;
        
        private Boolean _hasChildrenNotInvolved;
        /// <summary>
        /// Record ids left out of the cache and out of child wiring; the flag above skips lookups
        /// when the list is empty.
        /// </summary>
        private List<string> _childrenNotInvolved;


        private TransactionContext _topContext;

        /// <summary>
        /// Insert counter, used only for periodic trace output.
        /// </summary>
        private Int32 _tranCnt;

        /// <summary>
        /// Primary Constructor with default arguments...
        /// </summary>
        public HierarchicalDataLoader(JobDefinition.TransformDefinition tfmDef, TransactionFactory factory)
            : this(tfmDef, factory, new List<string>(), tfmDef.TopRecordDefinition.RecordId)
        {
        }

        /// <summary>
        /// hierarchyFromRecordId names the record whose nested siblings get key validation, and the
        /// one record whose inserts may use a supplied context as-is. Field initialisers run before
        /// this body, so InitialiseCache can fill the dictionary.
        /// </summary>
        public HierarchicalDataLoader(JobDefinition.TransformDefinition tfmDef, TransactionFactory factory, List<String> childrenNotInvolved, string hierarchyFromRecordId)
        {
            _hierarchyTopRecordId = hierarchyFromRecordId;
            _childrenNotInvolved = childrenNotInvolved;
            _hasChildrenNotInvolved = _childrenNotInvolved.Count > 0;
            _tfmDef = tfmDef;
            _tranFactory = factory;
            _transactionStringBuilder = new TransactionSelectorStringBuilder(_tfmDef);

            InitialiseCache();

            // Leaf records are those with no children in the whole definition, excluded records
            // included. Their inserts skip duplicate checks.
            _deepestChildTrans = _tfmDef.TransformRecords().Where(i => i.ChildrenRecords.Count == 0).Select(j => j.RecordId).ToList();

            /*
             *  look at the top context
             */

            _topContext = _tranFactory.DataContext;
        }

        /// <summary>
        /// The root cache object that contains the children nodes etc...
        /// </summary>
        private Dictionary<String, HierarchyCacheItem> _cacheItems = new Dictionary<string, HierarchyCacheItem>();

        /// <summary>
        /// Inserts a transaction into the hierarchy without an explicit insert context.
        /// </summary>
        /// <param name="transactionToInsert"></param>
        /// <returns></returns>
        public bool InsertTransaction(TransformRecordDefinition recDef, Transaction transactionToInsert)
        {
            return InsertTransaction(recDef, transactionToInsert, null);
        }

        /// <summary>
        /// Applies a transaction to the collection while inserting into the correct hierarchy spot...
        /// </summary>
        /// <param name="transactionToInsert">Transaction to Insert into the correct position within the collection</param>
        /// <returns>True if the transaction was inserted</returns>
        public Boolean InsertTransaction(TransformRecordDefinition recDef, Transaction transactionToInsert, TransactionContext insertContext)
        {
            String parentRecordId = recDef.ParentRecordId;
            String recordId = recDef.RecordId;
            // Post-increment: traces on the first call and then on every 10000th, printing counts
            // 1, 10001, 20001 and so on.
            if (_tranCnt++ % 10000 == 0)
            {
                Trace.WriteLine(DateTime.Now.ToString() + " - Count - " + _tranCnt.ToString());
            }

            // The dictionary indexer throws KeyNotFoundException for a record with no cache entry,
            // such as an excluded one.
            HierarchyCacheItem cacheItem = _cacheItems[recordId];

            List<TransformRecordField> keyFields = cacheItem.KeyFields;

            // Null key values become empty strings, so null and empty keys compare equal.
            TransactionKey guid = new TransactionKey()
            {
                Key = Array.ConvertAll<Object, String>(transactionToInsert.BulkGetValue(cacheItem.AccessId), i => i == null ? String.Empty : i.ToString()),
                Transaction = transactionToInsert
            };

            Boolean reverseCache = _deepestChildTrans.Contains(recordId);

            // Leaf records are always inserted. Other records are inserted only when their
            // composite key is not yet in the record's insert dictionary.
            if (reverseCache || !TransactionExists(guid, recordId, insertContext))
            {
                if (String.IsNullOrEmpty(parentRecordId))
                {//Top of the Heap and there is no parent so just insert it into the factory...
                    TransactionFactory.InsertTransaction(_topContext, transactionToInsert);
                }
                else
                {
                    List<TransformRecordField> parentKeyFields = _cacheItems[recDef.ParentRecordId].KeyFields;

                    // A supplied context is used as-is only for the hierarchy top record;
                    // otherwise the parent context is looked up from the key.
                    if (insertContext == null || _hierarchyTopRecordId != recordId)
                    {
                        insertContext = ReturnCtxPtr(keyFields, parentKeyFields, guid, parentRecordId, insertContext);
                    }

                    // A context with no underlying Context means no parent was found, so the
                    // transaction is reported as orphaned with its key values.
                    if (insertContext.Context == null)
                    {
                        throw new OrphanedTransactionException(String.Format(TransformRsrc.HIER_LOADER_ORPHANED_TRANSACTION, Environment.NewLine, recordId, parentRecordId, String.Join(", ", guid.Key)));
                    }

                    TransactionFactory.InsertTransaction(insertContext, transactionToInsert);
                }

                // Leaf inserts are not cached, so nothing is later matched against them as a
                // parent.
                if (!reverseCache)
                {
                    UpdateCacheContext(guid, insertContext);
                }

                insertContext = null;
                return true;
            }
            insertContext = null;
            return false;
        }

        private Boolean TransactionExists(TransactionKey tKey, string recordId, TransactionContext insertContext)
        {
            // Uses the full key length, so the composite key covers every key field of the record.
            if (String.IsNullOrEmpty(tKey.CompositeKey))
            {
                tKey.CompositeKey = GenerateInsertCacheKey(tKey, tKey.Key.Length, insertContext);
            }
            return _cacheItems[recordId].InsertedQueue.ContainsKey(tKey.CompositeKey);
        }

        /// <summary>
        /// Checks for an existing transaction by querying the factory with the record's own key
        /// fields, inside the given context when one is supplied.
        /// </summary>
        private Boolean TransactionExists(List<TransformRecordField> keyFields, TransactionKey tKey, String recordId, TransactionContext insertContext)
        {
            String queryString = GenerateQueryString(keyFields, keyFields, tKey);
            TransactionSelector selector = null;

            if (insertContext == null)
            {
                selector = _tranFactory.CreateTransactionSelector();
            }
            else
            {
                selector = _tranFactory.CreateTransactionSelector(insertContext);
            }

            selector.ReturnTransaction = recordId;
            selector.AddSearch(recordId, queryString);
            selector.Open();

            return selector.Count > 0;
        }

        /// <summary>
        /// Returns the parent which matches the Primary Key of the current transaction
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="parentKeys"></param>
        /// <returns></returns>
        private TransactionContext ReturnCtxPtr(List<TransformRecordField> keys, List<TransformRecordField> parentKeys, TransactionKey tKey, string parentRecordId, TransactionContext insertContext)
        {
            if (String.IsNullOrEmpty(parentRecordId))
            {
                return null;
            }

            // Lookup order is the parent's last insert, then its insert dictionary, then an XPath
            // search; the first that succeeds wins.
            if (CanInsertIntoLastInsertedParent(tKey, parentRecordId, parentKeys.Count))
            {
                return _cacheItems[parentRecordId].TransactionContext;
            }

            TransactionContext insertCtx = FindContextFromInsertCache(tKey, parentRecordId, parentKeys.Count, insertContext);

            if (insertCtx != null)
            {
                return insertCtx;
            }

            insertCtx = SearchTransactionFactoryForInsertContext(tKey, parentRecordId, keys, parentKeys, insertContext);

            return insertCtx;
        }

        /// <summary>
        /// Compares the first parentKeySize child key values with the parent's last-inserted values
        /// by position, which relies on the child key starting with the parent key. For example,
        /// parent [42] and child [42, 1] with size 1 match. An invalid parent entry never matches.
        /// </summary>
        private Boolean CanInsertIntoLastInsertedParent(TransactionKey tKey, String recordId, int parentKeySize)
        {
            if (_cacheItems.ContainsKey(recordId))
            {
                HierarchyCacheItem cacheItem = _cacheItems[recordId];

                if (cacheItem.IsValid)
                {
                    String[] keyValues = cacheItem.LastInsertedCacheKeyValues;

                    for (int i = parentKeySize; i > 0; i--)
                    {
                        if (tKey.Key[i - 1] != keyValues[i - 1])
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the parent's context under a composite key built from the child's leading
        /// parentKeySize values. That key equals the one the parent was stored under when both use
        /// the same insert context.
        /// </summary>
        private TransactionContext FindContextFromInsertCache(TransactionKey tKey, String recordId, int parentKeySize, TransactionContext insertContext)
        {
            if (_cacheItems.ContainsKey(recordId))
            {
                HierarchyCacheItem cacheItem = _cacheItems[recordId];
                if (cacheItem.IsValid)
                {
                    String key = GenerateInsertCacheKey(tKey, parentKeySize, insertContext);
                    if (cacheItem.InsertedQueue.ContainsKey(key))
                    {
                        return cacheItem.InsertedQueue[key];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the optional AdditionalContext first, then the values from index parentKeySize-1
        /// down to 0, each followed by the separator. For example, key [42, 1] gives 1,42 with size
        /// 2 and 42 with size 1, which matches a parent stored with key [42].
        /// </summary>
        private static String GenerateInsertCacheKey(TransactionKey tKey, int parentKeySize, TransactionContext insertContext)
        {
            StringBuilder strGuid = new StringBuilder();
            if (insertContext != null)
            {
                // Throws HierarchicalDataException when a context is given but its
                // AdditionalContext is zero.
                ExceptionExtensions.Check<HierarchicalDataException>(insertContext.AdditionalContext != 0, TransformRsrc.HEIR_LOADER_ADD_CONTEXT_NOT_POPULATED);

                strGuid.Append(insertContext.AdditionalContext.ToString() + KEY_VALUE_SEPARATOR);
            }

            for (int i = parentKeySize; i > 0; i--)
            {
                strGuid.Append(tKey.Key[i - 1] + KEY_VALUE_SEPARATOR);
            }

            return strGuid.ToString();
        }

        private void UpdateCacheContext(TransactionKey tKey, TransactionContext insertContext)
        {
            // The entry is looked up by the transaction's TransactionId, so the update happens
            // only when that id matches a cached record id.
            String transactionGuid = tKey.Transaction.TransactionId;
            if (_cacheItems.ContainsKey(transactionGuid))
            {
                HierarchyCacheItem cacheItem = _cacheItems[transactionGuid];
                cacheItem.LastInsertedCacheKeyValues = tKey.Key;
                cacheItem.IsValid = true;
                cacheItem.TransactionContext = tKey.Transaction.Context;

                // The children's last-inserted values belong to the previous parent, so they are
                // marked invalid.
                cacheItem.InvalidChildCache();

                // Reuses the composite key from the existence check when present, so later
                // duplicate checks match even though the insert context may have changed since.
                if (String.IsNullOrEmpty(tKey.CompositeKey))
                {
                    tKey.CompositeKey = GenerateInsertCacheKey(tKey, tKey.Key.Length, insertContext);
                }
                // Dictionary.Add throws on a repeated key; the existence check before insertion
                // keeps non-leaf keys unique.
                cacheItem.InsertedQueue.Add(tKey.CompositeKey, tKey.Transaction.Context);
            }
        }

        private TransactionContext SearchTransactionFactoryForInsertContext(TransactionKey tKey, String parentRecordId,
                                                            List<TransformRecordField> keys, List<TransformRecordField> parentKeys,
                                                            TransactionContext insertContext)
        {
            // The query matches the parent's key fields against the child's leading key values.
            String queryString = GenerateQueryString(keys, parentKeys, tKey);
            TransactionSelectorStringBuilder tSelector;

            tSelector = new TransactionSelectorStringBuilder(_tfmDef);

            tSelector.ReturnTransaction = parentRecordId;
            tSelector.AddSearch(parentRecordId, queryString);

            // The selector is not opened. Its XPath is assigned to the factory's data context, and
            // that context is returned for the insert.
            TransactionContext searchContext = _tranFactory.DataContext;
            searchContext.XPath = tSelector.XPath;

            return searchContext;
        }

        private String GenerateQueryString(List<TransformRecordField> keyFields, List<TransformRecordField> parentFields, TransactionKey tKey)
        {
            StringBuilder sb = new StringBuilder();

            // For example, parent fields [P, Q] with key [42, A, 1] give "P = '42' and Q = 'A'".
            // Values pass through EscapeValue.
            for (int i = 0; i < parentFields.Count; i++)
            {
                String name = parentFields[i].Name;
                String value = tKey.Key[i].ToString();

                if (sb.Length > 0)
                {
                    sb.Append(" and ");
                }
                sb.Append(name + " = '" + TransactionSelectorStringBuilder.EscapeValue(value) + "'");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Initialises the hierarchical dataset cache based on the XML Tree input and the
        /// definition of a transaction.
        /// </summary>
        private void InitialiseCache()
        {
            List<JobDefinitionException> failures = new List<JobDefinitionException>();
            // Definition of the hierarchy top record, used to decide which records get key
            // validation.
            TransformRecordDefinition trDef = _tfmDef[_hierarchyTopRecordId];

            _tfmDef.CheckTransformValidity();
            //
            // Load the tranformation dasta and start to traverse the tree setting up the cache...
            //
            foreach (TransformRecordDefinition td in _tfmDef)
            {
                String recordId = td.RecordId;

                // Excluded records get no cache entry.
                if (!_hasChildrenNotInvolved || !_childrenNotInvolved.Contains(recordId))
                {
                    // Nested siblings of the hierarchy top record must have valid parent-child
                    // keys. Failures are collected so all of them are reported together.
                    if (trDef.IsRecordNestedSibling(recordId))
                    {
                        KeyedTransformValidator.CheckParentChildKeyRelationship(failures, td.ParentRecord, td);
                    }

                    List<TransformRecordField> keyFields = td.KeyFields;
                    // Each entry starts invalid, with a context that does not auto-update and an
                    // access strategy over its key field names.
                    _cacheItems.Add(recordId, new HierarchyCacheItem()
                    {
                        RecordId = recordId,
                        TransactionContext = new TransactionContext() { AutoUpdate = false },
                        IsValid = false,
                        AccessId = _tranFactory.CreateAccessStrategy(recordId, keyFields.Select(i => i.Name).ToList()),
                        KeyFields = keyFields
                    });
                }
            }

            // Appends every collected failure message to one header message and throws it as a
            // single KeyedHierarchyDefinitionException before any children are wired.
            if (failures.Count > 0)
            {
                String errorMsg = String.Format(TransformRsrc.HIER_LOADER_VALIDATION_AGG_ERR_HDR, Environment.NewLine);

                failures.ForEach(i => { errorMsg += String.Format(TransformRsrc.HIER_LOADER_VALIDATION_AGG_ERR_DTL, i.Message, Environment.NewLine); });

                throw new KeyedHierarchyDefinitionException(errorMsg);
            }

            InitialiseCacheChildren();
        }

        private List<String> _deepestChildTrans = new List<String>();

        /// <summary>
        /// Now that the cache has been initialised it can be wired up according to the cache so that
        /// the relationships are maintained...
        /// </summary>
        private void InitialiseCacheChildren()
        {
            // Runs only after every entry exists, since each child entry is looked up by record
            // id.
            foreach (HierarchyCacheItem cacheItem in _cacheItems.Values)
            {
                List<String> childrenRecordIds = _tfmDef[cacheItem.RecordId].ChildrenRecords.Select(i => i.RecordId).ToList();

                if (_hasChildrenNotInvolved)
                {
                    // Excluded children are removed, so the parent never invalidates them.
                    childrenRecordIds.RemoveAll(i => _childrenNotInvolved.Contains(i));
                }

                // Entries with no remaining children keep the empty list created by their
                // constructor.
                if (childrenRecordIds.Count > 0)
                {
                    List<HierarchyCacheItem> childrenGraph = new List<HierarchyCacheItem>();

                    childrenRecordIds.ForEach(i => childrenGraph.Add(_cacheItems[i]));
                    cacheItem.ChildrenCacheObject = childrenGraph;
                }
            }
        }
    }
}
