/*
 * Builds an XML document from a stream of transactions according to a transform definition, and
 * hands its serialized text to an IO controller at each commit. InitClass must run first: it reads
 * the options, loads an optional template, creates the top node and caches a node template per
 * record and field. WriteRecord, MoveChild and MoveParent then move through the output with two
 * parallel stacks of parent nodes and record ids, while WriteRecordInternal clones each record's
 * field template and moves it under the current context node. Commit writes the absolute-path
 * fields, sends the document out, optionally replays the result onto transactions, and then resets
 * the document and rebuilds the nesting so writing can continue.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Collections;
namespace Pelrobex.Data.Transform
{
    public class XmlWriter : IOutputWriter, IStateWriter, IHierarchichalDataIterator
    {
        /// <summary>
        /// Option key that selects how a commit result is replayed onto transactions; when absent,
        /// Commit only writes.
        /// </summary>
        public const string REWRITE_TYPE_OPT = "rewrite";

        /// <summary>
        /// Template paths with this prefix name an embedded resource in the assembly given to the
        /// constructor; any other path is loaded as a file.
        /// </summary>
        public const string EMBEDDED_RESOURCE_PFX = "rsrc:";

        /// <summary>
        /// Name of the wrapper element that holds a record's field nodes before they are moved
        /// under the record's context node.
        /// </summary>
        private const string HOLDER_ELEMENT_NAME = "HOLDER";

        private Resources.HttpContentType DEFAULT_CONTENT_TYPE = Resources.HttpContentType.eXml;

        private string _initPath;

        private JobDefinition.IOControllerAdapter _ioController;

        private JobDefinition.TransformDefinition _tfmDef;

        private ITransformAuditController _auditController;

        protected Utils.XmlHelper _xmlHelper;

        /// <summary>
        /// Per-record write data keyed by record id, filled once by GenerateCache; MoveChild,
        /// CreateTransaction and WriteRecordInternal index it directly, so an unknown id throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, WriteCacheItem> _recordCache = new Dictionary<string, WriteCacheItem>();

        /// <summary>
        /// First child of the document, captured on the first commit that keeps the header and
        /// re-appended after each reset in non-template mode.
        /// </summary>
        private System.Xml.XmlNode _processingInstruction;

        private System.Xml.XmlNode _lastChild;

        /// <summary>
        /// Id of the transform's top record, set by CreateTopNode; WriteRecord treats a record with
        /// this id as the start of a new top-level element.
        /// </summary>
        private string _topParent;

        private string _currentTransactionId;

        /// <summary>
        /// Pushed and popped together with _transactionIds, so the two stacks always have the same
        /// depth; MoveParent restores the context from this stack.
        /// </summary>
        private Stack<System.Xml.XmlNode> _parentNodes = new Stack<System.Xml.XmlNode>();

        private Stack<string> _transactionIds = new Stack<string>();

        /// <summary>
        /// Id of the record whose completion triggers a commit, read only when a write cache is
        /// supplied.
        /// </summary>
        private string _commitTransaction;

        private string _templatePath;

        /// <summary>
        /// Serialized template, reloaded into the output document after every commit so each batch
        /// starts from a clean copy.
        /// </summary>
        private string _templateXml;

        private bool _useTemplate;

        private Utils.XmlHelper _templateHelper;

        private Utils.Xml.XmlNSManager _templateNSMgr;

        private System.Reflection.Assembly _resourceAssembly;

        private TransactionContext _context;

        /// <summary>
        /// Set after each commit so that the next write with a write cache first rewrites the
        /// cached ancestor records before continuing.
        /// </summary>
        private bool _needToWriteStructure;

        private bool _headerRemoved;

        private Utils.Xml.XmlNSManager _namespaceManager;

        private WriteRecordCache _writeCache;

        /// <summary>
        /// True only when a write cache exists and the commit record is not the top record, meaning
        /// ancestors must be rewritten after each commit.
        /// </summary>
        private bool _hasWriteCache;

        private Resources.WriterRewriteType _rewriteType;

        private IWriterWriteback<string> _textualRewriter;

        private IWriterWriteback<byte[]> _binaryRewriter;

        public XmlWriter() : base() { }

        /// <summary>
        /// The assembly is only read by LoadTemplate for embedded templates and is cleared after
        /// that load.
        /// </summary>
        public XmlWriter(System.Reflection.Assembly resourceAssembly) : base() => _resourceAssembly = resourceAssembly;

        /// <summary>
        /// _tfmDef must be assigned before SetContentHeaders, which reads the IO controller options
        /// through it. The order of the remaining steps matters too: LoadTemplate can replace
        /// _xmlHelper, so the namespace manager is built only afterwards; CreateTopNode rewrites
        /// _initPath, which GenerateCache then uses to locate template fragments.
        /// </summary>
        public void InitClass(JobDefinition.TransformDefinition tfmDefinition, JobDefinition.IOControllerAdapter ioController, System.Collections.Generic.List<string> transactionExportSequence, WriteRecordCache wrcRecordCache, ITransformAuditController auditController)
        {
            _ioController = ioController; _tfmDef = tfmDefinition;
            _auditController = auditController;
            _writeCache = wrcRecordCache;
            SetContentHeaders(ioController);
            if (_writeCache != null)
            {
                _commitTransaction = _tfmDef.Options.GetProperty<string>(Resources.GlobalResources.XML_ATTR_WRITER_COMMIT_OPT);
                // With no write cache _hasWriteCache stays false, so committed ancestors are never
                // rewritten.
                _hasWriteCache = _tfmDef.TopRecordDefinition.RecordId != _commitTransaction;
            }
            _templatePath = _tfmDef.Options.GetProperty<string>(Resources.GlobalResources.XML_ATTR_XML_WRITER_TEMPLATE_OPT);
            _useTemplate = !string.IsNullOrEmpty(_templatePath);
            // The output document uses the character encoding configured on the IO controller.
            _xmlHelper = new Utils.XmlHelper(System.Text.Encoding.GetEncoding(ioController.CharacterEncoding));
            _xmlHelper.XmlDocument.PreserveWhitespace = true;
            if (_useTemplate)
            {
                LoadTemplate();
                _namespaceManager = new Utils.Xml.XmlNSManager(_xmlHelper, true);
            }
            else
            {
                _namespaceManager = new Utils.Xml.XmlNSManager(_xmlHelper, false);
            }
            _xmlHelper.NamespaceManager = _namespaceManager.XmlNamespaceManager;
            _context = new TransactionContext();
            _initPath = _tfmDef.Options.GetProperty<string>(Resources.GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
            // Each configured namespace is added to both managers so the same prefixes resolve in
            // the template lookups and in the output.
            if (_tfmDef.Options.HasProperty(Resources.GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE))
            {
                foreach (string ns in _tfmDef.Options.GetPropertyList(Resources.GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE))
                {
                    if (!string.IsNullOrEmpty(ns))
                    {
                        _namespaceManager.AddNamespace(ns);
                        if (_useTemplate)
                        {
                            _templateNSMgr.AddNamespace(ns);
                        }
                    }
                }
            }
            _rewriteType = Resources.WriterRewriteType.None;
            if (_tfmDef.Options.HasProperty(REWRITE_TYPE_OPT))
            {
                _rewriteType = _tfmDef.Options.GetProperty<Resources.WriterRewriteType>(REWRITE_TYPE_OPT);
            }
            // CreateTopNode sets the initial context and _topParent before GenerateCache parses
            // the record paths.
            CreateTopNode();
            GenerateCache();
        }

        /// <summary>
        /// Uses the content type configured on the transform's IO controller when it is present and
        /// non-empty, otherwise XML. For a form-URL content type it also sets "accepttype" to XML,
        /// so a form-encoded request still asks for an XML reply.
        /// </summary>
        private void SetContentHeaders(Pelrobex.JobDefinition.IOControllerAdapter ioController)
        {
            var contentType = Resources.HttpContentType.eNone;
            if (_tfmDef.IOController.Options.HasProperty(Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE) &&
                !string.IsNullOrEmpty(_tfmDef.IOController.Options.GetProperty<string>(Pelrobex.Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE)))
            {
                contentType = _tfmDef.IOController.Options.GetProperty<Resources.HttpContentType>(Pelrobex.Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE);
            }
            if (contentType != Resources.HttpContentType.eNone)
            {
                ioController.SetOption(Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, Resources.ResourceEnumConverter.ConvertToString(contentType));
                if (contentType == Resources.HttpContentType.eFormURL)
                {
                    ioController.SetOption("accepttype", Resources.ResourceEnumConverter.ConvertToString(Resources.HttpContentType.eXml));
                }
            }
            else
            {
                ioController.SetOption(Resources.GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, Resources.ResourceEnumConverter.ConvertToString(DEFAULT_CONTENT_TYPE));
            }
        }

        public void BeginTransaction()
        {
        }

        /// <summary>
        /// GetRemoveHeader runs before the try so the header is already removed when the document
        /// is serialized. The finally block resets the document even if the write or the replay
        /// throws, so the writer stays usable for the next batch.
        /// </summary>
        public virtual void Commit(Transaction beingComitted, Utils.Services.ConfigurationServices configurationServices)
        {
            bool omitHeader = this.GetRemoveHeader();
            try
            {
                GenerateAndResetNonRelativeFields();
                switch (_rewriteType)
                {
                    case Resources.WriterRewriteType.None:
                        _ioController.WriteDataSet(_xmlHelper.XmlDocument.OuterXml, beingComitted);
                        break;
                    case Resources.WriterRewriteType.SequentialText:
                        {
                            // The replay object is created on the first commit and reused for
                            // later ones.
                            _textualRewriter = _textualRewriter ?? new XmlWriterSequentialReplay();
                            var result = _ioController.WriteDataSet(_xmlHelper.XmlDocument.OuterXml, beingComitted);
                            RewriteValuesOntoTransaction(result, beingComitted, configurationServices);
                        }
                        break;
                    case Resources.WriterRewriteType.Binary:
                        {
                            var result = _ioController.WriteDataSetReturnByte(_xmlHelper.XmlDocument.OuterXml, beingComitted);
                            RewriteValuesOntoTransaction(result, beingComitted, configurationServices);
                        }
                        break;
                }
            }
            finally
            {
                this.PopAndMoveToTop(omitHeader);
            }
        }

        /// <summary>
        /// Same as the other Commit, except that the sequential text replay walks the transactions
        /// from the supplied iterator state rather than from the committed transaction.
        /// </summary>
        public virtual void Commit(Transaction beingComitted, TransactionIterator.IteratorState state, Utils.Services.ConfigurationServices configurationServices)
        {
            bool omitHeader = this.GetRemoveHeader();
            try
            {
                GenerateAndResetNonRelativeFields();
                switch (_rewriteType)
                {
                    case Resources.WriterRewriteType.None:
                        _ioController.WriteDataSet(_xmlHelper.XmlDocument.OuterXml, beingComitted);
                        break;
                    case Resources.WriterRewriteType.SequentialText:
                        {
                            _textualRewriter = _textualRewriter ?? new XmlWriterSequentialReplay();
                            var result = _ioController.WriteDataSet(_xmlHelper.XmlDocument.OuterXml, beingComitted);
                            RewriteValuesOntoTransaction(result, beingComitted, state, configurationServices);
                        }
                        break;
                    case Resources.WriterRewriteType.Binary:
                        {
                            var result = _ioController.WriteDataSetReturnByte(_xmlHelper.XmlDocument.OuterXml, beingComitted);
                            RewriteValuesOntoTransaction(result, beingComitted, configurationServices);
                        }
                        break;
                }
            }
            finally
            {
                this.PopAndMoveToTop(omitHeader);
            }
        }

        /// <summary>
        /// Removes the document's first child node the first time the omit-header option is true;
        /// _headerRemoved keeps later calls from removing a second node. Returns the option so the
        /// caller can pass it on to PopAndMoveToTop.
        /// </summary>
        private bool GetRemoveHeader()
        {
            bool omitHeader = _tfmDef.Options.GetProperty<bool>(Resources.GlobalResources.XML_ATTR_XML_WRITE_OMIT_HEADER);
            if (omitHeader && !_headerRemoved)
            {
                _xmlHelper.XmlDocument.RemoveChild(_xmlHelper.XmlDocument.ChildNodes[0]);
                _headerRemoved = true;
            }
            return omitHeader;
        }

        /// <summary>
        /// Resets the document after a commit. The record ids are copied before the stacks are
        /// unwound so that the nesting can be replayed under a fresh top node.
        /// </summary>
        private void PopAndMoveToTop(bool omitHeader)
        {
            var transIdClone = _transactionIds.Clone();
            transIdClone.Reverse();
            while (_parentNodes.Count > 0)
            {
                MoveParent();
            }
            // The node is kept on the first commit that keeps the header, before the document's
            // children are removed below.
            if (!omitHeader && _processingInstruction == null && _xmlHelper.XmlDocument.HasChildNodes)
            {
                _processingInstruction = _xmlHelper.XmlDocument.ChildNodes[0];
            }
            if (!_useTemplate)
            {
                var count = _xmlHelper.XmlDocument.ChildNodes.Count;
                // The count is taken first and index 0 is removed each pass, because each removal
                // shifts the remaining children down.
                for (int i = 0; i < count; i++)
                {
                    _xmlHelper.XmlDocument.RemoveChild(_xmlHelper.XmlDocument.ChildNodes[0]);
                }
            }
            else
            {
                // In template mode the whole document is replaced by the stored template text
                // instead.
                _xmlHelper.XmlDocument.LoadXml(_templateXml);
            }
            if (!omitHeader && !_useTemplate)
            {
                _xmlHelper.XmlDocument.AppendChild(_processingInstruction);
            }
            // Rebuilds the init-path nodes and sets the context to the top node; oldContext
            // captures that node before the saved ids are replayed.
            this.CreateTopNode();
            var oldContext = _context.Context;
            for (int i = 0; i < transIdClone.Count; i++)
            {
                var recordId = transIdClone.Pop();
                // Each MoveChild pushes the id and its parent node back onto the stacks.
                this.MoveChild(recordId);
            }
            _needToWriteStructure = true;

            // Children of the top node are removed by index, and the index moves past a processing
            // instruction found at the front so that node is kept. The context is then put back on
            // the top node, and _needToWriteStructure makes the next write rebuild the cached
            // structure.
            var index = 0;
            for (int i = 0; i < oldContext.ChildNodes.Count; i++)
            {
                if (oldContext.ChildNodes[index] is System.Xml.XmlProcessingInstruction)
                {
                    index = 1;
                    continue;
                }
                oldContext.RemoveChild(oldContext.ChildNodes[index]);
            }
            _context.Context = oldContext;
        }

        /// <summary>
        /// A record with the top record's id starts a new top-level element: the writer steps back
        /// one level from the previous one, moves into a new node for this record and clears the
        /// rebuild flag, since a new top record carries no earlier structure. Every record is then
        /// written and reported to the audit controller.
        /// </summary>
        public void WriteRecord(Transaction output)
        {
            var recordId = output.TransactionId;
            if (recordId == _topParent)
            {
                if (_parentNodes.Count != 0)
                {
                    this.MoveParent();
                }
                this.MoveChild(recordId);
                _needToWriteStructure = false;
            }
            this.WriteRecordInternal(output);
            _auditController.OnInsert(_tfmDef.TransformId, output);
        }

        /// <summary>
        /// Unwinds to the top and replays the cached chain from EntryItem, moving one level deeper
        /// for each item, so the chain is written as a path from the top record downward. It then
        /// moves into the current record again, or into the commit record when that record is a
        /// nested sibling of the current one, unless the commit record is the top record.
        /// </summary>
        public void WriteCachedRecords()
        {
            _needToWriteStructure = false;
            while (_parentNodes.Count > 0)
            {
                MoveParent();
            }
            var crntTransaction = _currentTransactionId;
            for (var item = _writeCache.EntryItem; item != null; item = item.NextItem)
            {
                MoveChild(item.TransactionId);
                WriteRecordInternal(item.Data);
            }
            if (_commitTransaction != crntTransaction && _tfmDef[_commitTransaction].IsRecordNestedSibling(crntTransaction))
            {
                crntTransaction = _commitTransaction;
            }
            if (_commitTransaction != _topParent)
            {
                MoveChild(crntTransaction);
            }
        }

        public int RecordCount => 0;


        /// <summary>
        /// Pushes the current context and id, then builds the record's node from a deep copy of its
        /// template node or from a chain generated from its path tokens. When the record has no
        /// path, no node is generated and the context stays on the parent, but the stacks were
        /// still pushed, so a later MoveParent stays balanced.
        /// </summary>
        public void MoveChild(string recordId)
        {
            _lastChild = null;
            var parentNode = _context.Context;
            _parentNodes.Push(parentNode);
            _transactionIds.Push(recordId);
            var recCacheItem = _recordCache[recordId];

            System.Xml.XmlNode recordNode = null;
            if (_useTemplate && recCacheItem.RecordTemplate != null)
            {
                recordNode = recCacheItem.RecordTemplate.CloneNode(true);
            }
            else
            {
                recordNode = GenerateNodeTemplate(recCacheItem.XPathTokens);
            }
            if (recordNode != null)
            {
                recordNode = InsertRecordNode(parentNode, recCacheItem, recordNode);
                var tempNode = recordNode;
                if (_useTemplate)
                {
                    tempNode = GetDeepestToken(tempNode, recCacheItem.XPathTokens);
                }
                else
                {
                    // A generated template is a single chain of elements, so following the first
                    // child reaches the element for the last token; for example tokens Order/Line
                    // give Order containing Line, and the context becomes Line.
                    while (tempNode.HasChildNodes)
                    {
                        tempNode = tempNode.FirstChild;
                    }
                }
                _context.Context = tempNode;
            }
        }

        /// <summary>
        /// A record that is not nested in its parent is simply inserted under the parent node. A
        /// nested record shares its first element with one of the parent's fields, so the code
        /// descends through the tokens except the last, taking the last match at each level, and
        /// merges the new record into the element found, adding only nodes that are not there yet.
        /// </summary>
        private System.Xml.XmlNode InsertRecordNode(System.Xml.XmlNode parentNode, WriteCacheItem recCacheItem, System.Xml.XmlNode newRecord)
        {
            if (!recCacheItem.RecordIsNestedInParent)
            {
                Utils.XmlHelper.InsertNode(newRecord, parentNode);
                return newRecord;
            }
            else
            {
                var insertAtNode = parentNode;
                for (var i = 0; i < recCacheItem.XPathTokens.Count - 1; i++)
                {
                    var nodes = _xmlHelper.GetNodes(insertAtNode, recCacheItem.XPathTokens[i].SelectName);
                    var node = nodes.Item(nodes.Count - 1);
                    if (node == null)
                        break;
                    insertAtNode = node;
                }
                // If not even the first token matched, there is no shared element to merge into,
                // so the record is inserted as a plain child.
                if (insertAtNode == parentNode)
                {
                    Utils.XmlHelper.InsertNode(newRecord, insertAtNode);
                    return newRecord;
                }

                Utils.Xml.XmlNodeHelper.MergeNestedNode(insertAtNode, _namespaceManager.XmlNamespaceManager, newRecord, _namespaceManager.XmlNamespaceManager, Utils.Xml.MergeNodeAction.InsertIfNotExists);
                // The node returned is the one under the merge point named like the new record's
                // first child element.
                return Utils.XmlHelper.GetNode(newRecord.FirstChild.Name, insertAtNode);
            }
        }

        private void MoveChild(string recordId, bool insertRecord)
        {
            return;
        }

        public void MoveNextRecord()
        {
        }

        /// <summary>
        /// Pops both stacks together; callers check _parentNodes.Count first because popping an
        /// empty Stack throws InvalidOperationException.
        /// </summary>
        public void MoveParent()
        {
            _context.Context = _parentNodes.Pop();
            _transactionIds.Pop();
            _lastChild = null;
        }

        /// <summary>
        /// An embedded template must exist in the supplied assembly, otherwise
        /// ResourceMissingException is thrown with the resource name. Its bytes are decoded as
        /// UTF-8 and loaded both as the lookup template and as the output document. The finally
        /// block drops the assembly reference whether or not loading succeeds, so it serves a
        /// single load.
        /// </summary>
        private void LoadTemplate()
        {
            try
            {
                if (_templatePath.StartsWith(EMBEDDED_RESOURCE_PFX))
                {
                    string template = _templatePath.Substring(EMBEDDED_RESOURCE_PFX.Length);
                    Utils.ExceptionExtensions.Check<Utils.ResourceMissingException>(_resourceAssembly != null, string.Format(TransformRsrc.XML_WRITE_EMBEDDED_TEMPLATE_NO_ASSEMBLY, template));
                    Utils.ExceptionExtensions.Check<Utils.ResourceMissingException>(Utils.ResourceHelper.ContainsResource(template, _resourceAssembly), string.Format(TransformRsrc.XML_WRITE_EMBEDDED_TEMPLATE_MISSING, template, _resourceAssembly.FullName));
                    _templateHelper = new Utils.XmlHelper();
                    _templateHelper.XmlDocument.PreserveWhitespace = true;
                    var templateStream = Utils.ResourceHelper.GetEmbeddedResource(template, _resourceAssembly);
                    _templateXml = System.Text.Encoding.UTF8.GetString(Utils.StreamUtil.ReadAllBytes(templateStream));
                    _templateHelper = Utils.XmlHelper.LoadXml(_templateXml, true);
                    _templateNSMgr = new Utils.Xml.XmlNSManager(_templateHelper, true);
                    _templateHelper.NamespaceManager = _templateNSMgr.XmlNamespaceManager;
                    _xmlHelper = Utils.XmlHelper.LoadXml(_templateXml, true);
                }
                else
                {
                    _templateHelper = new Utils.XmlHelper(_templatePath);
                    _templateNSMgr = new Utils.Xml.XmlNSManager(_templateHelper, false);
                    _templateHelper.NamespaceManager = _templateNSMgr.XmlNamespaceManager;
                    // A file template is loaded without whitespace, then saved through an
                    // unformatted writer with no byte order mark and reloaded into the output
                    // document; its OuterXml becomes the text that PopAndMoveToTop reloads.
                    _templateHelper.XmlDocument.PreserveWhitespace = false;
                    _templateHelper.XmlDocument.Load(_templatePath);
                    var ms = new System.IO.MemoryStream();
                    var writer = new System.Xml.XmlTextWriter(ms, new MyUTF8Encoding(false));
                    writer.Formatting = System.Xml.Formatting.None;
                    _templateHelper.XmlDocument.Save(writer);
                    writer.Flush();
                    ms.Position = 0;
                    _xmlHelper.XmlDocument.Load(ms);
                    _templateXml = _xmlHelper.XmlDocument.OuterXml;
                }
            }
            finally
            {
                _resourceAssembly = null;
            }
        }

        /// <summary>
        /// Without a commit record, the replay walks from the parent of the transaction's data
        /// node, so values land on the whole transaction tree; with one, it replays onto the
        /// committed transaction only. _textualRewriter is created by Commit, so it must be set
        /// before this runs.
        /// </summary>
        protected virtual void RewriteValuesOntoTransaction(string data, Transaction transaction, Utils.Services.ConfigurationServices configurationServices)
        {
            if (string.IsNullOrEmpty(_commitTransaction))
            {
                var topTransaction = new TransactionIterator(transaction.Data.ParentNode, _tfmDef, configurationServices);
                _textualRewriter.RewriteValues(_tfmDef, data, topTransaction);
            }
            else
            {
                _textualRewriter.RewriteValues(_tfmDef, data, transaction, configurationServices);
            }
        }
        protected virtual void RewriteValuesOntoTransaction(string data, Transaction transaction, TransactionIterator.IteratorState state, Utils.Services.ConfigurationServices configurationServices)
        {
            var topTransaction = new TransactionIterator(state, configurationServices);
            _textualRewriter.RewriteValues(_tfmDef, data, topTransaction);
        }
        /// <summary>
        /// The binary replay object is created on first use and reused after that.
        /// </summary>
        private void RewriteValuesOntoTransaction(byte[] data, Transaction transaction, Utils.Services.ConfigurationServices configurationServices)
        {
            _binaryRewriter = _binaryRewriter ?? new BinaryResultReplay();
            _binaryRewriter.RewriteValues(_tfmDef, data, transaction, configurationServices);
        }

        /// <summary>
        /// Fills a deep copy of the record's field template with this transaction's values. Fields
        /// without an XPath write into the holder element itself. Relative fields write into the
        /// holder's copy at their parsed path. An absolute-path field only stores the first
        /// transaction seen for it in the current commit cycle; later ones are skipped until
        /// GenerateAndResetNonRelativeFields writes the value and clears the flag at commit.
        /// </summary>
        protected virtual System.Xml.XmlNode CreateTransaction(Transaction transaction)
        {
            var transactionId = transaction.TransactionId;
            var recCacheItem = _recordCache[transactionId];
            var newData = recCacheItem.FieldsTemplate.CloneNode(true);
            foreach (var fldCacheItem in recCacheItem.FieldCacheItems)
            {
                var xpath = fldCacheItem.XPath;
                System.Xml.XmlNode fieldNode = null;
                if (!string.IsNullOrEmpty(xpath))
                {
                    if (!fldCacheItem.RelativePath)
                    {
                        if (!fldCacheItem.AbsolutePathProcessed)
                        {
                            fieldNode = _xmlHelper.GetNode(xpath);
                            fldCacheItem.Transaction = transaction;
                            fldCacheItem.AbsolutePathProcessed = true;
                            continue;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        fieldNode = _xmlHelper.GetNode(newData, xpath);
                    }
                }
                else
                {
                    fieldNode = newData;
                }
                WriteValueToNode(transaction, fldCacheItem, fieldNode);
            }
            return newData;
        }

        /// <summary>
        /// A configured default is used only when the transaction has not set the field, and the
        /// default's attribute name then decides between attribute and text output. Otherwise the
        /// transaction value is read and passed to the field's validator, and the field's own
        /// attribute name decides.
        /// </summary>
        protected virtual void WriteValueToNode(Transaction transaction, WriteFieldCache fldCacheItem, System.Xml.XmlNode fieldNode)
        {
            object objVal = null;
            bool attributeHandling = false;
            string attribName = string.Empty;
            if (fldCacheItem.HasDefaultValue && !transaction.IsFieldSet(fldCacheItem.FieldName))
            {
                objVal = fldCacheItem.DefaultValue;
                attributeHandling = !string.IsNullOrEmpty(fldCacheItem.DefaultAttribute);
                attribName = fldCacheItem.DefaultAttribute;
            }
            else
            {
                objVal = transaction.GetValue(fldCacheItem.FieldName);
                fldCacheItem.Validator.IsValid(objVal);
                attributeHandling = fldCacheItem.IsAttributePath;
                attribName = fldCacheItem.AttributeName;
            }
            if (attributeHandling)
            {
                var attribHelper = new Utils.AttributeHelper(fieldNode, _xmlHelper.NamespaceManager);
                WriteAttributeValue(transaction, fldCacheItem, fieldNode, attribHelper, attribName, objVal);
            }
            else
            {
                WriteNodeValue(transaction, fldCacheItem, fieldNode, objVal);
            }
        }
        /// <summary>
        /// Virtual so that subclasses can change how a text value is written; the field cache
        /// supplies the CDATA choice.
        /// </summary>
        protected virtual void WriteNodeValue(Transaction transaction, WriteFieldCache fldCacheItem, System.Xml.XmlNode fieldNode, object value)
        {
            Utils.XmlHelper.SetValueToNode(fieldNode, value, fldCacheItem.UseCData);
        }
        /// <summary>
        /// Virtual hook for attribute values; the attribute helper already wraps the target node
        /// and the output namespace manager.
        /// </summary>
        protected virtual void WriteAttributeValue(Transaction transaction, WriteFieldCache fldCacheItem, System.Xml.XmlNode fieldNode, Utils.AttributeHelper attribHelper, string attributeName, object value)
        {
            attribHelper.SetAttribute(attributeName, value);
        }

        /// <summary>
        /// After a commit with a write cache, the cached ancestors are written again before this
        /// record so the new document repeats the enclosing structure.
        /// </summary>
        private void WriteRecordInternal(Transaction output)
        {
            string transId = output.TransactionId;
            if (_needToWriteStructure && _hasWriteCache)
            {
                _needToWriteStructure = false;
                while (this._parentNodes.Count > 0)
                {
                    this.MoveParent();
                }
                var item = _writeCache.EntryItem;
                while (item != null)
                {
                    this.MoveChild(item.TransactionId);
                    this.WriteRecordInternal(item.Data);
                    item = item.NextItem;
                    // Advances before the comparison, so the loop stops before writing the cached
                    // item for the record now being written; if the chain ends without a match,
                    // the loop ends at null.
                    if (item == null || item.TransactionId == transId)
                    {
                        break;
                    }
                }
                this.MoveChild(transId);
            }
            // Storing the transaction in the write cache lets the next commit replay this record
            // as an ancestor.
            var newTransaction = CreateTransaction(output);
            if (_hasWriteCache)
            {
                _writeCache.SetCacheItem(transId, output);
            }
            var recordCacheItem = _recordCache[transId];
            var context = _context.Context;
            var childCount = newTransaction.ChildNodes.Count;
            // The count is taken first and index 0 is read each pass, relying on each insert
            // taking the node out of the holder.
            for (var i = 0; i < childCount; i++)
            {
                if (string.IsNullOrEmpty(recordCacheItem.InsertAt))
                {
                    Utils.XmlHelper.InsertNode(newTransaction.ChildNodes[0], context);
                }
                else
                {
                    if (_lastChild == null)
                    {
                        foreach (System.Xml.XmlNode node in context.ChildNodes)
                        {
                            if (node.Name == recordCacheItem.InsertAt)
                            {
                                var node1 = newTransaction.ChildNodes[0];
                                _lastChild = node1;
                                break;
                            }
                        }
                    }
                }
            }

            // Attributes written on the holder, such as those of fields with no XPath, are copied
            // onto the context element; for example a field with attribute name "id" ends up as an
            // id attribute on the record's own element.
            var attributeHelper = new Utils.AttributeHelper(newTransaction);
            attributeHelper.CopyAttributesOntoNode(context);
            _currentTransactionId = transId;
        }

        /// <summary>
        /// Builds one cache entry per record definition. The record's XPath is parsed into tokens;
        /// with a template, the matching fragment is copied from the template, falling back to a
        /// generated chain when nothing matches. Only fields whose export attribute converts to
        /// true are cached, and each must declare an XPath or an attribute name, otherwise
        /// InvalidPathException is thrown.
        /// </summary>
        private void GenerateCache()
        {
            foreach (var recDef in _tfmDef)
            {
                string recordId = recDef.RecordId;
                var xpath = recDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH);
                var insertAt = string.Empty;
                var xpathParser = new Utils.Xml.XPathParser();
                var recordXPaths = string.IsNullOrEmpty(xpath) ? new List<Utils.Xml.XmlNodeDefinition>() : xpathParser.Parse(xpath, _namespaceManager);

                System.Xml.XmlNode recordTemp = null;
                bool recordTempFromTemplate = true;
                if (_useTemplate)
                {
                    if (recDef.Attributes.HasAttribute(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH) && !string.IsNullOrEmpty(recDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH)))
                    {
                        recordTemp = GetNodeFragmentFromTemplate(recDef, recordXPaths);
                    }
                    if (recordTemp == null)
                    {
                        recordTemp = GenerateNodeTemplate(recordXPaths);
                        recordTempFromTemplate = false;
                    }
                }
                else
                {
                    recordTemp = GenerateNodeTemplate(recordXPaths);
                }
                System.Xml.XmlNode fieldTemp1 = _xmlHelper.GenerateNode(HOLDER_ELEMENT_NAME, string.Empty);
                if (recordTemp != null)
                {
                    Utils.XmlHelper.InsertNode(recordTemp, fieldTemp1);
                }

                // The second holder becomes the per-record field template that CreateTransaction
                // clones for each transaction.
                var fieldTemp2 = _xmlHelper.GenerateNode(HOLDER_ELEMENT_NAME, string.Empty);
                var recCacheItem = new WriteCacheItem()
                {
                    RecordId = recordId,
                    XPath = xpath,
                    InsertAt = insertAt,
                    XPathTokens = recordXPaths,
                    RecordTemplate = recordTemp,
                    FieldsTemplate = fieldTemp2
                };
                // For a record taken from the template, the content of its deepest element, minus
                // the elements of its child records, is moved into the field template, leaving the
                // record template as structure only.
                if (_useTemplate && recordTempFromTemplate)
                {
                    recordTemp = GetDeepestToken(recordTemp, recordXPaths);
                    RemoveChildRecDefNodesFromSrc(recordTemp, fieldTemp2, recDef);
                }
                foreach (var fldDef in recDef)
                {
                    if (!string.IsNullOrEmpty(fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)) && Utils.Converter.ConvertTo<bool>(fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_WRITER_EXPORT_FLD)))
                    {
                        var fldCacheItem = new WriteFieldCache();
                        fldCacheItem.FieldName = fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_FLD_NAME);
                        fldCacheItem.RelativePath = Utils.Converter.ConvertTo<bool>(fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_READ_REL_PATH));
                        fldCacheItem.XPath = fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH);
                        fldCacheItem.AttributeName = fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME);
                        fldCacheItem.UseCData = Utils.Converter.ConvertTo<bool>(fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA));
                        fldCacheItem.DefaultValue = fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE);
                        fldCacheItem.DefaultAttribute = fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME);
                        fldCacheItem.HasDefaultValue = !string.IsNullOrEmpty(fldDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE));
                        fldCacheItem.Validator = new FieldValidator(fldDef);
                        Utils.ExceptionExtensions.Check<InvalidPathException>(!string.IsNullOrEmpty(fldCacheItem.XPath) || !string.IsNullOrEmpty(fldCacheItem.AttributeName), string.Format(TransformRsrc.XML_WRITE_NO_ATTRIBUTE_PATH_DECLARED, fldDef.Name));
                        recCacheItem.FieldCacheItems.Add(fldCacheItem);
                        if (fldCacheItem.RelativePath)
                        {
                            // Relative fields merge their path into the shared field template, and
                            // their XPath is rebuilt from the tokens so it is relative to the
                            // holder.
                            CreateFieldTemplate(fldCacheItem, fieldTemp2);

                            fldCacheItem.XPath = Utils.Xml.XPathParser.NamespaceNodeDefCollectionToXPath(fldCacheItem.XPathTokens);
                        }
                        else
                        {
                            fldCacheItem.XPathTokens = new Utils.Xml.XPathParser().Parse(fldCacheItem.XPath, _namespaceManager);
                        }
                    }
                }
                _recordCache.Add(recordId, recCacheItem);
            }
            // Nesting is only computed when there are child records, walking down recursively from
            // the top record's children.
            if (_recordCache.Count > 1)
            {
                foreach (var recDef in _tfmDef.TopRecordDefinition.ChildrenRecords)
                {
                    SetIsNestedRecordFlag(recDef);
                }
            }
        }

        /// <summary>
        /// A child record is nested in its parent when its first path element has the same name as
        /// the first element of any of the parent's field paths; for example a parent field
        /// Header/Id and a child record Header/Line share Header. A child without path tokens keeps
        /// the default of false.
        /// </summary>
        private void SetIsNestedRecordFlag(Pelrobex.JobDefinition.TransformRecordDefinition childRecDef)
        {
            var parentRecordId = childRecDef.ParentRecordId;
            var parentRecCacheItem = _recordCache[parentRecordId];
            var childRecCacheItem = _recordCache[childRecDef.RecordId];
            var childTopXPathToken = childRecCacheItem.XPathTokens.FirstOrDefault();
            if (childTopXPathToken != null)
            {
                var childsFirstElement = childTopXPathToken.SelectName;
                var result = parentRecCacheItem.FieldCacheItems.Any(i => i.XPathTokens.FirstOrDefault()?.SelectName == childsFirstElement);
                childRecCacheItem.RecordIsNestedInParent = result;
            }
            foreach (var childRecDef1 in childRecDef.ChildrenRecords)
            {
                SetIsNestedRecordFlag(childRecDef1);
            }
        }

        /// <summary>
        /// For each child record with an XPath, the first element of that path is deleted from the
        /// source, so the child record's sample content does not end up in the parent's fields. The
        /// remaining children are then moved to the destination: the count is taken first and index
        /// 0 appended each pass, since AppendChild takes the node out of the source.
        /// </summary>
        private void RemoveChildRecDefNodesFromSrc(System.Xml.XmlNode source, System.Xml.XmlNode destination, JobDefinition.TransformRecordDefinition recDef)
        {
            foreach (Pelrobex.JobDefinition.TransformRecordDefinition childDef in recDef.ChildrenRecords)
            {
                if (childDef.Attributes.HasAttribute(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH))
                {
                    string childXPath = childDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH);
                    if (!string.IsNullOrEmpty(childXPath))
                    {
                        var childXPaths = new Utils.Xml.XPathParser().Parse(childXPath, _namespaceManager);
                        if (childXPaths.Count > 0)
                        {
                            var childXPath1 = Utils.Xml.XPathParser.NamespaceNodeDefCollectionToXPath(new List<Utils.Xml.XmlNodeDefinition>() { childXPaths[0] });
                            var node = _xmlHelper.GetNode(source, childXPath1);
                            if (node != null)
                            {
                                Utils.XmlHelper.DeleteNode(node);
                            }
                        }
                    }
                }
            }
            var count = source.ChildNodes.Count;
            for (var j = 0; j < count; j++)
            {
                destination.AppendChild(source.ChildNodes[0]);
            }
        }

        /// <summary>
        /// Joins the XPaths of the record and all its ancestors, the outermost first, and prefixes
        /// the init path. For example init path /Root, a parent Orders and a record Order give
        /// /Root/Orders/Order. A lone separator becomes empty so only the init path remains.
        /// </summary>
        private System.Xml.XmlNode GetNodeFragmentFromTemplate(JobDefinition.TransformRecordDefinition recDef, List<Utils.Xml.XmlNodeDefinition> recordXPaths)
        {
            var xpath = string.Empty;
            var parentRecDef = recDef;
            do
            {
                var recordXPath = parentRecDef.Attributes.AttributeByName(Resources.GlobalResources.XML_ATTR_XML_READ_XPATH);
                xpath = (string.IsNullOrEmpty(xpath) ? string.Empty : Resources.GlobalResources.XML_XPATH_SEPARATOR) + xpath;
                xpath = recordXPath + xpath;
                parentRecDef = parentRecDef.ParentRecord;
            } while (parentRecDef != null);
            xpath = (!string.IsNullOrEmpty(xpath) && xpath[0].ToString() == Resources.GlobalResources.XML_XPATH_SEPARATOR ? string.Empty : Resources.GlobalResources.XML_XPATH_SEPARATOR) + xpath;
            if (xpath == Resources.GlobalResources.XML_XPATH_SEPARATOR)
            {
                xpath = string.Empty;
            }
            xpath = (!string.IsNullOrEmpty(_initPath) && _initPath[0].ToString() == Resources.GlobalResources.XML_XPATH_SEPARATOR ? string.Empty : Resources.GlobalResources.XML_XPATH_SEPARATOR) + _initPath + xpath;
            System.Xml.XmlNode node = _templateHelper.GetNode(xpath);
            if (node == null)
            {
                return null;
            }
            // The lookup lands on the record's deepest element, so it climbs one parent per extra
            // token to reach the record's first element; a record path A/B climbs once from B to
            // A.
            for (int i = 0; i < recordXPaths.Count - 1; i++)
            {
                if (node.ParentNode != null)
                {
                    node = node.ParentNode;
                }
            }
            // The fragment is imported deeply into the output document so it can be inserted
            // there.
            return _xmlHelper.XmlDocument.ImportNode(node, true);
        }

        /// <summary>
        /// Prefixing the holder name lets the path be generated as a chain under a holder element;
        /// the holder token is then dropped so the stored tokens are relative to the holder.
        /// Merging with InsertIfNotExists means fields that share a prefix share elements, so
        /// Addr/City and Addr/Zip produce one Addr with two children.
        /// </summary>
        private void CreateFieldTemplate(WriteFieldCache fldCacheItem, System.Xml.XmlNode insertNode)
        {
            System.Xml.XmlNode fieldTemp = null;
            var holderPath = HOLDER_ELEMENT_NAME + (string.IsNullOrEmpty(fldCacheItem.XPath) ? string.Empty : "/" + fldCacheItem.XPath);
            var nodeTokens = new Utils.Xml.XPathParser().Parse(holderPath, _namespaceManager);
            fieldTemp = GenerateNodeTemplate(nodeTokens);
            nodeTokens.RemoveAt(0);
            fldCacheItem.XPathTokens = nodeTokens;
            // The stack is filled from the reversed tokens, so the first token is on top.
            var pathTokens = new Stack<Pelrobex.Utils.Xml.XmlNodeDefinition>(nodeTokens.Reverse<Pelrobex.Utils.Xml.XmlNodeDefinition>());
            Utils.Xml.XmlNodeHelper.MergeNestedNode(insertNode, _namespaceManager.XmlNamespaceManager, fieldTemp, _namespaceManager.XmlNamespaceManager, pathTokens, Utils.Xml.MergeNodeAction.InsertIfNotExists);
        }

        /// <summary>
        /// In template mode the template's children under the init path are deleted; otherwise the
        /// init-path elements are generated as a chain under the document root. The init path is
        /// then rebuilt from each token's SelectName, for example Root and Body giving /Root/Body,
        /// and the context is set to the node found there.
        /// </summary>
        private void CreateTopNode()
        {
            var xpathParser = new Utils.Xml.XPathParser();
            var pathTokens = xpathParser.Parse(_initPath, _namespaceManager);
            if (_useTemplate)
            {
                _xmlHelper.GetNode(Resources.GlobalResources.XML_XPATH_SEPARATOR);
                var childNodes = _xmlHelper.GetNodes(_initPath + "/*");
                foreach (System.Xml.XmlNode child in childNodes)
                {
                    Utils.XmlHelper.DeleteNode(child);
                }
            }
            else
            {
                var topNode = _xmlHelper.GetNode(Resources.GlobalResources.XML_XPATH_SEPARATOR);
                foreach (var pathToken in pathTokens)
                {
                    var cdTmp = GenerateNodeFromNodeDef(pathToken);
                    Utils.XmlHelper.InsertNode(cdTmp, topNode);
                    topNode = cdTmp;
                }
            }
            if (_initPath != Resources.GlobalResources.XML_XPATH_SEPARATOR)
            {
                _initPath = string.Empty;
                pathTokens.ForEach(i =>
                {
                    _initPath += Resources.GlobalResources.XML_XPATH_SEPARATOR + i.SelectName;
                });
            }
            _context.Context = _xmlHelper.GetNode(_initPath);
            _topParent = _tfmDef.TopRecordDefinition.RecordId;
        }

        /// <summary>
        /// Links the tokens into a chain where each element is the only child of the one before,
        /// and returns the outermost element, or null when there are no tokens.
        /// </summary>
        private System.Xml.XmlNode GenerateNodeTemplate(List<Utils.Xml.XmlNodeDefinition> nodeTokens)
        {
            System.Xml.XmlNode nodeTemplate = null;
            System.Xml.XmlNode tempNode = null;
            foreach (var nodeDef in nodeTokens)
            {
                var cdTmp = GenerateNodeFromNodeDef(nodeDef);
                if (nodeTemplate == null)
                {
                    nodeTemplate = cdTmp;
                }
                else
                {
                    Utils.XmlHelper.InsertNode(cdTmp, tempNode);
                }
                tempNode = cdTmp;
            }
            return nodeTemplate;
        }

        /// <summary>
        /// Uses the token's namespace URI when it has one. A token with an attribute becomes an
        /// element named by WriteName that carries the token's attribute name and value, otherwise
        /// a plain element named by SelectName.
        /// </summary>
        private System.Xml.XmlNode GenerateNodeFromNodeDef(Pelrobex.Utils.Xml.XmlNodeDefinition nodeDefinition)
        {
            string writeNS = string.Empty;
            if (nodeDefinition.Namespace != null)
            {
                writeNS = nodeDefinition.Namespace.NamespaceURI;
            }
            if (string.IsNullOrEmpty(nodeDefinition.AttributeName))
            {
                return _xmlHelper.GenerateNode(nodeDefinition.SelectName, string.Empty, writeNS);
            }
            var attribHelper = new Utils.AttributeHelper();
            attribHelper.SetAttribute(nodeDefinition.AttributeName, nodeDefinition.AttributeValue);
            return _xmlHelper.GenerateNode(nodeDefinition.WriteName, string.Empty, attribHelper, writeNS);
        }

        /// <summary>
        /// Starts at index 1 because the node passed in already stands for the first token; each
        /// later token selects a child by its SelectName.
        /// </summary>
        private System.Xml.XmlNode GetDeepestToken(System.Xml.XmlNode node, List<Utils.Xml.XmlNodeDefinition> nodeDefs)
        {
            for (int i = 1; i < nodeDefs.Count; i++)
            {
                node = _xmlHelper.GetNode(node, nodeDefs[i].SelectName);
            }
            return node;
        }

        /// <summary>
        /// Like GetDeepestToken, but stops at the last node found when a token has no match, so it
        /// always returns a node that exists.
        /// </summary>
        private System.Xml.XmlNode GetDeepestNonNullToken(System.Xml.XmlNode node, List<Utils.Xml.XmlNodeDefinition> nodeDefs)
        {
            for (int i = 1; i < nodeDefs.Count; i++)
            {
                var tmpNode = _xmlHelper.GetNode(node, nodeDefs[i].SelectName);
                if (tmpNode == null)
                {
                    return node;
                }
                node = tmpNode;
            }
            return node;
        }

        /// <summary>
        /// Runs at each commit. Each absolute field that stored a transaction is generated as its
        /// own chain, filled, and merged into the document at the deepest existing node on its
        /// path. The processed flag is cleared for every absolute field so the next cycle stores a
        /// new transaction. Within each record, the first field written merges with Insert and the
        /// later ones with InsertIfNotExists.
        /// </summary>
        private void GenerateAndResetNonRelativeFields()
        {
            foreach (var recItem in _recordCache.Values)
            {
                bool first = true;
                foreach (var fldItem in recItem.FieldCacheItems)
                {
                    if (!fldItem.RelativePath)
                    {
                        fldItem.AbsolutePathProcessed = false;
                        if (fldItem.Transaction == null)
                        {
                            continue;
                        }
                        System.Xml.XmlNode fieldTemp = GenerateNodeTemplate(fldItem.XPathTokens);
                        WriteValueToNode(fldItem.Transaction, fldItem, GetDeepestToken(fieldTemp, fldItem.XPathTokens));
                        fldItem.Transaction = null;
                        Utils.Xml.MergeNodeAction action = first ? Utils.Xml.MergeNodeAction.Insert : Utils.Xml.MergeNodeAction.InsertIfNotExists;
                        Utils.Xml.XmlNodeHelper.MergeNestedNode(GetDeepestNonNullToken(_xmlHelper.GetNode(Resources.GlobalResources.XML_XPATH_SEPARATOR), fldItem.XPathTokens), _namespaceManager.XmlNamespaceManager, fieldTemp, _namespaceManager.XmlNamespaceManager, action);
                        first = false;
                    }
                }
            }
        }

        /// <summary>
        /// Upper-cases the encoding names, so a declaration written through it reads UTF-8 rather
        /// than utf-8.
        /// </summary>
        private sealed class MyUTF8Encoding : System.Text.UTF8Encoding
        {
            public MyUTF8Encoding(bool encoderShouldEmitUTF8Identifier) : base(encoderShouldEmitUTF8Identifier) { }

            public override string EncodingName => base.EncodingName.ToUpper();

            public override string WebName => base.WebName.ToUpper();
        }

        /// <summary>
        /// Per-record cache: parsed path tokens, the record node template, the field holder
        /// template and the nesting flag used by InsertRecordNode.
        /// </summary>
        private class WriteCacheItem
        {
            public WriteCacheItem()
            {
                this.XPathTokens = new List<Utils.Xml.XmlNodeDefinition>();
                this.FieldCacheItems = new List<WriteFieldCache>();
            }

            public string RecordId { get; set; }

            public string XPath { get; set; }

            public string InsertAt { get; set; }

            public List<Utils.Xml.XmlNodeDefinition> XPathTokens { get; set; }

            public List<WriteFieldCache> FieldCacheItems { get; private set; }

            public System.Xml.XmlNode FieldsTemplate { get; set; }

            public System.Xml.XmlNode RecordTemplate { get; set; }

            public bool RecordIsNestedInParent { get; set; }
        }

        /// <summary>
        /// Per-field cache built by GenerateCache; Transaction and AbsolutePathProcessed hold the
        /// state of absolute-path fields between a write and the next commit.
        /// </summary>
        protected class WriteFieldCache
        {
            private string _attributeName;
            public WriteFieldCache()
            {
                this.XPathTokens = new List<Utils.Xml.XmlNodeDefinition>();
            }

            public string FieldName { get; set; }

            public string XPath { get; set; }

            public bool RelativePath { get; set; }

            public bool AbsolutePathProcessed { get; set; }

            public bool IsAttributePath { get; set; }

            public bool UseCData { get; set; }

            public List<Utils.Xml.XmlNodeDefinition> XPathTokens { get; set; }

            public bool HasDefaultValue { get; set; }

            public string DefaultValue { get; set; }

            public string DefaultAttribute { get; set; }

            public FieldValidator Validator { get; set; }
            public Transaction Transaction { get; set; }

            /// <summary>
            /// Null or empty values are ignored; any other value is trimmed, so " id " becomes
            /// "id", and marks the field as attribute output. Once set, IsAttributePath stays true.
            /// </summary>
            public string AttributeName
            {
                get => _attributeName;
                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        this.IsAttributePath = true;
                        _attributeName = value.Trim();
                    }
                }
            }
        }
    }
}
