/*
 * Writes values from a JSON response back into transactions, matching response records to
 * transactions by a key field. GenerateCache turns the record definition tree into a tree of
 * caches. Each cache lists the record's fields with a non-empty "returnpath" and the field flagged
 * "rewritekey"; records without a key are dropped together with their subtrees. A ReplayReader
 * then parses the response, and IterateHierarchicalData walks it and a TransactionIterator down
 * the record tree together, copying each record's values into its matched transaction. Load, read
 * and lookup failures all surface as JSONWriterRewriteException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;
namespace Pelrobex.Data.Transform
{
    public class JSONWriterKeyedReplay : IWriterWriteback<string>
    {
        /// <summary>
        /// Replaced at the start of every rewrite; it is null when the top record has no key field.
        /// </summary>
        private KeyedFieldRewriteCache _entryCacheItem;
        /// <summary>
        /// Reads the iterator once, so every top-level response record is written to that one
        /// current item instead of being looked up by key.
        /// </summary>
        public void RewriteValues(TransformDefinition tfmDef, string data, Transaction transaction, ConfigurationServices configurationServices)
        {
            TransactionIterator iterator = new TransactionIterator(transaction.Data, tfmDef, configurationServices);
            iterator.Read();
            IteratorHierarchicalData(tfmDef, data, iterator, true);
        }
        /// <summary>
        /// Uses the caller's iterator as it is positioned, and matches top-level records by key.
        /// </summary>
        public void RewriteValues(TransformDefinition tfmDef, string data, TransactionIterator iterator)
        {
            IteratorHierarchicalData(tfmDef, data, iterator, false);
        }
        private void IteratorHierarchicalData(TransformDefinition tfmDef, string data, TransactionIterator iterator, bool isTransactionBased)
        {
            _entryCacheItem = GenerateCache(tfmDef.TopRecordDefinition);
            // With no "rewritekey" field on the top record there is nothing to match on, so the
            // response is never parsed.
            if (_entryCacheItem == null)
                return;
            ReplayReader reader = LoadData(tfmDef, data);
            IterateHierarchicalData(_entryCacheItem, reader, iterator, isTransactionBased);
        }
        private void IterateHierarchicalData(KeyedFieldRewriteCache fieldCache, IBaseReader reader, TransactionIterator iterator, bool isTransactionBased)
        {
            while (reader.Read())
            {
                TransformRecordDefinition recDef = fieldCache.RecordDefinition;
                object[] values = GetValuesFromReader(reader, recDef, fieldCache.FieldIds);
                // values pairs with FieldIds by index. Example: FieldIds [id, status] with key id
                // gives KeyPosition 0, so values [42, ok] yield the key 42.
                object keyFieldValue = values[fieldCache.KeyPosition];

                // The recursive call always passes false, so child records are always matched by
                // key.
                Transaction transaction = isTransactionBased ? iterator.Item() : GetTransactionUsingKey(iterator, fieldCache, keyFieldValue);
                UpdateToTransaction(fieldCache.FieldIds, values, transaction);
                if (fieldCache.Children != null)
                {
                    foreach (KeyedFieldRewriteCache cache in fieldCache.Children)
                    {
                        TransformRecordDefinition childDef = cache.RecordDefinition;
                        // Recurses only when the iterator has the child and both cursors enter it;
                        // moving both back afterwards lets the outer Read continue at this level.
                        if (iterator.HasChild(childDef.RecordId) && reader.MoveChild(childDef.RecordId) && iterator.MoveChild(childDef.RecordId))
                        {
                            IterateHierarchicalData(cache, reader, iterator, false);
                            reader.MoveParent();
                            iterator.MoveParent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FieldIds keeps definition order, and KeyField is the first field whose "rewritekey"
        /// converts to true. Returning null drops the record and all its descendants, even a
        /// descendant with its own key.
        /// </summary>
        private KeyedFieldRewriteCache GenerateCache(TransformRecordDefinition recDef)
        {
            KeyedFieldRewriteCache fieldCache = new KeyedFieldRewriteCache()
            {
                FieldIds = recDef.Where((fldDef) => { return fldDef.HasAttribute("returnpath") && !string.IsNullOrEmpty(fldDef.AttributeByName("returnpath")); })
                    .Select((fldDef) => { return fldDef.Name; })
                    .ToArray(),
                KeyField = recDef.FirstOrDefault((fldDef) => { return fldDef.HasAttribute("rewritekey") && Utils.Converter.ConvertTo<bool>(fldDef.AttributeByName("rewritekey")); })?.Name,
                RecordDefinition = recDef
            };
            if (string.IsNullOrEmpty(fieldCache.KeyField))
                return null;
            fieldCache.KeyPosition = Array.IndexOf(fieldCache.FieldIds, fieldCache.KeyField);
            foreach (TransformRecordDefinition def in recDef.ChildrenRecords)
            {
                KeyedFieldRewriteCache childFldCache = GenerateCache(def);
                if (childFldCache != null)
                {
                    if (fieldCache.Children == null)
                        fieldCache.Children = new List<KeyedFieldRewriteCache>();
                    fieldCache.Children.Add(childFldCache);
                }
            }
            return fieldCache;
        }

        private void UpdateToTransaction(string[] fieldIds, object[] values, Transaction updateTransaction)
        {
            for (int i = 0; i < fieldIds.Length; ++i)
            {
                updateTransaction.SetFieldValue(fieldIds[i], values[i], true);
            }

        }

        private Transaction GetTransactionUsingKey(TransactionIterator iterator, KeyedFieldRewriteCache fieldCache, object keyFieldValue)
        {
            // Matching is on string form and rewinds the iterator every time, so each lookup scans
            // from the first item, and the first match wins when keys repeat.
            string cacheKey = keyFieldValue.ToString();
            iterator.MoveFirst();
            while (iterator.Read())
            {
                if (iterator.Item().GetValue(fieldCache.KeyField).ToString() == cacheKey)
                    return iterator.Item();
            }
            // A key with no matching transaction aborts the whole rewrite, with a message naming
            // the key field and value.
            throw new JSONWriterRewriteException(string.Format(TransformRsrc.WRITER_WRITEBACK_ERROR, string.Format(TransformRsrc.JSON_KEYED_WRITEBACK_CANNOT_FIND_TRANSACTION, fieldCache.KeyField, cacheKey)));
        }

        /// <summary>
        /// Failures while constructing the reader or positioning it on the first source are
        /// rethrown as JSONWriterRewriteException, keeping the original as the inner exception.
        /// </summary>
        private static ReplayReader LoadData(TransformDefinition tfmDef, string data)
        {
            try
            {
                ReplayReader reader = new ReplayReader(tfmDef, new ResponeReplayIOController(tfmDef, data));
                reader.MoveNextSource();
                return reader;
            }
            catch (Exception ex)
            {
                throw new JSONWriterRewriteException(string.Format(TransformRsrc.WRITER_WRITEBACK_LOAD_ERROR, ex.Message), ex);
            }
        }

        private static object[] GetValuesFromReader(IBaseReader reader, TransformRecordDefinition recDef, string[] fields)
        {
            try
            {
                object[] values = new object[fields.Length];
                // The reader fills values in the order of fields, which is the index pairing
                // UpdateToTransaction relies on.
                reader.GetValues(recDef, fields, values);
                return values;
            }
            catch (Exception ex)
            {
                throw new JSONWriterRewriteException(string.Format(TransformRsrc.WRITER_WRITEBACK_ERROR, ex.Message), ex);
            }
        }

        private class KeyedFieldRewriteCache
        {
            public TransformRecordDefinition RecordDefinition { get; set; }
            public string KeyField { get; set; }
            public int KeyPosition { get; set; }
            public string[] FieldIds { get; set; }
            public bool HasChildren { get { return Children != null; } }
            public List<KeyedFieldRewriteCache> Children { get; set; }
        }
        /// <summary>
        /// Takes record and field JPaths from "returnpath" attributes; a field path is relative
        /// unless "returnisrel" converts to false.
        /// </summary>
        private class ReplayReader : JSONReader
        {
            public ReplayReader(TransformDefinition tfmDef, IOControllerAdapter controllerAdapter) : base(tfmDef, controllerAdapter, false, "returnpath")
            {
            }
            protected override FieldCache CreateFieldCache(TransformRecordField fldDef)
            {
                return new FieldCache()
                {
                    IsRelative = fldDef.HasAttribute("returnisrel") ? Utils.Converter.ConvertTo<bool>(fldDef.AttributeByName("returnisrel")) : true,
                    Name = fldDef.Name,
                    JPath = fldDef.AttributeByName("returnpath")
                };
            }

            protected override RecordCache CreateRecordCache(TransformRecordDefinition recDef)
            {
                return new RecordCache()
                {
                    JPath = recDef.Attributes.AttributeByName("returnpath"),
                    RecordId = recDef.RecordId
                };
            }
        }
    }
}
