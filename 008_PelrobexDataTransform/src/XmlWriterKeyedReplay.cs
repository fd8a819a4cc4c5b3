/*
 * Writes values from an XML response back into transaction data. A nested ReplayReader reads the
 * response through each field's "returnpath" attribute, and the values it reads are set on
 * matching transactions. GenerateCache walks the record definitions, keeping for each record the
 * fields with a return path and the field flagged "rewritekey". It drops any record without such a
 * key field, together with its children. IterateHierarchicalData then walks reader and iterator
 * together, entering a child record only when both sides can move into it. The transaction-based
 * overload writes top-level rows into the iterator's current item, while other rows, and every
 * child level, are matched to transactions by key value.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    public class XmlWriterKeyedReplay : IWriterWriteback<string>
    {
        /// <summary>
        /// Rebuilt on every rewrite call from the definition passed in.
        /// </summary>
        private KeyedFieldRewriteCache _entryCacheItem;

        private class KeyedFieldRewriteCache
        {
            public TransformRecordDefinition RecordDefinition { get; set; }
            public string KeyField { get; set; }
            public int KeyPosition { get; set; }
            public string[] FieldIds { get; set; }
            public List<KeyedFieldRewriteCache> Children { get; set; }
        }

        public void RewriteValues(TransformDefinition tfmDef, string data, Transaction transaction, ConfigurationServices configurationServices)
        {
            var iterator = new TransactionIterator(transaction.Data, tfmDef, configurationServices);
            // Positions the iterator on its first item, which the transaction-based path writes
            // into without moving the cursor.
            iterator.Read();   // Move cursor to first item
            IteratorHierarchicalData(tfmDef, data, iterator, true);
        }

        public void RewriteValues(TransformDefinition tfmDef, string data, TransactionIterator iterator)
        {
            IteratorHierarchicalData(tfmDef, data, iterator, false);
        }

        private void IteratorHierarchicalData(TransformDefinition tfmDef, string data,
            TransactionIterator iterator, bool isTransactionBased)
        {
            // With no rewrite key on the top record there is nothing to match on, so the response
            // is never loaded.
            _entryCacheItem = GenerateCache(tfmDef.TopRecordDefinition);
            if (_entryCacheItem == null)
            {
                return;
            }

            var replayReader = LoadData(tfmDef, data);
            IterateHierarchicalData(_entryCacheItem, replayReader, iterator, isTransactionBased);
        }

        private void IterateHierarchicalData(KeyedFieldRewriteCache fieldCache, IBaseReader reader, TransactionIterator iterator, bool isTransactionBased)
        {
            while (reader.Read()) //i.e. move next
            {
                var recordDef = fieldCache.RecordDefinition;
                var values = GetValuesFromReader(reader, recordDef, fieldCache.FieldIds);
                // The key is taken from the same row values, at the position worked out in
                // GenerateCache.
                object keyField = values[fieldCache.KeyPosition];

                var transaction = isTransactionBased ? iterator.Item() : GetTransactionUsingKey(iterator, fieldCache, keyField);
                // Every return-path field of the row is set on the transaction, the key field
                // included.
                UpdateToTransaction(fieldCache.FieldIds, values, transaction);

                // Move "down" a level
                if (fieldCache.Children != null)
                {
                    foreach (var child in fieldCache.Children)
                    {
                        var childDef = child.RecordDefinition;
                        // Recursion happens only when the iterator has the child and both reader
                        // and iterator move into it; both move back to the parent afterwards, so
                        // the next child record starts from the same parent.
                        if (iterator.HasChild(childDef.RecordId) && reader.MoveChild(childDef.RecordId) && iterator.MoveChild(childDef.RecordId))
                        {
                            IterateHierarchicalData(child, reader, iterator, false);
                            reader.MoveParent(); //Move back to parent
                            iterator.MoveParent();
                        }
                    }
                }
            }
        }

        private KeyedFieldRewriteCache GenerateCache(TransformRecordDefinition recDef)
        {
            var fieldCache = new KeyedFieldRewriteCache
            {
                FieldIds = recDef.Where(
                    fldDef => fldDef.HasAttribute("returnpath") && !string.IsNullOrEmpty(fldDef.AttributeByName("returnpath")))
                    .Select(fldDef => fldDef.Name).ToArray(),
                KeyField = 
                    recDef.FirstOrDefault(fldDef => fldDef.HasAttribute("rewritekey") && Converter.ConvertTo<bool>(fldDef.AttributeByName("rewritekey")))?.Name,
                RecordDefinition = recDef
            };
            if (string.IsNullOrEmpty(fieldCache.KeyField))
            {
                return null;
            }
            fieldCache.KeyPosition = System.Array.IndexOf(fieldCache.FieldIds, fieldCache.KeyField);
            // Children without a usable key are left out, and Children stays null when none
            // qualify, which IterateHierarchicalData checks before looping.
            foreach(var childDef in recDef.ChildrenRecords)
            {
                var childFieldCache = GenerateCache(childDef);
                if (childFieldCache != null)
                {
                    if (fieldCache.Children == null)
                    {
                        fieldCache.Children = new List<KeyedFieldRewriteCache>();
                    }
                    fieldCache.Children.Add(childFieldCache);
                }
            }
            return fieldCache;
        }

        private void UpdateToTransaction(string[] fieldIds, object[] values, Transaction updateTransaction)
        {
            for (int i = 0; i < fieldIds.Length; i++)
            {
                updateTransaction.SetFieldValue(fieldIds[i], values[i], true);
            }
        }

        private Transaction GetTransactionUsingKey(TransactionIterator iterator, KeyedFieldRewriteCache fieldCache, object keyFieldValue)
        {
            // Keys are matched as strings through ToString, so a numeric 7 in the response matches
            // a transaction value of "7".
            string keyValueToFind = keyFieldValue.ToString();
            // Every lookup restarts from the first item and stops at the first match; when no item
            // matches, XmlWriterReplayException names the key field and the value sought.
            iterator.MoveFirst();
            while (iterator.Read())
            {
                if (iterator.Item().GetValue(fieldCache.KeyField).ToString() == keyValueToFind)
                {
                    return iterator.Item();
                }
            }
            throw new XmlWriterReplayException(string.Format(TransformRsrc.WRITER_WRITEBACK_ERROR, string.Format(TransformRsrc.KEYED_WRITEBACK_CANNOT_FIND_TRANSACTION, fieldCache.KeyField, keyValueToFind)));
        }

        private static ReplayReader LoadData(TransformDefinition tfmDef, string data)
        {
            try
            {
                var replayReader = new ReplayReader(tfmDef, new ResponeReplayIOController(tfmDef, data));
                // The response source is loaded before the first Read; any failure while building
                // or loading is wrapped in XmlWriterReplayException with the original as inner
                // exception.
                replayReader.MoveNextSource();
                return replayReader;
            }
            catch (System.Exception ex)
            {
                throw new XmlWriterReplayException(string.Format(TransformRsrc.WRITER_WRITEBACK_LOAD_ERROR, ex.Message), ex);
            }
        }

        private static object[] GetValuesFromReader(IBaseReader reader, TransformRecordDefinition recDef, string[] fields)
        {
            try
            {
                var values = new object[fields.Length];
                reader.GetValues(recDef, fields, values);
                return values;
            }
            catch (System.Exception ex)
            {
                // Read failures are wrapped the same way, keeping the original exception as the
                // inner one.
                throw new XmlWriterReplayException(string.Format(TransformRsrc.WRITER_WRITEBACK_ERROR, ex.Message), ex);
            }
        }

        #region Contained IO Controller

        /// <summary>
        /// Reuses XmlReader, passing "returnpath" as its attribute and overriding both caches so
        /// record and field XPaths come from returnpath.
        /// </summary>
        private class ReplayReader : XmlReader
        {
            public ReplayReader(TransformDefinition tfmDef, IOControllerAdapter controllerAdapter) : base(tfmDef, controllerAdapter, false, "returnpath")
            { }

            protected override FieldCache CreateFieldCache(TransformRecordField fldDef)
            {
                return new FieldCache
                {
                    IsRelative = fldDef.HasAttribute("returnisrel") ? Converter.ConvertTo<bool>(fldDef.AttributeByName("returnisrel")) : true,
                    Name = fldDef.Name, XPath = fldDef.AttributeByName("returnpath")
                };
            }

            protected override RecordCache CreateRecordCache(TransformRecordDefinition recDef) 
            {
                return new RecordCache  { XPath = recDef.Attributes.AttributeByName("returnpath"), RecordId = recDef.RecordId };
            }
        }
        #endregion
    }
}
