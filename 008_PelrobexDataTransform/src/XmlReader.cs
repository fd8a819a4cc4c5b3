/*
 * Reads records from XML text supplied by an IO controller, as an IBaseReader. The constructor
 * checks the transform definition and tells the controller to accept XML, and MoveNextSource
 * fetches the next document, parses it with any configured namespaces and rewinds to the entry
 * path. Iteration uses a stack of levels: MoveChild selects a record's nodes beneath the current
 * node and saves the outer level, Read advances an enumerator over them, and MoveParent restores
 * the outer level. GetValues evaluates per-field XPaths that are cached per record definition on
 * first use.
 */
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Pelrobex.Data.Transform
{
    using JobDefinition;

    public class XmlReader : IBaseReader
    {
        #region protected members

        protected IOControllerAdapter _iocCtrl = null;

        protected bool  _testMode = false;
        protected TransformDefinition _tfmDef;

        private int _recordsRead = 0;
        private bool _limitRead = false;

        protected XmlNamespaceManager _namespaceMgr;
        private XmlNode _topDefParent;
        private String _initPath;

        /// <summary>
        /// Per-record cache keyed by record id and filled lazily by GetRecordCache, so definition
        /// attributes are looked up once per record.
        /// </summary>
        private Dictionary<String, RecordCache> _cacheMap = new Dictionary<String, RecordCache>();
        /// <summary>
        /// Holds a record's XPath plus a field map that is built from the first field list
        /// requested for that record.
        /// </summary>
        protected class RecordCache
        {
            public String RecordId { get; set; }
            public String XPath { get; set; }
            public Dictionary<String, FieldCache> FieldDefinitions { get; set; }
        }

        /// <summary>
        /// IsRelative decides whether XPath is evaluated from the current record node or from the
        /// document.
        /// </summary>
        protected class FieldCache
        {
            public String Name { get; set; }
            public String XPath { get; set; }
            public bool IsRelative { get; set; }
        }

        /// <summary>
        /// _ptr is the current record node; _parentCtx is the node that the current level's nodes
        /// were selected beneath.
        /// </summary>
        protected TransactionContext _ptr;
        private TransactionContext _parentCtx;
        private XmlNodeList _nodes;
        /// <summary>
        /// Enumerator over _nodes that Read advances; _nodePosition counts successful reads at the
        /// current level.
        /// </summary>
        private IEnumerator _nodeEnumerator;
        protected int _nodePosition;

        /// <summary>
        /// Saved level; the enumerator is stored with the list so that, after MoveParent, the
        /// parent's iteration resumes where it stopped.
        /// </summary>
        protected struct StateObject
        {
            public XmlNodeList NodeList { get; set; }
            public IEnumerator Enumerator { get; set; }
            public XmlNode ParentNode { get; set; }
            public int Position { get; set; }
            public String RecordId { get; set; }
        }

        protected Stack<StateObject> _stateStack = new Stack<StateObject>();
        protected StateObject _state = new StateObject();

        protected XmlHelper _xmlHelper;

        #endregion

        /// <summary>
        /// Uses the default entry-path option name.
        /// </summary>
        public XmlReader(TransformDefinition tfmDef,IOControllerAdapter IOController, bool designerMode):this (tfmDef,IOController,designerMode, String.Empty)
        {
        }

        /// <summary>
        /// Requires at least one record definition, else InvalidTransformSetupException, and a
        /// non-empty entry-path option read under initialPathAttribute, or under the default name
        /// when that is empty, else ArgumentNullException. No document is loaded yet, so
        /// MoveNextSource must run before Read.
        /// </summary>
        public XmlReader(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode, String initialPathAttribute =  "")
        {
            _tfmDef = tfmDef;
            _limitRead = designerMode;
            _ptr = new TransactionContext();
            _parentCtx = new TransactionContext();
            ExceptionExtensions.Check<InvalidTransformSetupException>(_tfmDef.TransformRecordCount() > 0, TransformRsrc.READER_NO_TRANSACTIONS_DEFINED);
            _topDefParent = _tfmDef.TopRecordDefinition.GetXmlNode();
            _state.RecordId = _tfmDef.TopRecordDefinition.RecordId;

            initialPathAttribute = (String.IsNullOrEmpty(initialPathAttribute)) ? GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT : initialPathAttribute;
            _initPath = tfmDef.Options.GetProperty(initialPathAttribute);
            ExceptionExtensions.Check<ArgumentNullException>(!String.IsNullOrEmpty(_initPath),
                String.Format(TransformRsrc.XML_ITERATOR_OPTION_MISSING,
                GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT));
            _tfmDef = tfmDef;
            _iocCtrl = IOController;
            _iocCtrl.SetOption("accepttype", ResourceEnumConverter.ConvertToString(HttpContentType.eXml));
        }

        /// <summary>
        /// On success the next node becomes the current record and the position advances; at the
        /// end it returns false and leaves the current node unchanged.
        /// </summary>
        public bool Read()
        {
            bool returnStat = _nodeEnumerator.MoveNext();
            if (returnStat)
            {
                _ptr.Context = (XmlNode)_nodeEnumerator.Current;
                _nodePosition++;
                if (_limitRead && (_stateStack.Count == 1))
                {
                    _recordsRead++;
                }
            }
            return returnStat;
        }

        public bool EOF
        {
            get
            {
                // Compares the number of reads with the full node count, so EOF becomes true right
                // after Read takes the last node.
                return (_nodePosition >= _nodes.Count);
            }

        }

        /// <summary>
        /// Pushes the current list, enumerator, position and node, then selects the record's nodes
        /// beneath that node with a fresh enumerator and restarts the position at 0; always returns
        /// true.
        /// </summary>
        public bool MoveChild(String recordId)
        {
            XmlNode node = _ptr.Context;
            _state.NodeList = _nodes;
            _state.Enumerator = _nodeEnumerator;
            _state.Position = _nodePosition;
            _state.ParentNode = node;
            _stateStack.Push(_state);
            _state = new StateObject();
            _state.RecordId = recordId;
            _parentCtx.Context = node;
            SetChildNodes(_state.RecordId);
            node = null;
            _nodePosition = 0;
            return true;
        }

        /// <summary>
        /// Restores the saved level and makes its last read node current, which requires the parent
        /// level to have read at least one node.
        /// </summary>
        public bool MoveParent()
        {
            _state = _stateStack.Pop();
            _nodes = _state.NodeList;
            _nodeEnumerator = _state.Enumerator;
            _nodePosition = _state.Position;
            _parentCtx.Context = _state.ParentNode;
            _ptr.Context = _nodes[_nodePosition - 1];
            return true;
        }

        public Object FieldByPosition(int position)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Does nothing once the controller reports EOF; otherwise loads the next document and
        /// rewinds to its entry path, discarding the current stack.
        /// </summary>
        public void MoveNextSource()
        {
            if (!_iocCtrl.EOF)
            {
                LoadXml(_iocCtrl.FetchNextTextData());
            }
        }

        /// <summary>
        /// values is filled in fieldIds order; each id must be in the record's field map, which is
        /// built from the first fieldIds passed for that record and reused afterwards.
        /// </summary>
        public virtual void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            Dictionary<String, FieldCache> fldMap = GetFieldMap(recDef, fieldIds);
            for (int i = 0; i < fieldIds.Length; i++)
            {
                values[i] = GetValueFromNode(fldMap[fieldIds[i]]);
            }
        }

        #region private methods
        private void LoadXml(String xml)
        {
            _xmlHelper = LoadXmlHelper(xml);
            Reset();
        }

        /// <summary>
        /// Parses the text through XmlHelper.LoadXml and attaches configured namespaces without
        /// touching iteration state, so subclasses can parse documents of their own.
        /// </summary>
        protected XmlHelper LoadXmlHelper(string xml)
        {
            XmlHelper xmlHelper = XmlHelper.LoadXml(xml, true);
            ReadSelectNameSpaces(xmlHelper);
            return xmlHelper;
        }

        /// <summary>
        /// Makes the entry-path node current, uses the entry-path list as the outer level and
        /// descends into the top record, leaving one entry on the stack; throws
        /// InvalidPathException when the entry path matches nothing.
        /// </summary>
        private void Reset()
        {
            XmlNode entryPt = _xmlHelper.GetNode(_initPath);
            ExceptionExtensions.Check<InvalidPathException>(entryPt != null, TransformRsrc.XML_ITERATOR_INVALID_ENTRY_PATH);
            _ptr.Context = entryPt;
            _stateStack.Clear();
            _nodes = _xmlHelper.GetNodes(_initPath);
            _nodePosition = 0;
            MoveChild(_tfmDef.TopRecordDefinition.RecordId);
        }

        /// <summary>
        /// A record with no XPath keeps the outer list, and the new enumerator walks those same
        /// nodes again from the start.
        /// </summary>
        private void SetChildNodes(String recordId)
        {
            RecordCache recordCache = GetRecordCache(recordId);
            if (!String.IsNullOrEmpty(recordCache.XPath))
            {
                _nodes = _xmlHelper.GetNodes(_parentCtx.Context, recordCache.XPath);
            }
            _nodeEnumerator = _nodes.GetEnumerator();
        }

        /// <summary>
        /// Returns null for a field with no XPath or when the path matches nothing; evaluation
        /// errors become InvalidPathException carrying the field name and the original message.
        /// </summary>
        private object GetValueFromNode(FieldCache fldDef)
        {
            try
            {
                if (string.IsNullOrEmpty(fldDef.XPath))
                {
                    return null;
                }
                XmlNode node = (fldDef.IsRelative) ? _xmlHelper.GetNode(_ptr.Context, fldDef.XPath) : _xmlHelper.GetNode(fldDef.XPath);
                return (node == null) ? null : XmlHelper.GetNodeValue(node);
            }
            catch (Exception e)
            {
                if (string.IsNullOrEmpty(fldDef.XPath))
                {
                    throw new InvalidPathException(
                        String.Format(TransformRsrc.XML_ITERATOR_EMPTY_PATH,
                        fldDef.Name));
                }
                else
                {
                    throw new InvalidPathException(
                        String.Format(TransformRsrc.XML_ITERATOR_GET_NODE_EXCEPTION,
                        fldDef.Name,
                        Environment.NewLine,
                        e.Message));


                }
            }
        }

        /// <summary>
        /// Only when the select-namespace option exists: each listed entry goes to XmlNSManager,
        /// whose manager is attached to the helper so later path lookups can resolve prefixes.
        /// </summary>
        private void ReadSelectNameSpaces(XmlHelper xmlHelper)
        {
            if (_tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT))
            {
                List<String> nsList = _tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT);
                XmlNSManager xmlNSMgr = new XmlNSManager(xmlHelper, false);
                nsList.ForEach(namespc => xmlNSMgr.AddNamespace(namespc));
                xmlHelper.NamespaceManager = xmlNSMgr.XmlNamespaceManager;
            }
        }

        /// <summary>
        /// Creates and stores the cache entry the first time a record id is requested, taking the
        /// definition from _tfmDef[recordId].
        /// </summary>
        private RecordCache GetRecordCache(String recordId)
        {
            RecordCache cache = null;
            if (_cacheMap.TryGetValue(recordId, out cache))
            {
                return cache;
            }
            _cacheMap.Add(recordId, CreateRecordCache(_tfmDef[recordId]));
            return _cacheMap[recordId];
        }

        /// <summary>
        /// A field with a non-empty XPath must also carry the relative-path attribute, else
        /// MissingAttributeException; fields without an XPath are still cached and read as null.
        /// Duplicate field names make Dictionary.Add throw.
        /// </summary>
        private Dictionary<String, FieldCache> GetFieldMap(TransformRecordDefinition recDef, String[] fieldIds)
        {
            RecordCache recordCache = GetRecordCache(recDef.RecordId);

            if (recordCache.FieldDefinitions == null)
            {
                Dictionary<String, FieldCache> fieldDict = new Dictionary<String, FieldCache>();
                foreach (String fldId in fieldIds)
                {
                    TransformRecordField fldDef = recDef.FieldByName(fldId);
                    if ((fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH))
                        && (!String.IsNullOrEmpty(fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH))))
                    {
                        ExceptionExtensions.Check<MissingAttributeException>(fldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH),
                            String.Format(TransformRsrc.XML_ITERATOR_MISSING_FLD_ATTRIBUTE,
                            fldId, GlobalResources.XML_ATTR_XML_READ_REL_PATH));
                    }
                    fieldDict.Add(fldDef.Name, CreateFieldCache(fldDef));
                }
                // Stored on the record cache, so later calls skip this loop whatever fieldIds they
                // pass.
                recordCache.FieldDefinitions = fieldDict;
            }
            return recordCache.FieldDefinitions;
        }

        /// <summary>
        /// Overridable step that builds a record's cache entry; the base version reads only the
        /// record XPath attribute.
        /// </summary>
        protected virtual RecordCache CreateRecordCache(TransformRecordDefinition recDef)
        {
           return new RecordCache()
            {
                RecordId = recDef.RecordId ,
                XPath = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH) 
            };
        }


        /// <summary>
        /// IsRelative defaults to true when the relative-path attribute is absent, so a field
        /// carrying only an XPath is read beneath the current record node.
        /// </summary>
        protected virtual FieldCache CreateFieldCache(TransformRecordField fldDef)
        {
            return new FieldCache()
            {
                Name = fldDef.Name,
                XPath = fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_READ_XPATH),
                IsRelative = (fldDef.HasAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH))?
                            Converter.ConvertTo<Boolean>(fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_READ_REL_PATH))
                            : true
            };
        }

    #endregion

    }
}
