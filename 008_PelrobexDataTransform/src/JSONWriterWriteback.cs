/*
 * Copies values from a text response back into the fields of an existing transaction. The response
 * is wrapped in a one-shot adapter and read by a JSON reader whose record and field paths come
 * from each definition's "returnpath" attribute. The reader and a transaction iterator are then
 * walked together, record by record and down into matching child records. Each record's values are
 * written into the transaction. Failures while reading values are rethrown as
 * JSONWriterRewriteException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.Properties;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    class JSONWriterWriteback : IWriterWriteback<string>
    {
        /// <summary>
        /// Reader whose record and field paths are taken from the "returnpath" attribute of each
        /// definition, and not from the reader's usual paths.
        /// </summary>
        private class ReplayReader : JSONReader
        {
            public ReplayReader(TransformDefinition tfmDef, IOControllerAdapter controllerAdapter)
            {
                Initialise(tfmDef, controllerAdapter, true, "returnpath");
            }

            protected override FieldCache CreateFieldCache(TransformRecordField fldDef)
            {
                // Field paths are flagged as relative, while the record path built below is not.
                return new FieldCache
                {
                    IsRelative = true,
                    Name = fldDef.Name,
                    JPath = fldDef.AttributeByName("returnpath")
                };
            }

            protected override RecordCache CreateRecordCache(TransformRecordDefinition recDef)
            {
                return new RecordCache
                {
                    JPath = recDef.Attributes.AttributeByName("returnpath"),
                    RecordId = recDef.RecordId
                };
            }
        }

        /// <summary>
        /// Adapter that hands the single response string to the reader and supports nothing else:
        /// binary fetch, writes and the monitor members throw NotSupportedException.
        /// </summary>
        private class ReplayAdapter : IOControllerAdapter
        {
            private readonly string _data;
            /// <summary>
            /// Set by the first fetch so that EOF turns true and the reader sees exactly one block
            /// of text, until ResetController clears it again.
            /// </summary>
            private bool _hasFetched;

            /// <summary>
            /// The base adapter is given no property helper.
            /// </summary>
            public ReplayAdapter(TransformDefinition tfmDef, string data) : base(tfmDef, (PropertyHelper)null)
            {
                _data = data;
            }

            public override List<string> ControllerFields
            {
                get { return new List<string>(); }
            }

            public override bool EOF
            {
                get { return _hasFetched; }
            }

            public override bool SupportsMonitor { get { return false; } }

            public override bool Monitor
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public override void BeginTransaction()
            {
            }

            public override void Commit()
            {
            }

            public override byte[] FetchNextBinaryData()
            {
                throw new NotSupportedException();
            }

            public override string FetchNextTextData()
            {
                _hasFetched = true;
                return _data;
            }

            public override string GetField(string field)
            {
                return null;
            }

            public override bool IsValidController()
            {
                return true;
            }

            public override void ResetController()
            {
                _hasFetched = false;
            }

            public override void SetOption(string option, object value)
            {
               
            }

            public override string WriteDataSet(string text, Transaction transaction)
            {
                throw new NotSupportedException();
            }

            public override byte[] WriteDataSet(byte[] data, Transaction transaction)
            {
                throw new NotSupportedException();
            }

            public override R WriteDataSet<R, W>(W stream, Transaction transaction)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Output field names per record id. They are built the first time a record definition is
        /// seen and reused for later records and later calls on this instance.
        /// </summary>
        private Dictionary<string, string[]> _fieldIdCache = new Dictionary<string, string[]>();

        public void RewriteValues(TransformDefinition tfmDef, string data, Transaction transaction)
        {
            TransactionIterator iterator = new TransactionIterator(transaction.Data, tfmDef);
            RewriteValues(tfmDef, data, iterator);
        }

        /// <summary>
        /// Method iterates the record heirarchial data definition, and used the iterator to read values from
        /// the data transaction.
        /// </summary>
        /// <param name="tfmDef"></param>
        /// <param name="data"></param>
        /// <param name="iterator"></param>
        public void RewriteValues(TransformDefinition tfmDef, string data, TransactionIterator iterator)
        {
            // A new reader and adapter are made on every call, so the field cache is the only
            // state kept between calls.
            ReplayReader reader = new ReplayReader(tfmDef, new ReplayAdapter(tfmDef, data));

            // Move the reader to the first record
            reader.MoveNextSource();
            IterateHeirarchicalData(reader, iterator);
        }

        private void IterateHeirarchicalData(IBaseReader reader, TransactionIterator iterator)
        {
            // Reader and iterator advance in step, and the loop ends when either runs out. For
            // example, if the response holds 3 records and the transaction 2, only the first 2 are
            // updated and the third is never read.
            while (reader.Read() && iterator.Read())
            {
                Transaction t = iterator.Item();
                TransformRecordDefinition recDef = t.Definition;

                UpdateToTransaction(reader, recDef, t);
                
                foreach (TransformRecordDefinition cRecDef in recDef.ChildrenRecords)
                {
                    // A child is entered only when both the transaction and the response have it.
                    // After recursing, both sides move back to the parent so the loop over sibling
                    // definitions resumes at this record.
                    if (iterator.HasChild(cRecDef.RecordId) && reader.MoveChild(cRecDef.RecordId))
                    {
                        if (iterator.MoveChild(cRecDef.RecordId))
                        {
                            IterateHeirarchicalData(reader, iterator);
                            reader.MoveParent();
                            iterator.MoveParent();
                        }
                    }
                }
            }
        }

        private void UpdateToTransaction(IBaseReader reader, TransformRecordDefinition recDef, Transaction updateTransaction)
        {
            // gather the output fields
            string rid = recDef.RecordId;
            string[] fields;
            // Only fields whose "returnpath" attribute exists and is non-empty take part. A record
            // with no such fields caches an empty array, and nothing is set for it.
            if (!_fieldIdCache.TryGetValue(rid, out fields))
            {
                // get the fields
                _fieldIdCache.Add(rid, 
                    recDef
                        .Where(fldDef => fldDef.HasAttribute("returnpath") && !string.IsNullOrEmpty(fldDef.AttributeByName("returnpath")))
                        .Select(fldDef => fldDef.Name)
                        .ToArray());

                fields = _fieldIdCache[rid];
            }

            // get the values of the field 
            object[] values = GetValuesFromReader(reader, recDef, fields);

            // set the values
            for (int idx = 0; idx < fields.Length; idx++)
			{
                // Values line up with field names by index, because the array given to GetValues
                // has one slot per name, in the same order.
                updateTransaction.SetFieldValue(fields[idx], values[idx], true);
            }
        }

        /// <summary>
        /// Any exception from the reader is wrapped with the resource error message and kept as the
        /// inner exception.
        /// </summary>
        private static object[] GetValuesFromReader(IBaseReader reader, TransformRecordDefinition recDef, string[] fields)
        {
            try
            {
                object[] result = new object[fields.Length];
                reader.GetValues(recDef, fields, result);

                return result;
            }
            catch (Exception x)
            {
                throw new JSONWriterRewriteException(string.Format(TransformRsrc.JSON_WRITEBACK_ERROR, x.Message), x);
            }
        }
    }
}
