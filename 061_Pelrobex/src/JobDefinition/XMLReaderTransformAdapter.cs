/*
 * Reads an XML document through the configured IO controller and builds the transform's record and
 * field definitions from the document's shape. LoadFile fetches the text, parses it into
 * _loadedFile and registers the namespace prefixes it finds. InitialiseTransformRecords then walks
 * the children of the node named by the init xpath option, and IsTransactionNode decides whether
 * each element becomes a record or is flattened into fields of the enclosing record. Records left
 * with no fields of their own are folded into their children by DetectEmptyRecords. Most of the
 * remaining interface members return fixed answers that describe what this reader allows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{

    internal class XMLReaderTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {
        /// <summary>
        /// Joins a parent name and a child or attribute name into one field name, e.g. Address and
        /// City give Address_City.
        /// </summary>
        private const string INLINE_FIELD_NAME_FORMAT = "{0}_{1}";
        /// <summary>
        /// Brackets mark an indexed step in an xpath, as in b[2]; IsTransactionNode and GetAllNodes
        /// look for them.
        /// </summary>
        const string ARRAY_START_STRING = "[";
        const string ARRAY_END_STRING = "]";

        private readonly TransactionProvider.IInputTransactionProvider _transactionProvider;
        /// <summary>
        /// Holds the parsed document and its namespace manager, and is replaced on each LoadFile
        /// call; InitialiseTransformRecords loads only when this is still null, so it reuses a
        /// document already loaded by FieldNames.
        /// </summary>
        private Utils.XmlHelper _loadedFile;

        public XMLReaderTransformAdapter(TransformDefinition transformDefinition, TransactionProvider.IInputTransactionProvider transactionProvider,
            LoadIOControllerAdapter loadControllerAdapter)
            : base(transformDefinition, loadControllerAdapter)
        {
            _transactionProvider = transactionProvider;
            // The reader accepts file, HTTP, HTTP listener, email and transaction controllers.
            SupportedIOControllers = new[] { IOControllerType.eFileController, IOControllerType.eHttpController, IOControllerType.eHttpListenerController, IOControllerType.eEmailController, IOControllerType.eTransactionController };
        }

        #region ITransformTableAdapter
        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }
        public bool IsValidAttribute(string attribName, object value)
        {
            return true;
        }
        public List<string> GetDefaultAttributes()
        {
            return new List<string>
            {
                "hashcode",
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE,
                GlobalResources.XML_ATTR_XML_READ_REL_PATH,
                GlobalResources.XML_ATTR_XML_READ_XPATH
            };
        }
        public List<string> GetFieldMapFields()
        {
            return GetDefaultAttributes();
        }
        public object CastAttributeToType(string field, object value)
        {
            return null;
        }
        /// <summary>
        /// Only the relative-path attribute is converted. "true"/"false" parse directly, and an
        /// integer maps to false when zero and true otherwise, so "1" gives true and "0" gives
        /// false; null or any other text, such as "yes", gives false. Every other attribute value
        /// is returned unchanged.
        /// </summary>
        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            if (field == GlobalResources.XML_ATTR_XML_READ_REL_PATH)
            {
                if (value != null)
                {
                    string strValue = value.ToString();
                    if (bool.TryParse(strValue, out bool result)) return result;
                    if (int.TryParse(strValue, out int result2)) return Convert.ToBoolean(result2);
                }
                return false;
            }
            return value;
        }
        public object TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }
        public bool RequiresParentRecordFieldList(string recordId)
        {
            return false;
        }
        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotSupportedException();
        }
        public bool SupportsRenamableFields(string recordId)
        {
            return false;
        }
        public bool SupportsSelectableFields(string recordId)
        {
            return false;
        }
        /// <summary>
        /// Unlike the XML writer adapter, records built by this reader may be renamed.
        /// </summary>
        public bool SupportsRenamableRecords()
        {
            return true;
        }
        public List<string> InputFieldKeyAttributes()
        {
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }
        public IOControllerType[] SupportedIOControllers
        {
            get;
        }
        public bool IsSortable
        {
            get;
        }
        public TransformRecordFieldSort FieldSort
        {
            get
            {
                throw new NotImplementedException();
            }
        }
        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles
        {
            get;
        }

        /// <summary>
        /// Loads the document as a side effect when the controller is valid, then takes names from
        /// the keys of GetFieldsFromFile, which returns an empty dictionary, so the list comes back
        /// empty.
        /// </summary>
        public List<string> FieldNames()
        {
            List<string> results = new List<string>();
            if (IsValidReadController())
            {
                LoadFile();
                results.AddRange(GetFieldNamesFromFile());
            }
            return results;
        }
        public bool IsValidReadController()
        {
            return GetIOControllerAdapter().IsValidController();
        }
        public List<string> OnChangeFieldValues()
        {
            throw new NotImplementedException();
        }
        #endregion
        #region IReadInitiator
        /// <summary>
        /// Requires the init xpath option to be set and to name a node with children. Each child of
        /// that node is offered to AddAllRecordDefinitions as a top-level candidate with no parent
        /// record; text children and empty elements produce nothing there, because
        /// IsTransactionNode rejects them.
        /// </summary>
        public void InitialiseTransformRecords()
        {
            if (_loadedFile == null) LoadFile();
            string rootPathXpath = TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            
            // Get start of the File Path.
            Utils.ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(rootPathXpath), "Initial xPath must be set.");

            XmlNode beginPath = _loadedFile.GetNode(rootPathXpath);

            // A missing node, or a node with no children, fails the check before any record is
            // built.
            Utils.ExceptionExtensions.Check<ArgumentException>((beginPath != null && beginPath.HasChildNodes), $"The init xPath [{rootPathXpath}] does not have any children");
            
            // go through init children and create record structure off it.
            foreach (XmlNode childNode in beginPath.ChildNodes)
            {
                AddAllRecordDefinitions(childNode, string.Empty, _loadedFile, false);
            }

            // Folding runs once, after every record has been created, so fields gathered from
            // repeated elements are all counted before a record is judged empty.
            DetectEmptyRecords(TransformDefinition.TopRecordDefinition);
        }

        /// <summary>
        /// Builds one record for a node that IsTransactionNode accepts and fills it from the node's
        /// children; a node it rejects produces nothing here. Elements with the same id share one
        /// record definition, so two Order nodes merge their fields into a single record, and a
        /// field already present is not created again.
        /// </summary>
        private void AddAllRecordDefinitions(XmlNode rootNode, string parent, Utils.XmlHelper helper, bool parentIsTransaction)
        {
            TransformRecordDefinition recDef = null;
            bool isTransaction = IsTransactionNode(helper, rootNode, parentIsTransaction);
            if (isTransaction)
            {
                // A prefixed node keeps its qualified name, so ns:Order becomes record ns:Order,
                // while an unprefixed Order becomes Order.
                var id = string.IsNullOrEmpty(rootNode.Prefix) ? rootNode.LocalName : rootNode.Name;
                if (!TransformDefinition.HasRecord(id))
                {
                    recDef = TransformDefinition.CreateTransformRecord(id, parent);
                    // The record xpath is the node's own name, relative to the parent record;
                    // DetectEmptyRecords may later prefix it with a removed parent's path.
                    recDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
                    recDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, rootNode.Name);
                }
                else
                {
                    recDef = TransformDefinition.RecordDefById(id);
                }
     
                foreach (XmlNode child in rootNode.ChildNodes)
                {
                    // A child that is not a record becomes one or more fields; a child that is
                    // itself a record recurses with this record as its parent.
                    if (!IsTransactionNode(helper, child, parentIsTransaction))
                    {
                        // need to handle node with attributes. therefore the node will need to have an inline node for each attribbute.
                        if (child.ChildNodes.Count > 1)
                        {
                            // A child with several child nodes is flattened one level.
                            // <Address><Street/><City/></Address> gives fields Address_Street and
                            // Address_City with xpaths Address/Street and Address/City; deeper
                            // levels are not expanded.
                            foreach (XmlNode grandChild1 in child.ChildNodes)
                            {
                                string fieldName = string.Format(INLINE_FIELD_NAME_FORMAT, child.LocalName, grandChild1.LocalName);
                                if (!recDef.HasField(fieldName))
                                {
                                    string xpath = child.Name + GlobalResources.XML_XPATH_SEPARATOR + grandChild1.Name;
                                    TransformRecordField fld = recDef.CreateField(fieldName);
                                    fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
                                    fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, xpath);
                                    fld.Type = IntManFieldTypeEnum.eString;
                                    // Attributes of the grandchild become fields under the
                                    // combined name, e.g. Address_City_code with xpath
                                    // Address/City/@code.
                                    AddAttributesAsFields(recDef, grandChild1, fieldName, xpath);
                                }
                            }
                        }
                        else
                        {
                            // A child holding one value, or nothing, becomes a single string field
                            // named by its local name and addressed by its qualified name.
                            if (!recDef.HasField(child.LocalName))
                            {
                                TransformRecordField fld = recDef.CreateField(child.LocalName);
                                fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
                                fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, child.Name);
                                fld.Type = IntManFieldTypeEnum.eString;
                                AddAttributesAsFields(recDef, child, child.LocalName, child.Name);
                            }
                        }
                    }
                    else
                    {
                        // Nested records are keyed under this record's id, so the parent link
                        // follows the XML nesting.
                        AddAllRecordDefinitions(child, id, helper, isTransaction);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the record tree depth first, so descendants are folded before their parent is
        /// tested.
        /// </summary>
        private void DetectEmptyRecords(TransformRecordDefinition record)
        {
            if (record != null && record.ChildrenRecords.Count > 0)
            {
                // ToList takes a copy because folding a child deletes it from this collection
                // while the loop runs.
                foreach (TransformRecordDefinition child in record.ChildrenRecords.ToList())
                {
                    DetectEmptyRecords(child);
                }

                // A record with no fields of its own gets removed and its xpath prefixed onto
                // each child, so "a" over "b" yields a child xpath of "a/b". The children are read
                // again here, as a folded child has handed its own children up to this record.
                if (record.FieldCount() == 0)
                {
                    foreach (TransformRecordDefinition child in record.ChildrenRecords)
                    {
                        string parentPath = record.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
                        string childPath = child.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
                        child.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, parentPath + GlobalResources.XML_XPATH_SEPARATOR + childPath);
                    }
                    TransformDefinition.DeleteRecord(record.RecordId, true);
                }
            }
        }

        private IEnumerable<string> GetFieldNamesFromFile()
        {
            return GetFieldsFromFile().Keys.ToList<string>();
        }

        private Dictionary<string, string> GetFieldsFromFile()
        {
            return new Dictionary<string, string>();
        }
        private void AddAttributesAsFields(TransformRecordDefinition recDef, XmlNode node, string parentName, string parentXpath)
        {
            if (node.Attributes != null && node.Attributes.Count > 0)
            {
                foreach (XmlAttribute att in node.Attributes)
                {
                    var fieldName = string.Format(INLINE_FIELD_NAME_FORMAT, parentName, att.LocalName);
                    TransformRecordField fld = recDef.CreateField(fieldName);
                    fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true);
                    fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, $"{parentXpath}/@{att.Name}");
                    fld.Type = IntManFieldTypeEnum.eString;
                }
            }
        }

        /// <summary>
        /// Decides whether a node becomes a record rather than fields. A node with no children, or
        /// whose first child is text or whitespace, holds a value. An indexed path, repeated child
        /// names across matching nodes, or exactly one non-text child make it a record; anything
        /// else is flattened into fields.
        /// </summary>
        private bool IsTransactionNode(Utils.XmlHelper helper, XmlNode node, bool parentIsCollection)
        {
            if (node.HasChildNodes)
            {
                // for nodes that contain just value and no other inner nodes.
                if (node.FirstChild.NodeType == XmlNodeType.Text 
                    || node.FirstChild.NodeType == XmlNodeType.Whitespace)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            string parentPath = Utils.XmlHelper.XPathFromNode(node.ParentNode, helper.NamespaceManager);
            string nodePath = Utils.XmlHelper.XPathFromNode(node, helper.NamespaceManager);

            // Handle secific case when the collection has an index in it.
            if (nodePath.Contains(ARRAY_START_STRING) 
                && nodePath.EndsWith(ARRAY_END_STRING))
            {
                return true;
            }

            XmlNodeList parentNodes = GetAllNodes(helper, parentPath);
            XmlNodeList nodes = GetAllNodes(helper, nodePath);

            // Repeated child names count only when the node occurs as often as its parent, that
            // is, once per parent element. Children Item, Item, Total give 2 distinct names out of
            // 3, so the node is a record.
            if (nodes.Count == parentNodes.Count)
            {
                foreach(XmlNode node1 in nodes)
                {
                    int firstCount = node1.ChildNodes.Cast<XmlNode>().Select(n => n.Name).Distinct().Count();
                    int otherNode = node1.ChildNodes.Cast<XmlNode>().Select(n => n.Name).Count();

                    if (otherNode > firstCount)
                    {
                        return true;
                    }
                }
            }

            // A single child element also makes the node a record, so wrappers are kept and later
            // folded by DetectEmptyRecords.
            if (node.ChildNodes.Count == 1)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Removes every bracketed step so the query matches all siblings rather than one index:
        /// a/b[2]/c becomes a/b/c. Text is kept while incr is true; a [ token clears it and a ]
        /// token sets it again.
        /// </summary>
        private XmlNodeList GetAllNodes(Utils.XmlHelper helper, string path)
        {
            if (path.Contains(ARRAY_START_STRING))
            {
                // Strip off all numerable values out of path.
                Utils.StringTokeniser searchTokeniser = new Utils.StringTokeniser($"{ARRAY_START_STRING}|{ARRAY_END_STRING}", false); // no multipliers)
                searchTokeniser.ParseString(path);
                path = string.Empty;

                bool incr = true;
                while (searchTokeniser.MoveNext())
                {
                    Utils.StringTokeniserToken token = searchTokeniser.Current;
                    if (token.TokenType == Utils.StringTokeniserTokenType.Statement && incr)
                    {
                        path += token.Value;
                        continue;
                    }

                    incr = token.Value == ARRAY_END_STRING;
                }
            }

            return helper.GetNodes(path);
        }

        #endregion
        #region ITransformParser
        public TransformRecordDefinition GenerateRecordDefinition(bool createDisconnected)
        {
            // Creates a record keyed by a new hash from the job definition, with no parent; the
            // dictionary from GetFieldsFromFile is not used, so no fields are added here.
            TransformRecordDefinition result = TransformDefinition.CreateTransformRecord(base.TransformDefinition.JobDefinition.GenerateHash(), string.Empty);
            GetFieldsFromFile();
            return result;
        }
        public TransformRecordDefinition GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region Revisioning
        public RevisionList GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {
            // Returns an empty list, so a change of hierarchy type yields no revisions.
            return new RevisionList();
        }

        public void RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// True only when the IO controller adapter reports a valid controller.
        /// </summary>
        protected virtual bool CanLoadFile()
        {
            if (!GetIOControllerAdapter().IsValidController())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each call consumes the next text from the controller and replaces _loadedFile.
        /// XmlResolver is cleared before LoadXml so that external DTDs or entities referenced in
        /// the text are not fetched. The namespace manager is built last because it reads the
        /// parsed document.
        /// </summary>
        protected virtual void LoadFile()
        {
            string fileText = GetIOControllerAdapter().FetchNextTextData();
            _loadedFile = new Utils.XmlHelper();
            _loadedFile.XmlDocument.XmlResolver = null;
            _loadedFile.XmlDocument.LoadXml(fileText);
            _loadedFile.NamespaceManager = GetNamespaceManager(_loadedFile.XmlDocument);
        }

        /// <summary>
        /// The XmlNamespaceManager class is added to by going through all the namesapces found in the provded XmlDocument.<br/>
        /// It does this by iterating through all XElements in the XDocument looking for attributes declaring namespaces.
        /// </summary>
        /// <param name="doc"></param>
        private XmlNamespaceManager GetNamespaceManager(XmlDocument doc)
        {
            XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
            var namespaces = GetNameSpaces(doc);

            foreach (var spaces in namespaces)
            {
                manager.AddNamespace(spaces.Key, spaces.Value.NamespaceName);
                // Each prefix is also written to the select-namespace option as a declaration,
                // e.g. prefix inv with urn:x gives xmlns:inv="urn:x".
                TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT, $@"xmlns:{spaces.Key}=""{spaces.Value.NamespaceName}""", true);
            }

            return manager;
        }

        /// <summary>
        /// Iterates through all XElements in the provided doc looking for declarations of namespaces on each element<br/>
        /// (such as: *xmlns:nsp = "label"*).
        /// </summary>
        /// <param name="doc"></param>
        private Dictionary<string, XNamespace> GetNameSpaces(XmlDocument doc)
        {
            Dictionary<string, XNamespace> outputSpaces = new Dictionary<string, XNamespace>();

            // OuterXml is reparsed with LINQ to XML because XAttribute exposes
            // IsNamespaceDeclaration; elements are visited root first, in document order.
            foreach (XElement e in XDocument.Parse(doc.OuterXml).Root.DescendantsAndSelf())
            {
                // A default declaration (xmlns="...") has no namespace on its attribute name and
                // is keyed by an empty string; a prefixed declaration is keyed by its prefix.
                var y = e.Attributes().Where(a => a.IsNamespaceDeclaration)
                    .GroupBy(a => a.Name.Namespace == XNamespace.None ? String.Empty : a.Name.LocalName,
                        a => XNamespace.Get(a.Value))
                    .ToDictionary(g => g.Key, g => g.First());

                // When the same prefix is redeclared on a nested element, the first declaration
                // found in the document is kept.
                foreach (var kv in y)
                {
                    if (!outputSpaces.ContainsKey(kv.Key)) outputSpaces.Add(kv.Key, kv.Value);
                }
            }

            return outputSpaces;
        }
    }
}
