using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Encapsulates a MetaDataDocument that describes the Import configuration, objectified.
    /// </summary>
    public class MetaDataDocument : IEnumerable<SystemImport>
    {
        /// <summary>
        /// If attribute is set to True then the Field node the Attribute belongs to is Mandatory in the record definition.
        /// </summary>
        public const string META_DATA_MANDATORY_ATTR = "mandatory";

        //Now, set up the XML document describing the Import.  
        private const string META_DATA_OUTER_NODE = "IMPORTS";
        /// <summary>
        /// Each IMPORT sits directly under IMPORTS, and ParseDocument selects on the path
        /// /IMPORTS/IMPORT. Renaming either constant breaks reading files written by
        /// GenerateXmlDocument.
        /// </summary>
        private const string META_DATA_IMPORT_NODE = "IMPORT";
        private const string META_DATA_VIEWS_NODE = "VIEWS";
        private const string META_DATA_VIEW_NODE = "VIEW";
        /// <summary>
        /// Only written when true, so when this attribute is absent the field reads back as not
        /// write back.
        /// </summary>
        private const string META_DATA_WRITE_BACK_FLD_ATTR = "writeback"; //this Field attribute setting = true declares this is a write back field.

        /// <summary>
        /// A list of imports
        /// </summary>
        private readonly List<SystemImport> _imports = new List<SystemImport>();

        /// <summary>
        /// Constructor
        /// </summary>
        public MetaDataDocument()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">a document to construct from</param>
        public MetaDataDocument(XmlDocument document)
        {
            this.ParseDocument(document);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stream">a stream to construct from</param>
        public MetaDataDocument(Stream stream)
        {
            var document = new XmlDocument();
            // With no resolver, external DTDs and entities in the stream are not fetched during
            // Load.
            document.XmlResolver = null;
            document.Load(stream);
            // The constructor takes ownership of the stream and disposes it after loading, so the
            // caller must not reuse it. If Load throws, the stream is not disposed here.
            stream.Dispose();
            stream = null;
            this.ParseDocument(document);
        }

        /// <summary>
        /// Retrieve a 
        /// SystemImport instance by id.
        /// </summary>
        /// <param name="id">the import id</param>
        /// <returns>the import</returns>
        public SystemImport this[string id]
        {
            get
            {
                // Linear scan that returns the first import with a matching id. It returns null
                // when there is none.
                foreach(SystemImport import in this._imports)
                {
                    if(import.Id == id)
                    {
                        return import;
                    }
                }

                return null;
            }
            set
            {
                // Replaces the first import with this id, or adds one if none exists. The new
                // value is appended at the end rather than placed in the sorted position AddImport
                // keeps.
                SystemImport import = null;
                foreach(SystemImport imp in this._imports)
                {
                    if(imp.Id == id)
                    {
                        import = imp;
                        break;
                    }
                }

                if(import != null)
                {
                    this._imports.Remove(import);
                }

                this._imports.Add(value);
            }
        }

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerator<SystemImport> GetEnumerator()
        {
            // The count is captured once. Items added during enumeration are not yielded, and
            // removing items during enumeration can throw an index error.
            int recordCnt = this._imports.Count;
            for (int i = 0; i < recordCnt; i++)
            {
                yield return this._imports[i];
            }
        }

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            int recordCnt = this._imports.Count;
            for (int i = 0; i < recordCnt; i++)
            {
                yield return this._imports[i];
            }
        }

        /// <summary>
        /// Determine this this document refers to the Id.
        /// </summary>
        /// <param name="importId">as system id</param>
        /// <returns>true if the the document contains the system Id</returns>
        public bool Contains(string importId)
        {
            foreach(SystemImport import in this._imports)
            {
                if(importId == import.Id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a system Import.
        /// </summary>
        /// <param name="import">an import to add</param>
        public void AddImport(SystemImport import)
        {
            //need to add alphabetically, by import.
            var id = import.Id;
            // Insertion keeps _imports ordered by Id with a culture-sensitive string.Compare. A
            // new import goes before the first existing one with an equal or greater id, so
            // duplicates are allowed and the newest lands first. For example, adding "B" to [A, C]
            // gives [A, B, C].
            int i = 0;
            for(int j = 0;j < _imports.Count; j++)
            {
                if(string.Compare(this._imports[j].Id, id)>=0)
                {
                    this._imports.Insert(i, import);
                    return;
                }
                i++;
            }

            // Reached when the list is empty or every existing id sorts lower.
            this._imports.Add(import);
        }

        /// <summary>
        /// Remove the Meta Data for the given Import Id.
        /// </summary>
        /// <param name="id">the import id</param>
        /// <returns>true when the record was removed, false otherwise</returns>
        public bool Remove(string id)
        {
            // Removes only the first match. Any later imports sharing the id remain.
            for(int i = 0; i < this._imports.Count; i++)
            {
                if(this._imports[i].Id == id)
                {
                    this._imports.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Create an XmlDocument from this data.
        /// </summary>
        /// <returns>the document</returns>
        public XmlDocument GenerateXmlDocument()
        {
            //Next generate the XmlDocument describing the MetaData
            var doc = new XmlDocument();
            var helper = new AttributeHelper();
            var xmlHelper = new XmlHelper(doc);

            // Produces the IMPORTS > IMPORT > (properties, VIEWS > VIEW > field) shape that
            // ParseDocument and RetrieveRecords read back.
            var rootNode = xmlHelper.GenerateNode(META_DATA_OUTER_NODE);
            XmlHelper.InsertNode(rootNode, doc);

            foreach (var systemImport in _imports)
            {
                var importNode = xmlHelper.GenerateNode(META_DATA_IMPORT_NODE);
                // One AttributeHelper is retargeted for each node with SetNode. Its SetAttribute
                // calls apply to whichever node was set last, so the order of these calls matters.
                helper.SetNode(importNode);
                helper.SetAttribute("id", systemImport.Id);
                helper.SetAttribute(GlobalResources.XML_OPTION_NAME_ATTR, systemImport.Name);
                // The update operations are stored as their integer value, and ParseDocument
                // converts that integer back to eERPUpdateOperation.
                helper.SetAttribute(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, (int)systemImport.UpdateOperations);
                XmlHelper.InsertNode(importNode, rootNode);

                //add the properties (i.e. configured options) for this import           
                var h = new PropHelper(xmlHelper);
                // The property node is inserted before the options are written, and SetProperty
                // then fills it through the helper.
                XmlHelper.InsertNode(h.GetXmlNode(), importNode);
                foreach (var prop in systemImport.Options.Keys)
                {
                    h.SetProperty(prop, systemImport.Options[prop], false);
                }

                //now add the views element
                var viewsNode = xmlHelper.GenerateNode(META_DATA_VIEWS_NODE);
                XmlHelper.InsertNode(viewsNode, importNode);

                foreach (var recordAttribute in systemImport.Records)
                {
                    var viewNode = xmlHelper.GenerateNode(META_DATA_VIEW_NODE);
                    helper.SetNode(viewNode);
                    helper.SetAttribute("id", recordAttribute.Id);
                    helper.SetAttribute("parentid", recordAttribute.ParentId);
                    helper.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, recordAttribute.Description); //human name
                    // Mandatory is always written, even when false, while writeback is written
                    // only when true.
                    helper.SetAttribute(META_DATA_MANDATORY_ATTR, recordAttribute.Mandatory);
                    foreach (var attribName in recordAttribute.Attributes.Keys)
                    {
                        // Custom record attributes share a namespace with id, parentid, the name
                        // attribute and mandatory. On reading, a custom key with one of those
                        // names would be treated as the built-in attribute.
                        helper.SetAttribute(attribName, recordAttribute.Attributes[attribName]);
                    }
                    XmlHelper.InsertNode(viewNode, viewsNode);

                    foreach (var field in recordAttribute.Fields)
                    {
                        var fieldNode = xmlHelper.GenerateNode(GlobalResources.XML_ATTR_FLD_NODE_NAME);
                        helper.SetNode(fieldNode);
                        helper.SetAttribute("id", field.Id);
                        helper.SetAttribute(GlobalResources.XML_ATTR_FLD_NAME, field.Description);
                        // The type is written under XML_ATTR_FLD_TYPE, but RetrieveFields reads
                        // the type from XML_GENERIC_TYPE_ATTR.
                        helper.SetAttribute(GlobalResources.XML_ATTR_FLD_TYPE, (int)field.FieldType);

                        //only set these attributes if it needs to be set - no need to pollute the data file with configurations of no value / do not exist.
                        if (field.IsWriteBack)
                        {
                            helper.SetAttribute(META_DATA_WRITE_BACK_FLD_ATTR, field.IsWriteBack);
                        }

                        foreach (var attribName in field.Attributes.Keys)
                        {
                            helper.SetAttribute(attribName, field.Attributes[attribName]);
                        }

                        XmlHelper.InsertNode(fieldNode, viewNode);
                    }
                }
            }

            return doc;
        }
        
        /// <summary>
        /// Parse the Xml Document given and render an IEnumerable system import collection.
        /// </summary>
        /// <param name="document"></param>
        private void ParseDocument(XmlDocument document)
        {
            // Only IMPORT nodes directly under the IMPORTS root are read. Any other layout yields
            // no imports and no error.
            XmlNodeList importNodes = document.SelectNodes("/IMPORTS/IMPORT");            
            
            foreach(XmlNode n in importNodes)
            {
                // id and the update-operations attribute are required and throw
                // MetaDataArgumentException when absent. The name is optional and reads as empty.
                var systemImportId = GetAttributeValue(n, "id", true);
                var name = GetAttributeValue(n, GlobalResources.XML_OPTION_NAME_ATTR, false);
                // Convert.ToInt32 throws on a non-numeric value. An integer with no matching enum
                // member is accepted unchanged.
                var updateOperations = (eERPUpdateOperation)Convert.ToInt32(GetAttributeValue(n, GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, true));
                var systemImport = new SystemImport(systemImportId, name, updateOperations);
               
                SetProperties(n, systemImport); //properties - optional

                //<VIEWS>    
                systemImport.Records = RetrieveRecords(n);

                // Appended in document order, so unlike AddImport this does not sort by id.
                this._imports.Add(systemImport);
            }
        }

        /// <summary>
        /// Read the properties of the import node, and add them to the options of the given import.
        /// </summary>
        /// <param name="importNode">the import node</param>
        /// <param name="import">the import to set the options on</param>
        private void SetProperties(XmlNode importNode, SystemImport import)
        {
            if (PropHelper.HasPropertyNode(importNode))
            {
                var h = new PropHelper(importNode);
                // Options.Add throws if a property name repeats within an import.
                foreach (var name in h.PropertyNames)
                {
                    import.Options.Add(name, h.GetProperty(name));
                }
            }
        }
                

        /// <summary>
        /// Retrieve a list of the records in this import.
        /// </summary>
        /// <param name="importNode">the import node</param>
        /// <returns>a list of record attributes</returns>
        private List<RecordAttributes> RetrieveRecords(XmlNode importNode)
        {
            // Every child element of VIEWS is treated as a view, whatever its element name.
            var viewsNodes = importNode.SelectNodes("VIEWS/*");
            var views = new List<RecordAttributes>();

            //Record Layout differs from I/O Processor, parent records can be specified.
            foreach (XmlNode r in viewsNodes)
            {
                var viewAttributes = new RecordAttributes();

                // Both id and parentid are required on every view. A root view must still carry
                // parentid, even if empty.
                viewAttributes.Id = this.GetAttributeValue(r, "id", true);

                //parent node for record layout = parentid.
                viewAttributes.ParentId = this.GetAttributeValue(r, "parentid", true);

                foreach (XmlAttribute a in r.Attributes)
                {
                    var name = a.Name;
                    if (name != "id" && name != "parentid")
                    {                        
                        if (name == META_DATA_MANDATORY_ATTR)
                        {
                            bool mandatoryValue = false;
                            // An unparsable mandatory value is ignored, so the RecordAttributes
                            // default applies.
                            if (bool.TryParse(a.Value, out mandatoryValue))
                            {
                                viewAttributes.Mandatory = mandatoryValue;
                            }
                        }
                        else if (name == GlobalResources.XML_ATTR_FLD_NAME)
                        {
                            viewAttributes.Description = a.Value;
                        }
                        else
                        {
                            //ok, other Attributes 
                            if (viewAttributes.Attributes == null)
                            {
                                var attribs = new Dictionary<string, string>();
                                viewAttributes.Attributes = attribs;
                            }
                            // Add throws on a duplicate name, though XML itself forbids repeated
                            // attributes on one element.
                            viewAttributes.Attributes.Add(name, a.Value);
                        }
                    }
                }

                viewAttributes.Fields = this.RetrieveFields(r);
                views.Add(viewAttributes);
            }

            return views;
        }

        /// <summary>
        /// Retrieve a list of the fields of the given record.
        /// </summary>
        /// <param name="recordNode">an XmlNode representing the valid record fields</param>
        /// <returns>a list of field attributes</returns>
        private List<FieldAttributes> RetrieveFields(XmlNode recordNode)
        {
            var fields = new List<FieldAttributes>();
            // The system error and warning fields are appended after the parsed ones unless the
            // record already declares them by id.
            bool addErrorSys = true;
            bool addWarningsSys = true;

            // Any child element of the view counts as a field, whatever its element name.
            var n = recordNode.SelectNodes("*");

            foreach(XmlNode node in n)
            {
                // A field with no id attribute keeps a null Id.
                var fieldAttributes = new FieldAttributes();
                               
                foreach(XmlAttribute attr in node.Attributes)
                {
                    string attrName = attr.Name;                                    
                    if (attrName == "id")
                    {
                        var fldId = attr.Value;
                        fieldAttributes.Id = fldId;
                        if (fldId == GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG)
                        {
                            addErrorSys = false;
                        }
                        if (fldId == GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG)
                        {
                            addWarningsSys = false;
                        }
                    }
                    else if (attrName == META_DATA_WRITE_BACK_FLD_ATTR)
                    {
                        bool valueBool = false;
                        if(bool.TryParse(attr.Value, out valueBool))
                        {
                            fieldAttributes.IsWriteBack = valueBool;
                        }
                    }
                    else if(attrName == GlobalResources.XML_GENERIC_TYPE_ATTR)
                    {
                        // The conversion is left to Converter, so what happens on an unrecognised
                        // type value depends on that helper.
                        fieldAttributes.FieldType = Converter.ConvertTo<IntManFieldTypeEnum>(attr.Value);
                    }
                    else if(attrName == GlobalResources.XML_ATTR_FLD_NAME)
                    {
                        fieldAttributes.Description = attr.Value;
                    }
                    else
                    {
                        //ok, must be another Attribute
                        if (fieldAttributes.Attributes == null)
                        {
                            var a = new Dictionary<string, string>();
                            fieldAttributes.Attributes = a;
                        }
                        fieldAttributes.Attributes.Add(attrName, attr.Value);
                    }
                }  
                               
                fields.Add(fieldAttributes);
            }

            //add the system error and warning message fields if the record does not already define them.
            if(addErrorSys)
            {
                // These system fields are always write back, which lets error and warning text be
                // returned on each record. For a record with fields A and B, the result is [A, B,
                // error, warning].
                var field = new FieldAttributes()
                {
                    Id = GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG,
                    FieldType = IntManFieldTypeEnum.eString,
                    Description = GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG_DESCRIPTION,
                    IsWriteBack = true
                };

                fields.Add(field);
            }

            if (addWarningsSys)
            {
                var field = new FieldAttributes()
                {
                    Id = GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG,
                    FieldType = IntManFieldTypeEnum.eString,
                    Description = GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG_DESCRIPTION,
                    IsWriteBack = true
                };

                fields.Add(field);
            }

            return fields;
        }

        /// <summary>
        /// Return the value of attriubteName from node.
        /// </summary>
        /// <param name="node">the node to query</param>
        /// <param name="attributeName">the name of the attribute</param>
        /// <param name="throwNoMatch">determines that a MetaDataArgumentException will be thrown if the Attribute is not found</param>
        /// <returns>the attribute value</returns>
        private string GetAttributeValue(XmlNode node, string attributeName, bool throwNoMatch)
        {
            // The lookup is by exact, case-sensitive attribute name.
            var matchedAttr = node.Attributes.GetNamedItem(attributeName) as XmlAttribute;
            if (matchedAttr != null)
            {
                return matchedAttr.InnerText;
            }
            else if (throwNoMatch)
            {
                string message = string.Format(ConnectorsRsrc.CONNECTOR_FILE_ATTRIB_NOT_FOUND_EXCEPTION, attributeName);
                throw new MetaDataArgumentException(message);
            }

            // An optional attribute that is absent comes back as an empty string, never null.
            return string.Empty;
        }
    }
}
