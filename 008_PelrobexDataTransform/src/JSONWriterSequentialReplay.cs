/*
 * Writes values from a JSON response back into transactions by position rather than by key. A
 * ReplayReader parses the response using the "returnpath" attributes. IterateHeirarchicalData
 * advances the reader and a TransactionIterator together, pairing the nth record read with the nth
 * transaction at each level and copying that record's "returnpath" fields into it. Child levels
 * are entered only when both sides can move into them, and are left again so the parent level
 * resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    public class JSONWriterSequentialReplay : IWriterWriteback<string>
    {
        /// <summary>
        /// Field names per record id, built on first use and kept for the life of the instance, so
        /// later calls reuse them, keyed only by record id.
        /// </summary>
        private Dictionary<string, string[]> _fieldIdCache = new Dictionary<string, string[]>();
        public void RewriteValues(TransformDefinition tfmDef, string data, Transaction transaction, ConfigurationServices configurationServices)
        {
            TransactionIterator iterator = new TransactionIterator(transaction.Data, tfmDef, configurationServices);
            // Hands a fresh iterator to the shared overload, which does the first Read itself.
            RewriteValues(tfmDef, data, iterator);
        }
        public void RewriteValues(TransformDefinition tfmDef, string data, TransactionIterator iterator)
        {
            ReplayReader reader = LoadData(tfmDef, data);
            IterateHeirarchicalData(reader, iterator);
        }
        private void IterateHeirarchicalData(IBaseReader reader, TransactionIterator iterator)
        {
            // Stops as soon as either side runs out, so surplus response records or transactions
            // at a level are left untouched.
            while (reader.Read() && iterator.Read())
            {
                Transaction transaction = iterator.Item();
                // The field list comes from the transaction's own definition, not from the
                // response, so each transaction decides which fields are copied.
                TransformRecordDefinition recDef = transaction.Definition;
                UpdateToTransaction(reader, recDef, transaction);
                foreach (TransformRecordDefinition def in recDef.ChildrenRecords)
                {
                    // Children are tried in definition order, each only when the iterator and the
                    // reader can both move into it.
                    if (iterator.HasChild(def.RecordId) && reader.MoveChild(def.RecordId) && iterator.MoveChild(def.RecordId))
                    {
                        IterateHeirarchicalData(reader, iterator);
                        reader.MoveParent();
                        iterator.MoveParent();
                    }
                }
            }
        }

        private void UpdateToTransaction(IBaseReader reader, TransformRecordDefinition recDef, Transaction updateTransaction)
        {
            string recId = recDef.RecordId;
            if (!_fieldIdCache.TryGetValue(recId, out string[] fieldNames))
            {
                // Uses the same selection as the keyed writer: fields with a non-empty
                // "returnpath", in definition order.
                _fieldIdCache.Add(recId, recDef.Where((fldDef) => { return fldDef.HasAttribute("returnpath") && !string.IsNullOrEmpty(fldDef.AttributeByName("returnpath")); })
                    .Select((fldDef) => { return fldDef.Name; })
                    .ToArray());
                fieldNames = _fieldIdCache[recId];
            }

            object[] values = GetValuesFromReader(reader, recDef, fieldNames);
            // values[i] belongs to fieldNames[i] because the reader fills the array in the order
            // given.
            for (int i = 0; i < fieldNames.Length; ++i)
            {
                updateTransaction.SetFieldValue(fieldNames[i], values[i], true);
            }

        }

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
                // Load failures reach callers as JSONWriterRewriteException, with the cause kept
                // as the inner exception.
                throw new JSONWriterRewriteException(string.Format(TransformRsrc.WRITER_WRITEBACK_LOAD_ERROR, ex.Message), ex);
            }
        }

        private static object[] GetValuesFromReader(IBaseReader reader, TransformRecordDefinition recDef, string[] fields)
        {
            try
            {
                object[] values = new object[fields.Length];
                reader.GetValues(recDef, fields, values);
                return values;
            }
            catch (Exception ex)
            {
                throw new JSONWriterRewriteException(string.Format(TransformRsrc.WRITER_WRITEBACK_ERROR, ex.Message), ex);
            }
        }

        /// <summary>
        /// Works like the keyed writer's reader: JPaths come from "returnpath", and fields are
        /// relative unless "returnisrel" converts to false.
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
