using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform
{
    [Serializable]
    public class XmlWriterReplayException : Exception, ISerializable
    {
        public XmlWriterReplayException(string message) : base(message)
        {
        }

        public XmlWriterReplayException(string message, Exception inner) : base(message, inner)
        {
        }

        protected XmlWriterReplayException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    ///<para>
    /// Merges any return data back in to the transaction table.
    /// One iteration of this task is for a single element of a particular job's <c>Response</c> XSD which DOES NOT have a single
    /// global interation. That is, given the structure below, one job-execution is required per hand-parsed element:
    /// <code>
    /// <xs:element name="host" type="host"/>
    ///     <xs:complexType name="host">
    ///         <xs:sequence>
    ///             <xs:element name="partner" type="partner" maxOccurs="unbounded"/>
    ///         </xs:sequence>
    ///     </xs:complexType>
    ///     <xs:complexType name="partner">
    ///         <xs:sequence>
    ///             <xs:element name="product" type="product" maxOccurs="unbounded"/>
    ///             <xs:element name="hotel" type="hotel" maxOccurs="unbounded"/>
    ///         </xs:sequence>
    ///    </xs:complexType>
    ///    <xs:complexType name="product">
    ///         <xs:attribute name="status" type="xs:string" use="required"/>
    ///         <xs:attribute name="type" type="xs:unsignedByte" use="required"/>
    ///         <xs:attribute name="tid" type="xs:unsignedInt" use="required"/>
    ///    </xs:complexType>
    ///    <xs:complexType name="hotel">
    ///         <xs:attribute name="status" type="xs:string" use="required"/>
    ///         <xs:attribute name="hid" type="xs:unsignedInt" use="required"/>
    ///    </xs:complexType>
    /// </code>
    /// If the job above mentioned ADDs/UPDATEs <code>//host/partner/product</code> elements,
    /// <b>TWO</b> job iterations would be required; one to update transActioned product elements relating to the host's <b>first</b> partner,
    /// another to update <b>second</b> partner product elements.
    /// </para> 
    /// <para>
    /// Returned values are stored into the columns of the transaction table which replicated the XSD used on the <c>Response</c> XSD.
    /// </para>
    /// </summary>
    public class XmlWriterSequentialReplay : IWriterWriteback<string>
    {
        /// <inheritdoc />
        public void RewriteValues(TransformDefinition tfmDef, string data, Transaction transaction, ConfigurationServices configurationServices)
        {
            var fmTransactionIterator = new TransactionIterator(transaction.Data, tfmDef, configurationServices);
            RewriteValues(tfmDef, data, fmTransactionIterator);
        }

        /// <inheritdoc />
        public void RewriteValues(TransformDefinition tfmDef, string data, TransactionIterator iterator)
        {
            var reader = LoadData(tfmDef, data);
            IterateHeirarchicalData(reader, iterator);
        }

        /// <summary>
        /// Walks the reply and the transactions in step: each reader row is paired with the next
        /// transaction at the same level. The loop stops as soon as either runs out, so extra reply
        /// rows or extra transactions are left untouched.
        /// </summary>
        private void IterateHeirarchicalData(IBaseReader reader, TransactionIterator iterator)
        {
            while (reader.Read() && iterator.Read())       // Iterate the source and the transform transActioned collection
            {
                Transaction transaction = iterator.Item();                  // One transaction represents a "row" of return data
                TransformRecordDefinition recDef = transaction.Definition;
                
                UpdateToTransaction(reader, recDef, transaction);         // Update the returned "Row" to the Transaction object ...

                foreach (var childRec in recDef.ChildrenRecords)
                {
                    // All three must succeed before descending. Because of short-circuit
                    // evaluation the reader moves only when the iterator has that child, and the
                    // iterator moves only after the reader has moved.
                    if (iterator.HasChild(childRec.RecordId) && reader.MoveChild(childRec.RecordId) && iterator.MoveChild(childRec.RecordId))
                    {
                        IterateHeirarchicalData(reader, iterator);              // Descend into the collection of child transactions in the input and output
                        // Both cursors are moved back up after the child level is done, so the
                        // next sibling child record starts from the parent row again.
                        reader.MoveParent();
                        iterator.MoveParent();
                    }
                }
            }
        }

        /// <summary>
        /// Copies every field that has a non-empty "returnpath" attribute from the current reply
        /// row into the transaction. Fields without one are never written back.
        /// </summary>
        private void UpdateToTransaction(IBaseReader reader, TransformRecordDefinition recDef, Transaction updateTransaction)
        {
            var recordId = recDef.RecordId;

            // Use Linq to select only fields with a returnpath property
            if (!_fieldIdCache.TryGetValue(recordId, out string[] fieldIds))
            {
                _fieldIdCache.Add(recordId, recDef.Where(fldDef => fldDef.HasAttribute("returnpath") && !string.IsNullOrEmpty(fldDef.AttributeByName("returnpath")))
                                                         .Select(fldDef => fldDef.Name).ToArray());
                fieldIds = _fieldIdCache[recordId];
            }

            object[] fieldVals = GetValuesFromReader(reader, recDef, fieldIds);

            for (int i = 0; i < fieldIds.Length; i++)
            {
                // fieldVals lines up with fieldIds by index, because GetValuesFromReader fills one
                // slot per requested field in the same order.
                updateTransaction.SetFieldValue(fieldIds[i], fieldVals[i], overWrite: true); // Join the returned data into the transaction object
            }
        }

        /// <summary>
        /// Positions the reader on the first source before handing it back. Any failure while
        /// loading is wrapped in XmlWriterReplayException, with the original as the inner
        /// exception.
        /// </summary>
        private static ReplayReader LoadData(TransformDefinition tfmDef, string data)
        {
            try
            {
                var reader = new ReplayReader(tfmDef, new ResponeReplayIOController(tfmDef, data));
                reader.MoveNextSource();
                return reader;
            }
            catch (Exception ex)
            {
                throw new XmlWriterReplayException(string.Format(TransformRsrc.WRITER_WRITEBACK_LOAD_ERROR, ex.Message), ex);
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
                throw new XmlWriterReplayException(string.Format(TransformRsrc.WRITER_WRITEBACK_ERROR, ex.Message), ex);
            }
        }

        private Dictionary<string, string[]> _fieldIdCache = new Dictionary<string, string[]>();

        /// <summary>
        /// An XmlReader that resolves records and fields through their "returnpath" attributes
        /// instead of the normal read paths.
        /// </summary>
        private class ReplayReader : XmlReader
        {
            public ReplayReader(TransformDefinition tfmDef, IOControllerAdapter controllerAdapter) : base(tfmDef, controllerAdapter, false, "returnpath") { }

            protected override FieldCache CreateFieldCache(TransformRecordField fldDef)
            {
                return new FieldCache()
                {
                    IsRelative = fldDef.HasAttribute("returnisrel") ? fldDef.AttributeByName("returnisrel").ConvertTo<bool>() : true,
                    Name = fldDef.Name,
                    XPath = fldDef.AttributeByName("returnpath")
                };
            }

            protected override RecordCache CreateRecordCache(TransformRecordDefinition recDef)
            {
                return new RecordCache()
                {
                    XPath = recDef.Attributes.AttributeByName("returnpath"),
                    RecordId = recDef.RecordId
                };
            }
        }
    }
}
