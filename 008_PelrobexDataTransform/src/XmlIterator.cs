/*
 * Walks an XML document record by record, following a transform definition in which each record
 * definition carries an XPath that selects its nodes beneath the node current at the level above.
 * Initialise must run first; it stores the definition and the required entry-path option. LoadXML
 * then parses the document, builds an optional namespace manager and calls Reset, which positions
 * on the entry path and descends into the top record. Callers loop on EOF and MoveNext, read
 * fields with GetValue, and use MoveChild and MoveParent to enter and leave nested records, which
 * save and restore the node list and position on a stack of StateObject values. In limited-read
 * mode the top level stops after 32 records counted across documents.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Pelrobex.Data.Transform
{
    public class XMLIterator
    { 
        private TransformDefinition _tfmDef;
        private bool _hasNameSpaceMgr;
        /// <summary>
        /// Counts top-level records consumed in limited-read mode; Reset never clears it, so the
        /// 32-record cap spans every document loaded.
        /// </summary>
        private int _recordsRead = 0;
        private bool _limitRead = false;

        /// <summary>
        /// Created only when the select-namespace option lists entries; SelectXMLNode passes it
        /// only when _hasNameSpaceMgr is set.
        /// </summary>
        protected XmlNamespaceManager _namespaceMgr;
        private XmlNode _topDefParent;
        private String _initPath;

        /// <summary>
        /// _ptr holds the node most recently moved to, which is the current record; _parentCtx
        /// holds the node that the current level's node list was selected beneath.
        /// </summary>
        private TransactionContext _ptr;
        private TransactionContext _parentCtx;
        /// <summary>
        /// Node list of the current level, and the index of the next node MoveNext will take;
        /// MoveChild saves both and MoveParent restores them.
        /// </summary>
        private XmlNodeList _nodes;
        private long _nodePosition;

        /// <summary>
        /// Snapshot of one level; being a struct, it is copied when pushed, so after each push
        /// _state is replaced with a fresh value.
        /// </summary>
        private struct StateObject
        {
            public XmlNodeList nodeList { get; set; }
            public XmlNode parentNode { get; set; }
            public XmlNode importedNode { get; set; }
            public long listPosition { get; set; }
            public String transactionId { get; set; }
        }

        private Stack<StateObject> _stateStack;
        /// <summary>
        /// Holds the current level's record id and any imported node; MoveChild fills in the list,
        /// position and parent just before pushing it.
        /// </summary>
        private StateObject _state;

        private XmlHelper _XMLDoc;
        private const int HEIR_READER_TESTMODE_MAX_RECORDS = 32;

        /// <summary>
        /// Must run before LoadXML, because namespace reading uses the definition and Reset uses
        /// the entry path; an absent or empty entry-path option throws ArgumentNullException.
        /// </summary>
        public void Initialise(TransformDefinition tfmDef, bool limitRead)
        {
            _stateStack = new Stack<StateObject>();
            _state = new StateObject();
            _tfmDef = tfmDef;
            _limitRead = limitRead;
            _ptr = new TransactionContext();
            _parentCtx = new TransactionContext();
            _topDefParent = _tfmDef.TopRecordDefinition.GetXmlNode();
            _state.transactionId = _tfmDef.TopRecordDefinition.RecordId;

            _initPath = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            ExceptionExtensions.Check<ArgumentNullException>(!String.IsNullOrEmpty(_initPath),
                String.Format(TransformRsrc.XML_ITERATOR_OPTION_MISSING,
                GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT));
        }
        
       

        /// <summary>
        /// Evaluates xpath against the whole document, using the namespace manager when one was
        /// built, so prefixed paths resolve only if their prefix was configured.
        /// </summary>
        public XmlNode SelectXMLNode(String xpath)
        {
            if (_hasNameSpaceMgr)
            {
                return _XMLDoc.XmlDocument.SelectSingleNode(xpath, _namespaceMgr);
            }
            else
            {
                return _XMLDoc.XmlDocument.SelectSingleNode(xpath);
            }
        }

        /// <summary>
        /// Parses the string with whitespace preserved and passes the result to the overload below;
        /// a parse error surfaces from XmlDocument.LoadXml before any iterator state changes.
        /// </summary>
        public void LoadXML(String xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(xml);

            LoadXML(doc);
           
        }

        public void LoadXML(XmlDocument document)
        {
            _XMLDoc = new XmlHelper();
            _XMLDoc.XmlDocument.PreserveWhitespace = true;
            _XMLDoc.XmlDocument = document;
            // Namespaces are read before Reset because Reset's path lookups go through the same
            // helper and may need its namespace manager.
            ReadSelectNameSpaces();
            Reset();
        }


        /// <summary>
        /// Rewinds to the start of the loaded document: the entry-path node becomes current, the
        /// stack is emptied, the entry-path node list becomes the outer level, and MoveChild pushes
        /// that level and selects the top record's nodes beneath the entry node. Afterwards the
        /// stack holds exactly one entry, which the limited-read checks treat as top level. Throws
        /// InvalidPathException when the entry path matches nothing.
        /// </summary>
        public void Reset()
        {
            XmlNode entryPt = _XMLDoc.GetNode(_initPath);
            ExceptionExtensions.Check<InvalidPathException>(entryPt != null, TransformRsrc.XML_ITERATOR_INVALID_ENTRY_PATH);
            _ptr.Context = entryPt;
            _stateStack.Clear();
            _nodes = _XMLDoc.GetNodes(_initPath);
            _nodePosition = 0;
            MoveChild(_tfmDef.TopRecordDefinition.RecordId);
        }


        /// <summary>
        /// Evaluates an absolute XPath against the document, independent of the current record.
        /// </summary>
        public Object GetValue(String xpath)
        {
            XmlNode node = _XMLDoc.GetNode(xpath);
            return XmlHelper.GetNodeValue(node);
        }

        /// <summary>
        /// A missing node yields String.Empty rather than null, so a caller cannot tell an absent
        /// node from an empty one.
        /// </summary>
        public Object GetValue(TransformRecordField fldDef)
        {
            XmlNode node = GetNodeFromMetaData(fldDef);
            if (node == null)
            {
                return String.Empty;
            }
            else
            {
                return XmlHelper.GetNodeValue(node);
            }
        }


        /// <summary>
        /// Descends one level: the current list, position and node are pushed, then the new level's
        /// nodes are selected beneath that node using the XPath of transactionId's record
        /// definition, and the position restarts at 0.
        /// </summary>
        public void MoveChild(string transactionId)
        {
            XmlNode node = _ptr.Context;
            _state.nodeList = _nodes;
            _state.listPosition = _nodePosition;
            _state.parentNode = node;
            _stateStack.Push(_state);
            _state = new StateObject();
            _state.transactionId = transactionId;
            _parentCtx.Context = node;
            SetChildNodes();
            node = null;
            _nodePosition = 0;
        }

        /// <summary>
        /// When the record definition has no XPath value, _nodes is left unchanged, so the child
        /// level iterates the same list as the level above.
        /// </summary>
        private void SetChildNodes()
        {
            TransformRecordDefinition recordDefinition = _tfmDef.RecordDefById(_state.transactionId);
            String xpath = recordDefinition.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
            if (!String.IsNullOrEmpty(xpath))
            {
               _nodes = _XMLDoc.GetNodes(_parentCtx.Context, xpath);
            }
           
        }

        /// <summary>
        /// Parses childXML and imports its root into the loaded document with a deep copy, since a
        /// node owned by another XmlDocument cannot be inserted directly, then passes it with the
        /// current node to XmlHelper.InsertNode. The imported node is kept in _state so MoveParent
        /// removes it, and the current level's node list is reselected so the inserted content can
        /// match.
        /// </summary>
        public void InsertChildren(String childXML)
        {
            XmlDocument newDoc = new XmlDocument();
            newDoc.LoadXml(childXML);
            XmlNode parentDef = newDoc.DocumentElement;
            XmlNode parent = _XMLDoc.XmlDocument.ImportNode(parentDef, true);
            _state.importedNode = parent;
            XmlHelper.InsertNode(parent, _ptr.Context);
            SetChildNodes();
        }

        /// <summary>
        /// At top level in limited-read mode the count is capped so that no more than 32 records
        /// are read in total; otherwise it is the plain node count, or 0 before any list exists.
        /// </summary>
        public Int32 RecordCount
        {
            get
            {
                int recordCount = 0;
                if ((_limitRead) && _stateStack.Count == 1)
                {
                    if (_nodes == null)
                    {
                        return recordCount;
                    }
                    recordCount = _nodes.Count;
                    // Once 32 have been read, this yields the current position, so EOF is true at once.
                    if ((recordCount - _nodePosition + _recordsRead) > HEIR_READER_TESTMODE_MAX_RECORDS)
                    {
                        // Example: 50 nodes, 20 already read from an earlier document, position 0;
                        // 50 - 0 + 20 > 32, so the count becomes 32 - 20 + 0 = 12, allowing 12
                        // more reads.
                        recordCount = HEIR_READER_TESTMODE_MAX_RECORDS - _recordsRead + (int)_nodePosition;
                    }
                    return recordCount;
                }
                else
                {
                    if (_nodes == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return _nodes.Count;
                    }
                }
            }
        }

        public bool EOF
        {
            get
            {
                // The position counts nodes already taken, so EOF is true once MoveNext has
                // consumed the last countable node.
                return (_nodePosition >= RecordCount);
            }
        }

        /// <summary>
        /// Makes the node at the current position the current record and advances; there is no
        /// bounds check, so callers test EOF first. Only reads at the top level count toward the
        /// limited-read cap.
        /// </summary>
        public void MoveNext()
        {
            // Turns the long position into an int index for the XmlNodeList indexer.
            int capturePos = int.Parse(_nodePosition.ToString());
            XmlNode node = _nodes[capturePos];
            _ptr.Context = node;
            _nodePosition++;
            if ((_limitRead) && (_stateStack.Count == 1))
            {
                _recordsRead++;
            }
        }

        /// <summary>
        /// Returns to the enclosing level: removes any node InsertChildren imported at this level,
        /// pops the saved list, position and parent, and makes the last node read there (position -
        /// 1) current again, so the parent level must already have read at least one node.
        /// </summary>
        public void MoveParent()
        {
            if (_state.importedNode != null)
            {
                _parentCtx.Context.RemoveChild(_state.importedNode);
            }
            _state = _stateStack.Pop();
            _nodes = _state.nodeList;
            _nodePosition = _state.listPosition;
            _parentCtx.Context = _state.parentNode;
            _ptr.Context = _nodes[int.Parse(_nodePosition.ToString()) - 1];
        }

        /// <summary>
        /// Id of the record definition whose nodes the current level iterates.
        /// </summary>
        public String CurrentTransactionId
        {
            get { return _state.transactionId; }
        }

        /// <summary>
        /// The field must carry both the XPath and relative-path attributes, otherwise
        /// UtilException is thrown. A relative path is evaluated from the current record node, any
        /// other path from the document, and evaluation errors are rethrown as
        /// InvalidPathException, with a dedicated message when the XPath is empty.
        /// </summary>
        private XmlNode GetNodeFromMetaData(TransformRecordField fldDef)
        {
            XmlNode node;
            String fldName = fldDef.Name;
            ExceptionExtensions.Check<UtilException>(fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH),
                String.Format(TransformRsrc.XML_ITERATOR_MISSING_FLD_ATTRIBUTE,
                fldName, GlobalResources.XML_ATTR_XML_READ_XPATH));
            ExceptionExtensions.Check<UtilException>(fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH),
                String.Format(TransformRsrc.XML_ITERATOR_MISSING_FLD_ATTRIBUTE,
                fldName, GlobalResources.XML_ATTR_XML_READ_REL_PATH));
            String xpath = fldDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH);
            bool relPath = Converter.ConvertTo<Boolean>(fldDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_REL_PATH));
            try
            {
                {
                    node = (relPath) ? _XMLDoc.GetNode(_ptr.Context, xpath) : node = _XMLDoc.GetNode(xpath);
                    return node;
                }
            }
            catch (Exception e)
            {
                if (String.IsNullOrEmpty(xpath))
                {
                    throw new InvalidPathException(String.Format(TransformRsrc.XML_ITERATOR_EMPTY_PATH, fldName));
                }
                else
                {
                    throw new InvalidPathException(String.Format(TransformRsrc.XML_ITERATOR_GET_NODE_EXCEPTION, fldName, Environment.NewLine, e.Message));
                }
            }
        }

        /// <summary>
        /// Builds a namespace manager only when the select-namespace option is present with at
        /// least one entry; empty entries are skipped, each other entry is split by ParseNameSpace
        /// into prefix and URI, and a malformed entry throws ArgumentException.
        /// </summary>
        private void ReadSelectNameSpaces()
        {
            if (_tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT))
            {
                List<String> nsList = _tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT);
                if (nsList.Count > 0)
                {
                    _namespaceMgr = new XmlNamespaceManager(_XMLDoc.XmlDocument.NameTable);
                    _XMLDoc.NamespaceManager = _namespaceMgr;
                    _hasNameSpaceMgr = true;
                    foreach (String ns in nsList)
                    {
                        if (!String.IsNullOrEmpty(ns))
                        {
                            String[] nsParent = ParseNameSpace(ns);
                            _namespaceMgr.AddNamespace(nsParent[0], nsParent[1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts "xmlns:prefix='uri'" or "xmlns='uri'". For xmlns:a="urn:x" the result is {"a",
        /// "urn:x"}; the default form gives an empty prefix. Double and single quotes are stripped, and
        /// only the text up to a second '=' survives the split.
        /// </summary>
        internal String[] ParseNameSpace(String ns)
        {
            // IsMatch only checks that an xmlns declaration with a quoted value appears somewhere
            // in the string, not that the whole string is one.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("((xmlns:.*?=[\",'].*?[\",'])|(xmlns=[\",'].*?[\",']))");
            if (reg.IsMatch(ns))
            {
                String name = String.Empty;
                String uri = String.Empty;
                String[] nsSplt = ns.Split('=');
                String nsKey = nsSplt[0];
                String nsValue = nsSplt[1];
                // The character after "xmlns" picks the form: ':' means the prefix is the key
                // after its first six characters, so "xmlns:a" gives Substring(6, 1) = "a";
                // otherwise the prefix stays empty.
                if (ns.Substring("xmlns".Length, 1) == ":")
                {
                    name = nsKey.Substring(5 + 1, nsKey.Length - (5 + 1));
                }
                uri = nsValue.Replace("\"", String.Empty).Replace("'", String.Empty); ;
                return new String[] { name, uri };
            }
            else
            {
                throw new ArgumentException(String.Format(TransformRsrc.EXCEPTION_NAMESPACE_INVALID, ns));
            }
        }

        /// <summary>
        /// Only drops the definition reference; nothing else is released.
        /// </summary>
        public void Dispose()
        {
            _tfmDef = null;
        }
    }
}
