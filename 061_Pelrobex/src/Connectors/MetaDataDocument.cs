using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;

using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Core class that contains the meta data instructions for a single system
    /// </summary>
    public class MetaDataDocument : IEnumerable<SystemImport>
    {
        /// <summary>
        /// Imports are kept in the order they were added. AddImport keeps ids ascending, but
        /// parsing and the indexer setter append, so the list is only sorted when every import came
        /// through AddImport.
        /// </summary>
        private readonly List<SystemImport> _imports = new List<SystemImport>();

        /// <summary>
        /// Custom attribute marking that a record is mandatory when importing data
        /// </summary>
        public const string META_DATA_MANDATORY_ATTR = "mandatory";
        private const string META_DATA_OUTER_NODE = "IMPORTS";
        private const string META_DATA_IMPORT_NODE = "IMPORT";
        private const string META_DATA_VIEWS_NODE = "VIEWS";
        private const string META_DATA_VIEW_NODE = "VIEW";
        private const string META_DATA_WRITE_BACK_FLD_ATTR = "writeback";

        /// <summary>
        /// Constructs an empty document
        /// </summary>
        public MetaDataDocument()
        {
        }

        /// <summary>
        /// Allows a document to be parsed upon construction
        /// </summary>
        /// <param name="document">The document to parse</param>
        public MetaDataDocument(XmlDocument document)
        {
            ParseDocument(document);
        }

        /// <summary>
        /// Allows a document to be parsed directly from a stream
        /// </summary>
        /// <param name="stream">The stream to read the document from</param>
        public MetaDataDocument(System.IO.Stream stream)
        {
            // The document takes ownership of the stream and disposes it after loading, so the
            // caller must not use it afterwards. A malformed document throws from Load before
            // anything is parsed.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(stream);
            stream.Dispose();
            stream = null;
            ParseDocument(xmlDoc);
        }

        /// <summary>
        /// Retrieves an import via its import id. If there is no import with the given id then null is retuned.
        /// </summary>
        /// <param name="id">The id of the import to retrieve</param>
        /// <returns>The matching import or null if no such import exists</returns>
        public SystemImport this[string id]
        {
            get
            {
                // Linear search. The first import with a matching id wins, and a missing id yields
                // null rather than an exception.
                foreach (SystemImport import in _imports)
                    if (import.Id == id)
                        return import;
                return null;
            }

            set
            {
                // Replaces the first import with this id, or adds one if none exists. The new
                // value is appended at the end rather than put in the old position, and its own Id
                // is not compared with the key.
                SystemImport existingImport = null;
                foreach (SystemImport imp in _imports)
                {
                    //we have found a match, stop and keep it
                    if (imp.Id == id)
                    {
                        existingImport = imp;
                        break;
                    }
                }
                if (existingImport != null)
                {
                    _imports.Remove(existingImport);
                }
                _imports.Add(value);
            }
        }

        public IEnumerator<SystemImport> GetEnumerator()
        {
            // Count is read once, so imports added while enumerating are not yielded.
            int recordCnt = _imports.Count;
            for (int i = 0; i < recordCnt; i++)
                yield return _imports[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Reads the count once, the same way as the generic enumerator.
            int recordCnt = _imports.Count;
            for (int i = 0; i < recordCnt; i++)
                yield return _imports[i];
        }
        /// <summary>
        /// Checks if this document contains the given importId for its defined importType
        /// </summary>
        /// <param name="importId">The import id to check for</param>
        /// <returns>true if the import id is contained, false otherwise</returns>
        public bool Contains(string importId)
        {
            foreach (SystemImport import in _imports)
                if (importId == import.Id)
                    return true;
            return false;
        }

        /// <summary>
        /// Adds a system import instance to the meta data document
        /// </summary>
        /// <param name="import">The system import to add</param>
        public void AddImport(SystemImport import)
        {
            // Inserts before the first import whose id compares greater or equal, which keeps ids
            // ascending. With "B" and "D" present, adding "C" gives B, C, D. Duplicate ids are not
            // rejected: the new one goes before the existing one, so the indexer getter returns it
            // first. string.Compare is culture-sensitive.
            string importId = import.Id;

            int index = 0;
            for (int i = 0; i < _imports.Count; i++)
            {
                //we have found the insertion point, insert before it
                if (string.Compare(_imports[i].Id, importId) >= 0)
                {
                    // index always equals i here, so this inserts at position i.
                    _imports.Insert(index, import);
                    return;
                }

                index++;
            }
            // Reached when the list is empty or every existing id sorts lower.
            _imports.Add(import);
        }

        /// <summary>
        /// Removes an import form the document
        /// </summary>
        /// <param name="id">The import ID to remove</param>
        /// <returns>True if the import was removed, false if it was not found</returns>
        public bool Remove(string id)
        {
            // Only the first match is removed; a later import with the same id stays.
            for (int i = 0; i < _imports.Count; i++)
            {
                if (_imports[i].Id == id)
                {
                    _imports.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Generates the meta data document as an XML document by serializing its components
        /// </summary>
        /// <returns>The XML document representation of the meta data document</returns>
        public XmlDocument GenerateXmlDocument()
        {
            // Produces IMPORTS/IMPORT, each with a property node and then VIEWS/VIEW/field nodes.
            // This is the layout ParseDocument reads back.
            XmlDocument outerLevelDoc = new XmlDocument();

            // One attribute helper is re-pointed with SetNode for each element, so every
            // SetAttribute must follow the SetNode of the node it belongs to.
            AttributeHelper attribHelper = new AttributeHelper();
            XmlHelper xmlHelper = new XmlHelper(outerLevelDoc);

            XmlNode outerNode = xmlHelper.GenerateNode(META_DATA_OUTER_NODE);
            XmlHelper.InsertNode(outerNode, outerLevelDoc);

            foreach (SystemImport import in _imports)
            {

                XmlNode importNode = xmlHelper.GenerateNode(META_DATA_IMPORT_NODE);
                attribHelper.SetNode(importNode);
                attribHelper.SetAttribute("id", import.Id);
                attribHelper.SetAttribute(GlobalResources.XML_OPTION_NAME_ATTR, import.Name);
                // The update operation is written as its integer value; ParseDocument converts it
                // back with Convert.ToInt32.
                attribHelper.SetAttribute(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, (int)import.UpdateOperations);
                XmlHelper.InsertNode(importNode, outerNode);

                PropertyHelper importPropertyHelper = new PropertyHelper(xmlHelper);
                // The property node goes in before VIEWS, and options are added to it after it is
                // attached.
                XmlHelper.InsertNode(importPropertyHelper.GetXmlNode(), importNode);

                foreach (string key in import.Options.Keys)
                    importPropertyHelper.SetProperty(key, import.Options[key], valueRequired: false);

                XmlNode viewsNode = xmlHelper.GenerateNode(META_DATA_VIEWS_NODE);
                XmlHelper.InsertNode(viewsNode, importNode);

                foreach (RecordAttributes record in import.Records)
                {
                    XmlNode recordNode = xmlHelper.GenerateNode(META_DATA_VIEW_NODE);
                    attribHelper.SetNode(recordNode);
                    attribHelper.SetAttribute("id", record.Id);
                    attribHelper.SetAttribute("parentid", record.ParentId);
                    attribHelper.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, record.Description);
                    // Mandatory is written as a boolean attribute and read back with
                    // bool.TryParse.
                    attribHelper.SetAttribute(META_DATA_MANDATORY_ATTR, record.Mandatory);
                    // Extra record attributes are written as plain XML attributes next to the
                    // fixed ones.
                    foreach (string key in record.Attributes.Keys)
                        attribHelper.SetAttribute(key, record.Attributes[key]);

                    XmlHelper.InsertNode(recordNode, viewsNode);

                    foreach (FieldAttributes field in record.Fields)
                    {
                        XmlNode fieldNode = xmlHelper.GenerateNode(GlobalResources.XML_ATTR_FLD_NODE_NAME);
                        attribHelper.SetNode(fieldNode);
                        attribHelper.SetAttribute("id", field.Id);
                        attribHelper.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, field.Description);
                        attribHelper.SetAttribute(GlobalResources.XML_ATTR_FLD_TYPE, (int)field.FieldType);
                        // Write-back is only written when true. On read a missing attribute leaves
                        // it false, so the round trip keeps the value.
                        if (field.IsWriteBack)
                            attribHelper.SetAttribute(META_DATA_WRITE_BACK_FLD_ATTR, field.IsWriteBack);
                        foreach (string key in field.Attributes.Keys)
                            attribHelper.SetAttribute(key, field.Attributes[key]);
                        XmlHelper.InsertNode(fieldNode, recordNode);
                    }
                }
            }
            return outerLevelDoc;
        }

        //parses an xml document into the component parts
        private void ParseDocument(XmlDocument document)
        {
            // Only IMPORT elements directly under the IMPORTS root are read. Imports keep document
            // order, not the sorted order of AddImport.
            foreach (XmlNode importNode in document.SelectNodes("/" + META_DATA_OUTER_NODE + "/" + META_DATA_IMPORT_NODE))
            {
                // id and the update operation are required and throw MetaDataArgumentException
                // when missing. The name is optional and becomes an empty string.
                string importId = GetAttributeValue(importNode, "id");
                string importName = GetAttributeValue(importNode, GlobalResources.XML_OPTION_NAME_ATTR, false);
                // A non-numeric update operation makes Convert.ToInt32 throw FormatException.
                eERPUpdateOperation updateOperation =
                    (eERPUpdateOperation)
                        Convert.ToInt32(GetAttributeValue(importNode, GlobalResources.SYS_CONNECT_UPDATE_OP_OPT));
                SystemImport import = new SystemImport(importId, importName, updateOperation);

                SetProperties(importNode, import);

                import.Records = RetrieveRecords(importNode);
                _imports.Add(import);
            }
        }

        private void SetProperties(XmlNode importNode, SystemImport import)
        {
            // Options are only read when a property node exists; otherwise the import keeps its
            // empty option set.
            if (PropertyHelper.HasPropertyNode(importNode))
            {
                PropertyHelper importProperties = new PropertyHelper(importNode);
                foreach (string key in importProperties.PropertyNames)
                    import.Options.Add(key, importProperties.GetProperty(key));
            }
        }

        private List<RecordAttributes> RetrieveRecords(XmlNode importNode)
        {
            List<RecordAttributes> records = new List<RecordAttributes>();
            // Every child element of VIEWS counts as a view, whatever its element name.
            foreach (XmlNode viewNode in importNode.SelectNodes(META_DATA_VIEWS_NODE + "/*"))
            {

                RecordAttributes recordAttrib = new RecordAttributes();
                // Both id and parentid are required on read and throw when missing.
                recordAttrib.Id = GetAttributeValue(viewNode, "id");
                recordAttrib.ParentId = GetAttributeValue(viewNode, "parentid");

                foreach (XmlAttribute attrib in viewNode.Attributes)
                {
                    string attribName = attrib.Name;
                    if (attribName == "id" || attribName == "parentid")
                        continue;

                    // An unparsable mandatory value is ignored and leaves Mandatory false. The
                    // attribute is never copied into Attributes.
                    if (attribName == META_DATA_MANDATORY_ATTR)
                    {
                        bool mandatory;
                        if (bool.TryParse(attrib.Value, out mandatory))
                            recordAttrib.Mandatory = mandatory;
                        continue;
                    }

                    //stops added of a blank description to the attributes - its in the proper element
                    if (attribName == GlobalResources.XML_ATTR_FLD_NAME)
                        recordAttrib.Description = attrib.Value;
                    else
                    {
                        if (recordAttrib.Attributes == null)
                            recordAttrib.Attributes = new Dictionary<string, string>();
                        // XML forbids duplicate attribute names on one element, so this Add cannot
                        // meet a duplicate key.
                        recordAttrib.Attributes.Add(attribName, attrib.Value);
                    }
                }

                recordAttrib.Fields = RetrieveFields(viewNode);
                records.Add(recordAttrib);
            }
            return records;
        }

        private List<FieldAttributes> RetrieveFields(XmlNode recordNode)
        {
            List<FieldAttributes> fields = new List<FieldAttributes>();
            bool noErrorFld = true;
            bool noWarningFld = true;
            // Every child element of the view is a field, whatever its element name.
            foreach (XmlNode fieldNode in recordNode.SelectNodes("*"))
            {

                // Attributes missing from the element keep the constructor defaults: string type,
                // no write-back and a null id.
                FieldAttributes field = new FieldAttributes();
                foreach (XmlAttribute attrib in fieldNode.Attributes)
                {
                    string attribName = attrib.Name;
                    if (attribName == "id")
                    {
                        string id = attrib.Value;
                        field.Id = id;
                        if (id == GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG)
                            noErrorFld = false;
                        if (id == GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG)
                            noWarningFld = false;
                    }
                    else if (attribName == META_DATA_WRITE_BACK_FLD_ATTR)
                    {
                        bool isWriteBack;
                        if(bool.TryParse(attrib.Value, out isWriteBack))
                            field.IsWriteBack = isWriteBack;
                    }
                    else if (attribName == GlobalResources.XML_GENERIC_TYPE_ATTR)
                        field.FieldType = attrib.Value.ConvertTo<IntManFieldTypeEnum>();
                    //stops added of a blank description to the attributes - its in the proper element
                    else if (attribName == GlobalResources.XML_ATTR_FLD_NAME)
                        field.Description = attrib.Value;
                    else
                    {
                        if (field.Attributes == null)
                            field.Attributes = new Dictionary<string, string>();
                        field.Attributes.Add(attribName, attrib.Value);
                    }
                }

                fields.Add(field);
            }

            // Every parsed view ends up with the error and warning message fields. When missing,
            // they are appended after the fields read, as write-back string fields: a view with
            // fields A and B becomes A, B, error, warning. GenerateXmlDocument writes them out, so
            // reparsing finds them and does not add them twice.
            if (noErrorFld)
            {
                FieldAttributes errorFld = new FieldAttributes()
                {
                    Id = GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG, 
                    FieldType = IntManFieldTypeEnum.@string, 
                    Description = GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG_DESCRIPTION,
                    IsWriteBack = true 
                };
                fields.Add(errorFld);
            }

            if (noWarningFld)
            {
                FieldAttributes warningFld = new FieldAttributes()
                {
                    Id = GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG,
                    FieldType = IntManFieldTypeEnum.@string,
                    Description = GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG_DESCRIPTION,
                    IsWriteBack = true
                };
                fields.Add(warningFld);
            }

            return fields;
        }

        //gets an attribute value from a node; a missing attribute raises an exception when required, otherwise an empty string is returned
        private string GetAttributeValue(XmlNode node, string attributeName, bool throwNoMatch = true)
        {
            // Returns the attribute text. A missing attribute throws when throwNoMatch is true,
            // which is the default, and otherwise returns an empty string.
            var curNode = node.Attributes.GetNamedItem(attributeName);
            if (curNode != null)
                return curNode.InnerText;

            if (throwNoMatch)
                throw new MetaDataArgumentException(string.Format(ConnectorsRsrc.CONNECTOR_FILE_ATTRIB_NOT_FOUND_EXCEPTION, attributeName));

            return string.Empty;
        }
    }
}
