/*
 * Builds Intacct request XML on top of the base transform writer and reads values back after
 * posting. WriteNodeValue sends each field down one path: a RECORDKEY lookup, a date, a legacy
 * custom field, or the base writer. For PODOCUMENT and SODOCUMENT imports, CreateTransaction
 * treats the parentless record as the document header. The header's subtotals are rebuilt and held
 * in _subTotalsNode, then inserted when the last transaction of the sequence is written, so the
 * header must be written before the end of its document. After a post,
 * RewriteValuesOntoTransaction looks up writeback fields by RECORDNO and caches the lookup setup
 * per transaction id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Intacct
{
    public class IntacctXmlWriter : Pelrobex.Data.Transform.XmlWriter
    {
        private readonly SystemConnectorDTO _system;
        private readonly HttpConnection _httpConnection;
        /// <summary>
        /// Holds the rebuilt subtotals between the header call and the end-of-document call of
        /// CreateTransaction; null means there is nothing to append.
        /// </summary>
        private XmlNode _subTotalsNode;
        /// <summary>
        /// Keyed by TransactionId, so the scan for writeback fields and the lookup client are built
        /// once per id and reused by later rewrites; entries stay for the writer's lifetime.
        /// </summary>
        private Dictionary<string, WritebackFieldsModel> _writebackLookups = new Dictionary<string, WritebackFieldsModel>();

        public IntacctXmlWriter(Assembly resourceAssembly, SystemConnectorDTO systemConnectorDTO, HttpConnection httpConnection)
            : base(resourceAssembly)
        {
            _system = systemConnectorDTO;
            _httpConnection = httpConnection;
        }

        /// <summary>
        /// The checks run in a fixed order, so a RECORDKEY field with lookup enabled is resolved by
        /// lookup even if it is also marked as a date or custom field. Every failure is rewrapped
        /// with the general error message, including IntacctExceptions already raised by the
        /// handlers.
        /// </summary>
        protected override void WriteNodeValue(Transaction transaction, WriteFieldCache fldCacheItem, XmlNode fieldNode, object value)
        {
            try
            {
                TransformRecordField fldDefinition = transaction.Definition.FieldByName(fldCacheItem.FieldName);
                if (CheckFilterForField(fldCacheItem, fldDefinition))
                {
                    ReplaceWithFilterValue(transaction, fldCacheItem, fieldNode, value, fldDefinition);
                    return;
                }
                if (IsDateField(fldDefinition))
                {
                    HandleDateField(transaction, fldCacheItem, fieldNode, value, fldDefinition);
                    return;
                }
                if(IsCustomField(fldDefinition))
                {
                    HandleCustomField(transaction, fldCacheItem, fieldNode, value, fldDefinition);
                    return;
                }
                base.WriteNodeValue(transaction, fldCacheItem, fieldNode, value);
                }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_GENERAL_ERROR, Environment.NewLine, e.Message));
            }
            
        }

        protected override XmlNode CreateTransaction(Transaction transaction)
        {
            var transactionNode = base.CreateTransaction(transaction);
            var importId = transaction.Definition.TransformDefinition.Options.GetProperty("importid");
            // The importid option names the Intacct object; only purchase and sales documents get
            // the header and subtotal handling below.
            var entity = EntityDescriptor.Parse(importId);
            if (entity.Entity == "PODOCUMENT" || entity.Entity == "SODOCUMENT")
            {
                // A record with no parent is the document header; a transaction with no
                // NextTransaction is the last one written, and lines between the two are returned
                // untouched.
                var isTopLevelDocument = transaction.Definition.ParentRecord == null;
                var isEndOfDocument = transaction.NextTransaction == null;
                var tdOptions = transaction.Definition.TransformDefinition;
                eERPUpdateOperation erpUpdateOperation = tdOptions.Options.GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);

                if (!isTopLevelDocument && !isEndOfDocument)
                {
                    return transactionNode;
                }
                if (isTopLevelDocument)
                {
                    // A transactiontype already mapped from data wins; the transactiontype option
                    // is used only when the node is missing or empty.
                    var transactionType = transactionNode.SelectSingleNode("transactiontype");
                    if (string.IsNullOrEmpty(transactionType?.InnerText))
                    {
                        CreateTransactionTypeNode(transaction, transactionNode);
                    }
                    DeleteAndGenerateSubTotalsNode(transaction, transactionNode);
                    return transactionNode;
                }
                if (isEndOfDocument)
                {
                    if (_subTotalsNode != null)
                    {
                        // The root's last child is taken as the list the records are written into,
                        // and its last child as the most recent record. The held subtotals node is
                        // placed relative to that record, so it lands after the document's lines.
                        var subtotalsList = _xmlHelper.GetNode("/").LastChild;
                        var recordNode = subtotalsList.LastChild;
                        XmlHelper.InsertAfter(_subTotalsNode, subtotalsList, recordNode);
                        return transactionNode;
                    }
                }
            }
            
            return transactionNode;
        }

        /// <summary>
        /// Base rewrite runs first, so the writeback lookups below overwrite any value it set on
        /// the same fields.
        /// </summary>
        protected override void RewriteValuesOntoTransaction(string data, Transaction transaction, Pelrobex.Utils.Services.ConfigurationServices configurationServices)
        {
            base.RewriteValuesOntoTransaction(data, transaction, configurationServices);
            GetWritebackValues(data, transaction);
        }

        /// <summary>
        /// Subtotals are rebuilt only when the mapped output already holds a subtotals element.
        /// Otherwise `_subTotalsNode` is cleared.
        /// </summary>
        private void DeleteAndGenerateSubTotalsNode(Transaction transaction, XmlNode transactionNode)
        {
            // Cleared first so that a header without subtotals does not leave the previous
            // document's node to be appended at the end of this document.
            _subTotalsNode = null;
            var existingSubTotalsNode = XmlHelper.GetNode("subtotals", transactionNode);
            if (existingSubTotalsNode != null)
            {
                // The mapped element is removed and rebuilt from the subtotal fields, but not
                // reinserted here; CreateTransaction adds it after the last record.
                XmlHelper.DeleteNode(existingSubTotalsNode);
                _subTotalsNode = CreateSubtotals(transaction, transactionNode);
            }
        }

        /// <summary>
        /// For each field with a writebackreturnfld attribute, reads that attribute's field from
        /// the importid object for the posted record and stores it on the transaction. Any failure,
        /// including a bad response or a failed lookup, becomes a POST_LOOKUP_ERROR
        /// IntacctException.
        /// </summary>
        private void GetWritebackValues(string data, Transaction transaction)
        {
            try
            {
                if (!_writebackLookups.TryGetValue(transaction.TransactionId, out var writebackLookup))
                {
                    writebackLookup = new WritebackFieldsModel
                    {
                        ImportId = transaction.Definition.TransformDefinition.Options.GetProperty("importid"),
                        FieldsWithLookup = transaction.Definition.Where(fldDef => IsWriteback(fldDef)).ToList()
                    };
                    // A lookup client is built only when writeback fields exist, so IntacctLookup
                    // stays null for models with an empty list, and the early return below
                    // protects it.
                    if (writebackLookup.FieldsWithLookup.Count > 0)
                    {
                        var propXTID = transaction.Definition.TransformDefinition.TransformId;
                        var intacctLookup = new IntacctERPLookup();
                        intacctLookup.Initialise(_system, new BaseUrlProvider(null), _httpConnection, propXTID);
                        writebackLookup.IntacctLookup = intacctLookup;
                    }
                    _writebackLookups.Add(transaction.TransactionId, writebackLookup);
                }
                if (writebackLookup.FieldsWithLookup.Count == 0)
                {
                    return;
                }
                // A RECORDNO field on the transaction is preferred; otherwise the number is read
                // from the post response.
                var recordNo = transaction.HasField("RECORDNO")
                    ? transaction.GetValue<int>("RECORDNO")
                    : GetRecordNoFromResponse(data);
                // Produces a filter such as "RECORDNO = 42" for a record number of 42.
                var filter = $"{"RECORDNO"} = {recordNo}";
                foreach (var fieldForLookup in writebackLookup.FieldsWithLookup)
                {
                    var field = fieldForLookup.AttributeByName("writebackreturnfld");
                    var lookupResult = writebackLookup.IntacctLookup.IntacctLookup(writebackLookup.ImportId, field, filter, true);
                    // The result is stored under the writeback field's own name, not under the
                    // name of the Intacct field it was read from.
                    transaction.SetFieldValue(fieldForLookup.Name, lookupResult, true);
                }
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.POST_LOOKUP_ERROR, Environment.NewLine, e.Message));
            }
        }
        private static bool IsWriteback(TransformRecordField fldDefinition) => !string.IsNullOrEmpty(fldDefinition.AttributeByName("writebackreturnfld"));

        /// <summary>
        /// Expects a response like &lt;result&gt;&lt;key&gt;42&lt;/key&gt;&lt;/result&gt;, which
        /// gives 42. A response that is not XML, has no key node, or has a key that does not
        /// convert to an int raises its own IntacctException.
        /// </summary>
        private static int GetRecordNoFromResponse(string data)
        {
            XmlHelper xmlHelper = LoadResponseData(data);
            var recordNoNode = xmlHelper.GetNode("/result/key");
            (recordNoNode != null).Check<IntacctException>(IntacctRsrc.POST_LOOKUP_COULD_NOT_RECORDNO_NODE_MISSING);
            string recordNoNodeVal = XmlHelper.GetNodeValue(recordNoNode);
            try
            {
                return Converter.ConvertTo<int>(recordNoNodeVal);
            }
            catch (Exception)
            {
                throw new IntacctException(IntacctRsrc.POST_LOOKUP_RECORDNO_NODE_COULD_NOT_BE_PARSED);
            }
        }

        private static XmlHelper LoadResponseData(string data)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(data);
                return new XmlHelper(xmldoc);
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.POST_LOOKUP_COULD_NOT_LOAD_RESPONSE, Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// An unset field has its node removed from the output, and a set but empty value leaves
        /// the node as mapped.
        /// </summary>
        private void HandleDateField(Transaction transaction, WriteFieldCache fldCacheItem, XmlNode fieldNode, object value, TransformRecordField fldDefinition)
        {
            try
            {
                if (!transaction.IsFieldSet(fldCacheItem.FieldName))
                {
                    XmlHelper.DeleteNode(fieldNode);
                    return;
                }
                if (!string.IsNullOrEmpty(value.ToString()))
                {
                    // The string is parsed with the current culture, so how an input date is read
                    // depends on the machine's culture.
                    var result = IntacctTypeConverter.ParseDate(value.ToString());
                    // Without a datatype attribute the field is treated as "date". Any other
                    // datatype is written as year, month and day child nodes with unpadded
                    // numbers, so month 5 is written as "5".
                    var fieldDataType = fldDefinition.HasAttribute("datatype") ? fldDefinition.AttributeByName("datatype") : "date";
                    if (fieldDataType == "date")
                    {
                        // Writes a zero-padded month/day/four-digit-year string in the invariant
                        // culture, so the output does not depend on the machine's culture.
                        base.WriteNodeValue(transaction, fldCacheItem, fieldNode, result.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                        return;
                    }
                    WriteDateNode(fieldNode, "year", result.Year);
                    WriteDateNode(fieldNode, "month", result.Month);
                    WriteDateNode(fieldNode, "day", result.Day);
                }
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.DATE_CONVERSION_EXCEPTION, Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// A field whose islegacycustom attribute reads "false" gets its value written directly.
        /// Any other setting writes the field name into the node and adds a customfieldvalue
        /// element holding the value under the node's parent, so the two become siblings. An empty
        /// value writes nothing.
        /// </summary>
        private void HandleCustomField(Transaction transaction, WriteFieldCache fldCacheItem, XmlNode fieldNode, object value, TransformRecordField fldDefinition)
        {
            string defaultValueNoAttribute = bool.FalseString.ToLower();
            try
            {
                var name = fldCacheItem.FieldName;
                var val = value.ToString();
                if (!string.IsNullOrEmpty(value.ToString()))
                {
                    var isLegacyCustomField = fldDefinition.HasAttribute("islegacycustom") ? fldDefinition.AttributeByName("islegacycustom") : defaultValueNoAttribute;
                    
                    if (isLegacyCustomField == bool.FalseString.ToLower())
                    {
                        base.WriteNodeValue(transaction, fldCacheItem, fieldNode, value.ToString());
                        return;
                    }
                    
                    base.WriteNodeValue(transaction, fldCacheItem, fieldNode, name);
                    WriteDateNode(fieldNode.ParentNode, "customfieldvalue", val);
                }
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.DATE_CONVERSION_EXCEPTION, Environment.NewLine, e.Message));
            }
        }
        /// <summary>
        /// Creates an element holding the value's ToString text and appends it under the given
        /// parent; it is used for date parts and custom field values.
        /// </summary>
        private void WriteDateNode(XmlNode fieldNode, string nodeName, object dateValue)
        {
            var value = dateValue.ToString();
            var node = _xmlHelper.GenerateNode(nodeName, value);
            XmlHelper.InsertNode(node, fieldNode);
        }

        /// <summary>
        /// A missing attribute means not a date; a present one must convert to a bool, or the
        /// conversion error surfaces from WriteNodeValue.
        /// </summary>
        private static bool IsDateField(TransformRecordField fldDefinition) => fldDefinition.HasAttribute("isdate") &&
            Converter.ConvertTo<bool>(fldDefinition.AttributeByName("isdate"));
        /// <summary>
        /// The extra empty check lets an islegacycustom attribute with no text count as not custom
        /// instead of failing conversion.
        /// </summary>
        private static bool IsCustomField(TransformRecordField fldDefinition) => fldDefinition.HasAttribute("islegacycustom") &&
            !string.IsNullOrEmpty(fldDefinition.AttributeByName("islegacycustom")) && Converter.ConvertTo<bool>(fldDefinition.AttributeByName("islegacycustom"));

        /// <summary>
        /// Resolves the RECORDKEY value to a RECORDNO of the lookupEntity object, first by matching
        /// it as a RECORDID. If that finds nothing, the value is matched as a RECORDNO, so a value
        /// that is already a record number still resolves. A new lookup client is created for each
        /// call.
        /// </summary>
        private void ReplaceWithFilterValue(Transaction transaction, WriteFieldCache fldCacheItem, XmlNode fieldNode, object value, TransformRecordField fldDefinition)
        {
            var filter = $"RECORDID = {value}";
            var dependency = "RECORDNO";
            try
            {
                var propXTID = transaction.Definition.TransformDefinition.TransformId;
                var intacctLookup = new IntacctERPLookup();
                intacctLookup.Initialise(_system, new BaseUrlProvider(null), _httpConnection, propXTID);
                var returnValue = intacctLookup.IntacctLookup(fldDefinition.AttributeByName("lookupEntity"), dependency, filter, true);
                if (returnValue == null)
                {
                    filter = $"{"RECORDNO"} = {value}";
                    dependency = "RECORDNO";
                    returnValue = intacctLookup.IntacctLookup(fldDefinition.AttributeByName("lookupEntity"), dependency,
                        filter, true);
                }

                 base.WriteNodeValue(transaction, fldCacheItem, fieldNode, returnValue);
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.FILTER_EXCEPTION_XMLWRITER, Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// Only a field named RECORDKEY whose lookup attribute is non-empty and converts to true is
        /// resolved by lookup.
        /// </summary>
        private static bool CheckFilterForField(WriteFieldCache fldCacheItem, TransformRecordField fldDefinition)
        {
            return fldCacheItem.FieldName == "RECORDKEY" && !string.IsNullOrEmpty(fldDefinition.AttributeByName("lookup")) &&
                   Converter.ConvertTo<bool>(fldDefinition.AttributeByName("lookup"));
        }

        /// <summary>
        /// Does nothing when the transactiontype option is absent and throws when it is present but
        /// empty. It fills only an existing transactiontype node; if the output has none, nothing
        /// is added.
        /// </summary>
        private void CreateTransactionTypeNode(Transaction transaction, XmlNode transactionNode)
        {
            if(transaction.Definition.TransformDefinition.Options.GetProperty("transactiontype") != null)
            {
                var transactionType = transaction.Definition.TransformDefinition.Options.GetProperty("transactiontype");
                if (string.IsNullOrEmpty(transactionType))
                {
                    throw new IntacctException(IntacctRsrc.TRANSACTIONTYPE_NULL_EXCEPTION);
                }
                var transactionTypeNode = transactionNode.SelectSingleNode("transactiontype");
                if(transactionTypeNode != null)
                {
                    transactionTypeNode.InnerText = transactionType;
                }
            }
        }

        private void DeleteExistingSubtotal(XmlNode transactionNode)
        {
            var existingSubTotalsNode = XmlHelper.GetNode("subtotals", transactionNode);
            if (existingSubTotalsNode != null)
            {
                XmlHelper.DeleteNode(existingSubTotalsNode);
            }
        }

        /// <summary>
        /// Collects fields whose xpath starts with subtotals/subtotal and groups them by the name
        /// part before the first underscore. Consecutive fields sharing a prefix go into one
        /// subtotal, with the prefix as its description. For example, 1_ABSVAL and 1_TOTAL followed
        /// by 2_ABSVAL give two subtotal elements, described "1" and "2". Grouping follows field
        /// order, so non-adjacent fields with the same prefix start separate subtotals. Returns
        /// null when no such fields exist.
        /// </summary>
        private XmlNode CreateSubtotals(Transaction transaction, XmlNode transactionNode)
        {
            var subTotalMetaFields = transaction.Definition.Where(a => a.AttributeByName("xpath") != null).Where(a => a.AttributeByName("xpath").StartsWith("subtotals/subtotal"));
            var subTotalsNode = _xmlHelper.GenerateNode("subtotals");
            XmlNode subTotalNode = null;
            var prevNodeMetaNameSortOrderPosition = string.Empty;

            if (subTotalMetaFields.Any())
            {
                foreach (var metaField in subTotalMetaFields)
                {
                    var metaNameSortOrderPosition = metaField.Name.Split('_').FirstOrDefault();
                    if (prevNodeMetaNameSortOrderPosition != metaNameSortOrderPosition)
                    {
                        if (subTotalNode != null)
                        {
                            XmlHelper.InsertNode(subTotalNode, subTotalsNode);
                        }

                        subTotalNode = _xmlHelper.GenerateNode("subtotal");
                        var desciptionNode = _xmlHelper.GenerateNode("description", metaNameSortOrderPosition);
                        XmlHelper.InsertNode(desciptionNode, subTotalNode);
                    }

                    var xpathValue = metaField.AttributeByName("xpath");
                    // The element name is the xpath's last segment, so a field mapped to
                    // subtotals/subtotal/total produces a total element holding the field's value.
                    var name = xpathValue.Split('/').LastOrDefault();
                    var amount = transaction.GetValue(metaField.Name).ToString();
                    var newSubTotalNode = _xmlHelper.GenerateNode(name, amount);
                    XmlHelper.InsertNode(newSubTotalNode, subTotalNode);
                    prevNodeMetaNameSortOrderPosition = metaNameSortOrderPosition;
                }
                // The loop only flushes a subtotal when the prefix changes, so the last group is
                // added here.
                XmlHelper.InsertNode(subTotalNode, subTotalsNode);
                return subTotalsNode;
            }

            return null;
        }

        /// <summary>
        /// Per-transaction-id writeback setup: the object to query, the fields to fill, and a
        /// lookup client that is null when there are no fields.
        /// </summary>
        private class WritebackFieldsModel
        {
            public string ImportId { get; set; }
            public List<TransformRecordField> FieldsWithLookup { get; set; }
            public IntacctERPLookup IntacctLookup { get; set; }
        }

    }
}
