/*
 * Wraps one XML record node together with its TransformRecordDefinition and reads and writes field
 * values by field name, where each field is a child element named by the field's hash code. Reads
 * find the element through GetFieldNode and pass it to GetValuePrivate, which gives a typed
 * default when the element is absent or carries a "null" attribute. Writes go through
 * SetFieldValuePrivate, which applies the overwrite, overwriteable and multiple-value rules and
 * creates missing elements. Bulk methods use an access map, given only by the internal
 * constructor, that ties element names to array positions. Binary fields keep a temp file path in
 * the XML and the bytes on the file system, and the navigation properties wrap sibling or
 * grandparent nodes in new Transaction objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;
using BDate = System.DateTime;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Overwritable is not allowed for fields which allow multiple items. Pointless really
    /// </summary>
    [Serializable]
    public class Transaction : ISerializable
    {
        /// <summary>
        /// Returned by GetValuePrivate as the value of an unset date field.
        /// </summary>
        private static BDate _baseDate = new BDate(1899, 12, 30);
        /// <summary>
        /// Supplies field types, hashes and attributes and the record id; it is fixed for the
        /// object's lifetime, while the data node can be replaced through Data.
        /// </summary>
        private readonly TransformRecordDefinition _recDef;
        /// <summary>
        /// Record element whose child elements are the field values, named by field hash, plus any
        /// child record elements that carry a "record" attribute.
        /// </summary>
        private XmlNode _data;
        /// <summary>
        /// These services are not serialized, and the serialization constructor does not set them
        /// again.
        /// </summary>
        [NonSerialized]
        private ConfigurationServices _configurationServices;
        [NonSerialized]
        private readonly IFileSystem _fileSystem;
        [NonSerialized]
        private Pelrobex.Utils.Model.IConfigurationProvider _configurationProvider;

        /// <summary>
        /// Set only by the internal constructor; the bulk methods reach it through GetAccessMap,
        /// which turns a missing map or an unknown id into FieldMapAccessException.
        /// </summary>
        [NonSerialized]
        private Dictionary<int, TransactionFactory.AccessMapStrategy> _accessMap;

        // for serialization
        private const string SERIALIZATION_TFM_DEF = "serializationTfmDef";
        private const string SERIALIZATION_REC_ID = "serializationRecordId";
        private const string SERIALIZATION_DATA = "serializationData";

        #region Constructors
        /// <summary>
        /// Reads FileSystem and ConfigurationProvider from configurationServices straight away, so
        /// the argument must not be null here, unlike in the internal constructor.
        /// </summary>
        public Transaction(TransformRecordDefinition recDef, XmlNode data, ConfigurationServices configurationServices)
        {
            _recDef = recDef;
            _data = data;
            _configurationServices = configurationServices;
            _fileSystem = configurationServices.FileSystem;
            _configurationProvider = configurationServices.ConfigurationProvider;
        }

        /// <summary>
        /// The only way to supply an access map, so bulk reads and writes work only on transactions
        /// built here; a null configurationServices leaves the services unset.
        /// </summary>
        internal Transaction(TransformRecordDefinition recDef, XmlNode data, Dictionary<int, TransactionFactory.AccessMapStrategy> accessMap,
            ConfigurationServices configurationServices)
        {
            _recDef = recDef;
            _data = data;
            _accessMap = accessMap;
            if (configurationServices != null)
            {
                _configurationServices = configurationServices;
                _fileSystem = configurationServices.FileSystem;
                _configurationProvider = configurationServices.ConfigurationProvider;
            }
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Rebuilds the definition from its stored XML and picks the record by id, then reloads the
        /// record XML; the stored data must have RECORD as its root element, or _data is left null.
        /// </summary>
        public Transaction(SerializationInfo info, StreamingContext context)
        {
            string tfmDef = (string)info.GetValue(SERIALIZATION_TFM_DEF, typeof(string));
            string recId = (string)info.GetValue(SERIALIZATION_REC_ID, typeof(string));
            string data = (string)info.GetValue(SERIALIZATION_DATA, typeof(string));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(data);
            _recDef = new TransformDefinition(tfmDef)[recId];
            _data = doc.SelectSingleNode("/RECORD");
        }

        /// <summary>
        /// Stores the whole transform definition XML, not just this record's part, so the reader
        /// can rebuild it with the TransformDefinition constructor; the data string includes any
        /// nested child records.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SERIALIZATION_TFM_DEF, _recDef.TransformDefinition.GetXml(), typeof(string));
            info.AddValue(SERIALIZATION_REC_ID, TransactionId, typeof(string));
            info.AddValue(SERIALIZATION_DATA, _data.OuterXml, typeof(string));
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Swapping the node makes every later read and write work on the new element;
        /// CopyTransaction uses this setter to hand over its clone.
        /// </summary>
        public XmlNode Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public int FieldCount
        {
            get { return _recDef.FieldCount(); }
        }

        /// <summary>
        /// Reads and writes an attribute on the record element itself; a missing attribute reads
        /// back as an empty string.
        /// </summary>
        [Obsolete]
        public string OrigTranLocation
        {
            get { return (string)GetTransactionAttribute(GlobalResources.XML_ATTR_TRAN_ORIG_LOC); }
            set { SetTranAttribute(GlobalResources.XML_ATTR_TRAN_ORIG_LOC, value); }
        }

        [Obsolete]
        public string OrigTranCoordinate
        {
            get { return (string)GetTransactionAttribute(GlobalResources.XML_ATTR_TRAN_ORIG_COOR); }
            set { SetTranAttribute(GlobalResources.XML_ATTR_TRAN_ORIG_COOR, value); }
        }

        public string TransactionId
        {
            get { return _recDef.RecordId; }
        }

        public TransformRecordDefinition Definition
        {
            get { return _recDef; }
        }

        /// <summary>
        /// Builds a new context around the current node on each call, so a context taken earlier
        /// does not follow a later Data change.
        /// </summary>
        public TransactionContext Context
        {
            get { return new TransactionContext(Data); }
        }

        /// <summary>
        /// returns true if the transaction has no parent.
        /// </summary>
        internal bool IsOrphan
        {
            // True for a detached node, such as the clone that CopyTransaction assigns before
            // anyone inserts it into a tree.
            get { return Data.ParentNode == null; }
        }
        #endregion

        /// <summary>
        /// returns true is the recordid.fieldname exists when checked against the tree
        /// XPath = "/TFMDEF/" + recordid + "/" + fieldname;
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool HasField(string fieldName)
        {
            return _recDef.HasField(fieldName);
        }

        public int ChildCount()
        {
            // Counts only direct child elements that carry a "record" attribute, so field elements
            // are not counted.
            return _data.SelectNodes("*[@record]").Count;
        }

        public Transaction NextTransaction
        {
            get
            {
                XmlNode nextTran = _data.NextSibling;
                // The sibling is wrapped with this record's definition, and the property returns
                // null at the last sibling.
                return (nextTran != null) ? new Transaction(Definition, nextTran, _configurationServices) : null;
            }
        }

        public Transaction PreviousTransaction
        {
            get
            {
                XmlNode prevTran = _data.PreviousSibling;
                // Same as NextTransaction but in the other direction, giving null at the first
                // sibling.
                return (prevTran != null) ? new Transaction(Definition, prevTran, _configurationServices) : null;
            }
        }

        /// <summary>
        /// Check to see if there is a parent transaction, then get the data node above the transaction,
        /// then go up another level to get at the actual parent data.
        /// </summary>
        public Transaction ParentTransaction
        {
            get
            {
                string parentRecordId = Definition.ParentRecordId;
                if (!string.IsNullOrEmpty(parentRecordId))
                {
                    // 1st level up gets us the transactions data node, second level of parent up gets us to the parent record
                    XmlNode parenNode = XmlHelper.GetNode("../..", _data);
                    ExceptionExtensions.Check<TransactionMoveException>(parenNode != null,
                                            String.Format(TransformDataRsrc.TRANSACTION_CANNOT_MOVE_PARENT, parentRecordId));
                    // create a new transformation
                    return new Transaction(Definition.ParentRecord, parenNode, _configurationServices);
                }
                // A definition without a parent record id gives null instead of an exception.
                return null;
            }
        }

        /// <summary>
        /// Clears a field's contents and marks it unset; a field whose element does not exist is
        /// left alone and no element is created.
        /// </summary>
        public void SetFieldNull(string fieldName)
        {
            XmlNode fldNode = GetFieldNode(fieldName, false);
            if (fldNode != null)
            {
                // Deletes index 0 count times because the child list shrinks after each delete;
                // for example, three VALUE children take three passes.
                for (int count = fldNode.ChildNodes.Count, i = 0; i < count; i++)
                    fldNode.ChildNodes[0].DeleteNode();

                AttributeHelper helper = new AttributeHelper(fldNode);
                // Dropping the multiple-value marker and adding "null" makes FieldSet false, so
                // GetValue then returns the type default.
                helper.RemoveItem("allowmultiplevals");
                helper.SetAttribute("null", String.Empty);
            }
        }

        /// <summary>
        /// Gives an empty string when the field element or the attribute is missing, never null.
        /// </summary>
        public string GetFieldAttribute(string fieldName, string attribute)
        {
            string attrib = string.Empty;
            XmlNode node = GetFieldNode(fieldName, false);

            if (node != null)
            {
                AttributeHelper helper = new AttributeHelper(node);
                if (helper.HasAttribute(attribute))
                    attrib = helper.AttributeByName(attribute);
            }
            return attrib;
        }

        /// <summary>
        /// Looks at the record element, not at a field; a missing attribute gives string.Empty.
        /// </summary>
        public object GetTransactionAttribute(string attribute)
        {
            AttributeHelper helper = new AttributeHelper(_data);
            if (helper.HasAttribute(attribute))
                return helper.AttributeByName(attribute);
            return string.Empty;
        }

        /// <summary>
        /// True only when the element exists and has no "null" attribute; an element created by
        /// CreateEmptyFieldNode counts as unset until a value is written.
        /// </summary>
        public bool IsFieldSet(string fieldName)
        {
            return FieldSet(GetFieldNode(fieldName, false));
        }

        /// <summary>
        /// Returns null only when the definition lacks the field; a defined but unset field still
        /// gives its type default through GetValue.
        /// </summary>
        public object GetValueNullReturn(string fieldName)
        {
            if (HasField(fieldName))
                return GetValue(fieldName);
            return null;
        }

        /// <summary>
        /// The element may be null here; GetValuePrivate then falls back to the default for the
        /// field's type.
        /// </summary>
        public object GetValue(string fieldName)
        {
            XmlNode fldNode = GetFieldNode(fieldName, false);
            return GetValuePrivate(_recDef.FieldByName(fieldName).HashCode, fldNode);
        }

        /// <summary>
        /// Missing elements leave their positions null, because the reader delegate runs only for
        /// elements that exist; unset elements that exist give type defaults.
        /// </summary>
        public object[] BulkGetValue(int accessMapId)
        {
            return BulkGetValuePrivate(accessMapId, GetValuePrivate);

        }

        // returns null if the value is not present in the data
        public object[] BulkGetValueNullReturn(int accessMapId)
        {
            return BulkGetValuePrivate(accessMapId, GetValuePrivateReturnNull);
        }

        /// <summary>
        /// Scans the record's children once and places each matching value at its map index. For
        /// example, with map {h1:0, h2:1} and children h2, x, h1, it fills slot 1 and then slot 0,
        /// and returns after h1 because fillCount reaches ValueCount.
        /// </summary>
        private object[] BulkGetValuePrivate(int accessMapId, GetFieldValue getFldDelegate)
        {
            TransactionFactory.AccessMapStrategy accessMapStrat = GetAccessMap(accessMapId);

            Dictionary<string, int> accessMap = accessMapStrat.FieldHashAccessMap;
            int retValueCount = accessMapStrat.ValueCount;

            int fillCount = 0;
            object[] retVal = new object[retValueCount];

            IEnumerator enumerator = _data.ChildNodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlNode node = (XmlNode)enumerator.Current;
                // Field elements are named by the field hash, so the element name is the lookup
                // key into the map.
                string nodeHash = node.Name;
                int returnIdx = 0;

                if (accessMap.TryGetValue(nodeHash, out returnIdx))
                {
                    retVal[returnIdx] = getFldDelegate(nodeHash, node);
                    if (++fillCount == retValueCount)
                        return retVal;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Converts through the value's string form, so an unset field converts from the type
        /// default's text.
        /// </summary>
        public T GetValue<T>(string fieldName)
        {
            return Converter.ConvertTo<T>(GetValue(fieldName).ToString());
        }

        /// <summary>
        /// Rejects non-binary fields with ArgumentException. It returns null when no path is
        /// stored, and throws TransformDataException when the stored path no longer names an
        /// existing file.
        /// </summary>
        public byte[] GetBinaryValue(string fieldName)
        {
            ExceptionExtensions.Check<ArgumentException>(GetType(fieldName) == IntManFieldTypeEnum.eBinary,
                TransformDataRsrc.TRANSACTION_FIELD_TYPE_NOT_CORRECT, fieldName,
                ResourceEnumConverter.ConvertToString(IntManFieldTypeEnum.eBinary));
            string tempfilename = GetValue(fieldName) as string;
            if (string.IsNullOrEmpty(tempfilename))
            {
                return null;
            }
            ExceptionExtensions.Check<TransformDataException>(_fileSystem .File .Exists(tempfilename), TransformDataRsrc.TRANSACTION_BINARY_FIELD_DATA_NOT_EXIST, fieldName);
            return  _fileSystem.File.ReadAllBytes(tempfilename);
        }

        public void SetTranAttribute(string attribName, object value)
        {
            SetAttributeOnNode(_data, attribName, value);
        }

        public void SetFieldAttribute(string fieldName, string attribName, object value)
        {
            // Passes true to GetFieldNode, so setting an attribute on a field that has no element
            // yet throws JobDefinitionException instead of creating it.
            SetAttributeOnNode(GetFieldNode(fieldName, true), attribName, value);
        }

        public string FieldName(int id)
        {
            // Ids outside the checked range throw JobDefinitionException naming the id and the
            // record id.
            if (id >= 0 && id <= FieldCount)
                return _recDef.FieldById(id).Name;
            else
                throw new JobDefinitionException(string.Format(TransformDataRsrc.TRANSACTION_FIELD_OUT_OF_BOUNDS, id.ToString(), TransactionId));
        }

        /// <summary>
        /// Without overWrite a field that already holds a value keeps it (unless it is overwritable), and a
        /// multiple-value field gets the value appended.
        /// </summary>
        public void SetFieldValue(string fieldName, object value, bool overWrite = false)
        {
            // Hands over the existing element or null; SetFieldValuePrivate creates the element
            // when a value is actually written.
            SetFieldValuePrivate(GetFieldNode(fieldName, false), _recDef.FieldByName(fieldName).HashCode, value, overWrite);
        }


        /// <summary>
        /// Writes a value array laid out by the access map; a length that differs from ValueCount
        /// throws FieldMapAccessException before anything is written.
        /// </summary>
        public void BulkSetFieldValue(int accessMapId, object[] values, bool overWrite)
        {
            TransactionFactory.AccessMapStrategy accessMapStrat = GetAccessMap(accessMapId);

            int valueLen = values.Length;
            Dictionary<string, int> accessMap = accessMapStrat.FieldHashAccessMap;
            if (valueLen != accessMapStrat.ValueCount)
                throw new FieldMapAccessException(string.Format(TransformDataRsrc.TRANSACTION_FLD_MAP_FLD_MISMATCH,
                    valueLen, accessMapStrat.ValueCount ));

            // Marks which positions the scan has already written, so the fallback loop below sets
            // only the others.
            bool[] setFieldValues = new bool[valueLen];
            int fillCount = 0;

            IEnumerator enumerator = _data.ChildNodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlNode node = (XmlNode)enumerator.Current;

                string nodeHash = node.Name;

                int returnIdx;
                if (accessMap.TryGetValue(nodeHash, out returnIdx))
                {
                    SetFieldValuePrivate(node, nodeHash, values[returnIdx], overWrite);
                    // Returns as soon as every position has matched an element, which skips the
                    // fallback loop.
                    if (++fillCount == valueLen)
                        return;
                    setFieldValues[returnIdx] = true;
                }
            }

            // now have to just force in values where there wasn't 
            for (int i = 0; i < valueLen; i++)
            {
                if (!setFieldValues[i])
                    SetFieldValuePrivate(null, accessMapStrat.FieldHashes[i], values[i], overWrite);
            }
        }


        /// <summary>
        /// Reads the definition's "overwriteable" attribute, not anything in the data.
        /// </summary>
        public bool FieldOverwritable(string fieldName)
        {
            return FieldOverwritablePrivate(_recDef.FieldByName(fieldName));
        }

        public bool AllowMultipleFieldVals(string fieldName)
        {
            return AllowMultipleFieldValsPrivate(_recDef.FieldByName(fieldName));
        }

        /// <summary>
        /// True only when no field is set and there are no child records; the loop stops at the
        /// first set field.
        /// </summary>
        public bool IsEmpty()
        {
            bool same = true;
            for (int i = 0; i < FieldCount; i++)
            {
                same = same && !FieldSet(GetFieldNode(FieldName(i), false));
                if (!same)
                    break;
            }
            return (ChildCount() == 0 && same);
        }

        public IntManFieldTypeEnum GetType(string fieldName)
        {
            return _recDef.FieldByName(fieldName).Type;
        }

        /// <summary>
        /// Deep-clones this record into the other transaction; with copyChildren false, child
        /// record elements are removed from the clone only, so this record keeps its children.
        /// </summary>
        public void CopyTransaction(Transaction newTransaction, bool copyChildren)
        {
            XmlNode node = _data.CloneNode(true);
            if (!copyChildren)
            {
                foreach (XmlNode child in node.SelectNodes("*[@record]"))
                    child.DeleteNode();
            }
            // The clone has no parent, so newTransaction.IsOrphan is true until the caller inserts
            // the node somewhere; newTransaction keeps its own definition.
            newTransaction.Data = node;
        }

        public override string ToString()
        {
            return this.Data.OuterXml;
        }

        #region Private methods

        /// <summary>
        /// Shared signature for GetValuePrivate and GetValuePrivateReturnNull, so
        /// BulkGetValuePrivate can switch between default and null results.
        /// </summary>
        private delegate object GetFieldValue(string nodeHash, XmlNode fldNode);

        /// <summary>
        /// A set element yields its stored text (or ArrayList); otherwise the field type chooses
        /// the default, e.g. eLongInt gives a boxed int 0, eDecimal gives 0m, and eBinary gives an
        /// empty path string.
        /// </summary>
        private object GetValuePrivate(string fieldHash, XmlNode fldNode)
        {
            TransformRecordField fld = _recDef.FieldByHash(fieldHash);
            if (FieldSet(fldNode))
            {
                return GetValueFromNode(fldNode);
            }
            switch (fld.Type)
            {
                case IntManFieldTypeEnum.eDate:
                    return _baseDate;
                case IntManFieldTypeEnum.eDecimal:
                    return 0m;
                case IntManFieldTypeEnum.eString:
                    return string.Empty;
                case IntManFieldTypeEnum.eBoolean:
                    return false;
                case IntManFieldTypeEnum.eLongInt:
                    return 0;
                case IntManFieldTypeEnum.eBinary:
                    return string.Empty;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same as GetValuePrivate, except that an unset field gives null instead of a type
        /// default.
        /// </summary>
        private object GetValuePrivateReturnNull(string fieldHash, XmlNode fldNode)
        {
            _recDef.FieldByHash(fieldHash);
            return FieldSet(fldNode) ? GetValueFromNode(fldNode) : null;
        }

        /// <summary>
        /// Multiple-value elements go through MultiValueFieldToValueOrArray. A single-value element
        /// gives its first child's text, or its own text when it has no children.
        /// </summary>
        private object GetValueFromNode(XmlNode fldNode)
        {
            if (fldNode.Attributes.GetNamedItem("allowmultiplevals") != null)
            {
                object value = MultiValueFieldToValueOrArray(fldNode.ChildNodes);
                if (value is ArrayList)
                    return value;
                else
                {
                    // A lone value drops the multiple-value marker, so this read changes the
                    // document and later reads take the single-value path.
                    fldNode.Attributes.RemoveNamedItem("allowmultiplevals");
                    return value;
                }
            }
            return (fldNode.FirstChild == null ? fldNode.InnerText : fldNode.FirstChild.InnerText);
        }

        /// <summary>
        /// Returns a plain string for exactly one child and an ArrayList otherwise. For example,
        /// three VALUE children give count 2 and an ArrayList of three strings; no children give
        /// count -1 and an empty ArrayList.
        /// </summary>
        private object MultiValueFieldToValueOrArray(XmlNodeList vals)
        {
            object retval;
            int count = vals.Count - 1;
            if (count == 0)
            {
                retval = vals[0].InnerText;
            }
            else
            {
                ArrayList arrayList = new ArrayList();
                for (int i = 0; i <= count; i++)
                    arrayList.Add(vals[i].InnerText);
                retval = arrayList;
            }
            return retval;
        }

        private void SetAttributeOnNode(XmlNode node,  string attributeName, object value)
        {
            AttributeHelper helper = new AttributeHelper(node);
            helper.SetAttribute(attributeName, value);
        }

        /// <summary>
        /// A field counts as set only when its element exists and has no "null" attribute; both
        /// writers remove that attribute after writing.
        /// </summary>
        private bool FieldSet(XmlNode fldNode)
        {
            return fldNode != null && fldNode.Attributes.GetNamedItem("null") == null;
        }
             

        /// <summary>
        /// Keeps the field's bytes in a file and returns the path to store as the field's text;
        /// anything but a byte array throws ArgumentException.
        /// </summary>
        private string SetBinaryField(string fieldName, object value)
        {
            ExceptionExtensions.Check<ArgumentException>(value is Byte[], TransformDataRsrc.TRANSACTION_FIELD_TYPE_NOT_CORRECT,
                fieldName, ResourceEnumConverter.ConvertToString(IntManFieldTypeEnum.eBinary));
            byte[] blobData = value as byte[];
            // Reuses the existing path when the field is already set, so a rewrite goes to the
            // same file.
            string existingTempFileName = IsFieldSet(fieldName) ? GetValue(fieldName) as string : string.Empty;
            // An empty array deletes the existing file and stores an empty path; if there is no
            // existing file, the code falls through and writes the empty array to a new temp file.
            if (blobData == null || blobData.Length == 0)
            {
                if (!string.IsNullOrEmpty(existingTempFileName))
                {
                    _fileSystem.File.Delete(existingTempFileName);
                    return string.Empty;
                }
            }
            // New files are named from the configured DebugPath and the field name.
            string tempFileName = string.IsNullOrEmpty(existingTempFileName) ? FileUtil .GetTempFileName(_configurationProvider .DebugPath, fieldName) : 
                    existingTempFileName;
            // save the blob
            _fileSystem.File.WriteAllBytes(tempFileName, blobData);
            return tempFileName;
        }


        /// <summary>
        /// Null values, and non-binary values whose text is empty, return without touching the
        /// document, so they never create or clear an element.
        /// </summary>
        private void SetFieldValuePrivate(XmlNode fldNode, string fldHash, object value, bool overWrite)
        {
            if (value != null)
            {
                TransformRecordField fld = _recDef.FieldByHash(fldHash);
                IntManFieldTypeEnum type = fld.Type;
                string strVal = string.Empty;
                if (type == IntManFieldTypeEnum.eBinary) // binary
                {
                    // A set field that may not be overwritten keeps its file as it is.
                    if (!AllowMultipleFieldValsPrivate(fld) && !overWrite && FieldSet(fldNode) && !FieldOverwritablePrivate(fld))
                        return;
                    strVal = SetBinaryField(fld.Name, value);
                }
                else
                {
                    strVal = value.ToString();
                    if (string.IsNullOrEmpty(strVal))
                        return;	// dont create an empty element
                }

                #region NON-PARSE INPUT CHARACTERS MUST HAVE QUOTES AROUND THEM IN EXCEL OR MESSAGE

                // Non-string fields lose one pair of surrounding double quotes, so the text "12"
                // written with quotes is stored as 12; string fields keep the quotes.
                if (type != IntManFieldTypeEnum.eString && strVal.StartsWith("\"") && strVal.Substring(strVal.Length - 1) == "\"")
                    strVal = strVal.Substring(1, strVal.Length - 2);

                #endregion

                // Multiple-value fields never reach the overwrite and overwriteable checks below:
                // without overWrite each call appends another VALUE child.
                if (AllowMultipleFieldValsPrivate(fld))   // IF SETTING A FIELD WITH MULTIPLE TRUE, then turn field on
                {
                    if (fldNode == null)
                        fldNode = CreateEmptyFieldNode(fldHash, _data);

                    // InnerText replaces all VALUE children with one text node; the next read sees
                    // a single child, returns that text and drops the multiple-value marker.
                    if (overWrite)
                        fldNode.InnerText = strVal;
                    else
                    {
                        XmlHelper helper = new XmlHelper(_data);
                        XmlHelper.InsertNode(helper.GenerateNode("VALUE", strVal), fldNode);
                    }
                    new AttributeHelper(fldNode).SetAttribute("allowmultiplevals", string.Empty);
                    // we are turning it on.. so we have to get rid of null
                    fldNode.Attributes.RemoveNamedItem("null");
                }
                else if (overWrite ||        // ------------- OTHERWISE SET IT AS A STRING
                        !FieldSet(fldNode) ||      // doesnt actually exist, allow us to write it
                        FieldOverwritablePrivate(fld))
                {
                    if (fldNode == null)
                        fldNode = CreateEmptyFieldNode(fldHash, _data);
                    fldNode.InnerText = strVal;
                    fldNode.Attributes.RemoveNamedItem("null"); // make sure we zero out the field locked default value if it exists
                }
            }
        }

        /// <summary>
        /// Creates the element named by the field hash and appends it to the record, marked "null"
        /// so it counts as unset until a write removes that attribute.
        /// </summary>
        private XmlNode CreateEmptyFieldNode(string dataNodeName, XmlNode data)
        {
            XmlHelper helper = new XmlHelper(_data);
            XmlNode retVal = helper.GenerateNode(dataNodeName);
            AttributeHelper attribHelper = new AttributeHelper(retVal);
            attribHelper.SetAttribute("null", string.Empty);
            XmlHelper.InsertNode(retVal, _data);
            return retVal;
        }

        /// <summary>
        /// A missing attribute means false; any present text must parse as a boolean for
        /// Convert.ToBoolean.
        /// </summary>
        private bool AllowMultipleFieldValsPrivate(TransformRecordField fld)
        {
            string attribVal = fld.AttributeByName("allowmultiplevals");
            return (attribVal != null && Convert.ToBoolean(attribVal));
        }

        /// <summary>
        /// Convert.ToBoolean gives false for a null attribute value, so fields without
        /// "overwriteable" cannot be overwritten unless overWrite is passed.
        /// </summary>
        private static bool FieldOverwritablePrivate(TransformRecordField fld)
        {
            return Convert.ToBoolean(fld.AttributeByName("overwriteable"));
        }

        /// <summary>
        /// The XmlNode string indexer returns the first child element with the hash name, or null
        /// when there is none.
        /// </summary>
        private XmlNode GetFieldNode(string fieldName, bool throwOnEmpty)
        {
            XmlNode retValue = _data[_recDef.FieldByName(fieldName).HashCode];
            if (throwOnEmpty && retValue == null)
                throw new JobDefinitionException(string.Format(TransformDataRsrc.TRANSACTION_FIELD_DOES_NOT_EXIST, fieldName, this.TransactionId));

            return retValue;
        }

        /// <summary>
        /// Any failure to look up the map, whether the dictionary is null or the id is unknown, is
        /// reported as FieldMapAccessException.
        /// </summary>
        private TransactionFactory.AccessMapStrategy GetAccessMap(int accessMapId)
        {
            try
            {
                return _accessMap[accessMapId];
            }
            catch (Exception)
            {
                throw new FieldMapAccessException(TransformDataRsrc.TRANSACTION_MAP_INVALID);
            }
        }

        #endregion
    }
}
