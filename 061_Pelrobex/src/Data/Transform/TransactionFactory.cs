/*
 * Builds and assembles XML-backed transactions for a transform definition. A factory either
 * creates or adopts a document rooted at DATA that carries a data-version attribute. It builds
 * RECORD element trees with one child per field and wraps them in Transaction objects. Template
 * RECORD trees are cached per job, transform and record, in a static cache shared across factories
 * or in a per-factory cache; callers receive deep copies, and one static reader-writer lock guards
 * both caches. Inserted records sit under a container element named by the record hash code and
 * marked with a "record" attribute, which is the DATA/hash/RECORD path that ReconstructTransaction
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using KeyNotFoundException = System.Collections.Generic.KeyNotFoundException;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;


namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets instances be used by reference across application
    /// domain boundaries instead of being serialized.
    /// </summary>
    public class TransactionFactory : MarshalByRefObject
    {
        /// <summary>
        /// Cache-key prefix used when the transform has no job definition, so such records still
        /// get a three-part key.
        /// </summary>
        private const String NULL_JOB_ID = "__ZYUA";
        /// <summary>
        /// Shared by every factory instance: cache lookups hold it in read mode, while building a
        /// missing template and Reset take it in write mode.
        /// </summary>
        static readonly ReaderWriterLockSlim _createTransactionLock = Locks.GetLockInstance(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Holds templates built through the static CreateTransaction paths; it is shared by all
        /// factories until Reset clears it.
        /// </summary>
        private static readonly ThreadSafeDictionary<String, XmlNode> _transactionStaticCache = new ThreadSafeDictionary<String, XmlNode>();

        /// <summary>
        /// Holds templates built through CreateNewTransaction(recordDefinition); it lives as long
        /// as this factory and Reset does not touch it.
        /// </summary>
        private readonly ThreadSafeDictionary<String, XmlNode> _transactionInstanceCache;
        private readonly XmlDocument _data;
        /// <summary>
        /// Bound to _data, so nodes it generates belong to this factory's document.
        /// </summary>
        private readonly XmlHelper _helper;
        private readonly TransformDefinition _tfmDef;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Keyed by record id, then by random strategy id. Both constructors seed it with an empty
        /// inner map for every record, and it is handed by reference to selectors, iterators and
        /// transactions, so strategies registered later are visible to them.
        /// </summary>
        private readonly Dictionary<String, Dictionary<Int32, AccessMapStrategy>> _accessMaps = new Dictionary<String, Dictionary<Int32, AccessMapStrategy>>();
        private ConfigurationServices _configurationService;

        /// <summary>
        /// Starts the factory on a fresh DATA document. Without configuration services,
        /// _configurationService and _fileSystem stay null, and null is passed on to everything
        /// created here.
        /// </summary>
        public TransactionFactory(TransformDefinition tfmDef, ConfigurationServices configurationServices = null)
        {
            if (tfmDef == null) { throw new ArgumentNullException("tfmDef"); }

            _transactionInstanceCache = new ThreadSafeDictionary<String, XmlNode>();
            _tfmDef = tfmDef;
            
            if (configurationServices != null)
            {
                _configurationService = configurationServices;
                _fileSystem = configurationServices.FileSystem;
            }

            _data = CreateTransactionStructure();
            _helper = new XmlHelper(_data);

            // Two records with the same id would make Dictionary.Add throw ArgumentException here.
            _tfmDef.TransformRecords().ForEach((recDef) =>
            {
                _accessMaps.Add(recDef.RecordId, new Dictionary<Int32, AccessMapStrategy>());
            });
        }

        /// <summary>
        /// Adopts an existing data document instead of building one; both tfmDef and data must be
        /// non-null.
        /// </summary>
        public TransactionFactory(TransformDefinition tfmDef, XmlDocument data, ConfigurationServices configurationServices = null)
        {
            if (tfmDef == null) { throw new ArgumentNullException("tfmDef"); }

            _transactionInstanceCache = new ThreadSafeDictionary<string, XmlNode>();
            _tfmDef = tfmDef;

            if (configurationServices != null)
            {
                _configurationService = configurationServices;
                _fileSystem = configurationServices.FileSystem;
            }
            if (data == null) { throw new ArgumentNullException("data"); }

            // Because data is passed by ref, the converter can replace the document, and _data is
            // assigned only afterwards so the factory keeps whichever document comes back.
            DataConverter.CheckUpdateData( tfmDef, ref data );

            _data = data;
            _helper = new XmlHelper(_data);

            _tfmDef.TransformRecords().ForEach((recDef) =>
            {
                _accessMaps.Add(recDef.RecordId, new Dictionary<Int32, AccessMapStrategy>());
            });
        }

        public TransformDefinition TransformDefinition
        {
            get { return _tfmDef; }
        }

        public XmlDocument Data
        {
            get { return _data; }
        }

        public TransactionContext DataContext
        {
            // Builds a new context on the /DATA root each time the property is read.
            get { return new TransactionContext( XmlHelper.GetNode( "/DATA", _data ) ); }
        }

        public TransactionSelector CreateTransactionSelector()
        {
            return new TransactionSelector(_data, _tfmDef, _accessMaps, _configurationService);
        }

        public TransactionSelector CreateTransactionSelector(TransactionContext context)
        {
            // The context is checked against this factory's document before a selector is built on
            // it.
            context.CheckContextPartDocument( _data );
            return new TransactionSelector(context, _tfmDef, _accessMaps, _configurationService);
        }

        public TransactionIterator CreateTransactionIterator()
        {
            return new TransactionIterator(_data, _tfmDef, _accessMaps, _configurationService);
        }

        /// <summary>
        /// Builds a standalone document with its own helper, unrelated to any factory's document.
        /// </summary>
        public static XmlDocument CreateTransactionStructure()
        {
            return CreateTransactionStructure(new XmlHelper());
        }

        public XmlDocument CreateTransactionDataStructure()
        {
            return CreateTransactionStructure(_helper);
        }

        /// <summary>
        /// Generates a DATA element, inserts it into the helper's document and stamps it with the
        /// current data-version attribute, then returns that document.
        /// </summary>
        private static XmlDocument CreateTransactionStructure(XmlHelper helper)
        {
            var dataNode = helper.GenerateNode( "DATA" );
            dataNode.InsertNode( helper.XmlDocument );

            var dataAttrHelper = new AttributeHelper(dataNode);
            dataAttrHelper.SetAttribute(GlobalResources.XML_DATA_VERSION_ATTR, GlobalResources.XML_DATA_VERSION_CURRENT_VAL );

            return helper.XmlDocument;
        }

        /// <summary>
        /// Rebuilds a Transaction from a serialized node, which must have a DATA child; the first
        /// RECORD inside the top record's hash-code container is wrapped. For example, a top record
        /// with hash "H" is read from DATA/H/RECORD. The result carries no access maps.
        /// </summary>
        public static Transaction ReconstructTransaction(TransformDefinition transformDefinition, XmlNode transactionNode, ConfigurationServices configurationServices)
        {
            if (transformDefinition == null || transactionNode == null) {
                // When both arguments are null, the exception names transactionNode.
                throw new ArgumentNullException(transactionNode == null ? "transactionNode" : "transformDefinition");
            }

            XmlNode dataNode = transactionNode.SelectSingleNode("DATA");
            if (dataNode == null) { throw new TransformDataException(TransformDataRsrc.TRAN_FCTRY_NO_DATA_NODE); }

            var rootRecDef = transformDefinition.TopRecordDefinition;
            var transactionDataNode = dataNode.SelectSingleNode(rootRecDef.HashCode + "/RECORD");
            if (transactionDataNode == null) { throw new TransformDataException(String.Format(TransformDataRsrc.TRAN_FCTRY_TRAN_MISMATCH, rootRecDef.RecordId)); }

            return new Transaction(rootRecDef, transactionDataNode, configurationServices);
        }

        /// <summary>
        /// Returns a randomly chosen index, stored in a dictionary along with a map (field hash code, comparer index).  
        /// The map only holds the requested fields, in the order of the record definition.
        /// </summary>
        /// <param name="fieldNames">An ordered list of the names (or aliases) of the fields </param>
        public Int32 CreateAccessStrategy(String recordId, List<String> fieldNames)
        {
            TransformRecordDefinition recDef = _tfmDef[recordId];
            List<String> allRecordFieldHashCodes = recDef.FieldIds();

            // Any requested name the record does not know fails the check below, and the exception
            // message lists those names comma-separated.
            List<String> fieldNamesNoHash = fieldNames.Where(fldName => !recDef.HasField(fldName)).ToList();
            ExceptionExtensions.Check<FieldMapAccessException>(fieldNamesNoHash.Count == 0, TransformDataRsrc.TRAN_FCTRY_FLD_ACCESS_MAP_UNDEF_FLDS, String.Join(",", fieldNamesNoHash.ToArray()));

            // For each field id in record order, pairs its position in fieldNames with its hash
            // code. Unrequested fields get -1 and are dropped, so entries keep record-definition
            // order. Example: record fields A,B,C with request [C,A] give (1,hA),(0,hC).
            var orderedMap = from d<Int32, String> x
                             in allRecordFieldHashCodes.Select(fldName => new d<Int32, String>(fieldNames.IndexOf(fldName), recDef.FieldByName(fldName).HashCode))
                             where x.ComparerIndex != -1
                             orderby (x.ComparerIndex == -1) ? 1 : 0
                             select x;
            // orderedMap is a deferred query, so it is evaluated again here and again in the loop
            // below.
            String[] orderedHashCodes = (from d<Int32, String> x in orderedMap select x.HashCode).ToArray();

            // Check to see if the fields are ordered
            Int32 cur = 0;
            // Stays null when the requested positions rise in record order; otherwise it holds
            // each entry's requested position. With [C,A], cur moves from 0 to 1 at A, then C's 0
            // is below 1, so resultOrder becomes [1,0]. With [A,C] the positions are 0,1 and it
            // stays null.
            Int32[] resultOrder = null; // For non-ordered field lists
            foreach (var index in orderedMap)
            {
                if (cur > index.ComparerIndex)
                {
                    resultOrder = (from d<Int32, String> i in orderedMap select i.ComparerIndex).ToArray();
                    break;
                }
                cur = index.ComparerIndex;
            }

            // Get a random id, then get the strategy
            Boolean createdAccessId = false;
            Int32 strategyUID = 0;

            // Creates the inner map when this record id was not seeded by a constructor.
            if (!_accessMaps.ContainsKey(recordId))
            {
                _accessMaps.Add(recordId, new Dictionary<Int32, AccessMapStrategy>());
            }

            Dictionary<Int32, AccessMapStrategy> iMap = _accessMaps[recordId];
            do
            {
                // Draws candidate ids until one is free in this record's map. Ids are unique only
                // per record and can repeat across records, so a strategy is identified by record
                // id and id together.
                strategyUID = RandomUtils.RandomInteger(0, 10000);
                if (!iMap.ContainsKey(strategyUID))
                {
                    // Stores the record's total field count, the requested hashes in record order,
                    // and the optional reorder array.
                    iMap.Add(strategyUID, new AccessMapStrategy( recDef.FieldHashCodes().Count, orderedHashCodes, resultOrder));
                    createdAccessId = true;
                }
            } while (!createdAccessId);

            return strategyUID;
        }

        /// <summary>
        /// Returns null rather than throwing when either the record id or the strategy id is
        /// unknown.
        /// </summary>
        internal AccessMapStrategy GetAccessStrategy(String recordId, Int32 accessId)
        {
            if (_accessMaps.ContainsKey(recordId))
            {
                Dictionary<Int32, AccessMapStrategy> iMap = _accessMaps[recordId];
                if (iMap.ContainsKey(accessId))
                {
                    return iMap[accessId];
                }
            }

            return null;
        }

        [Obsolete]
        public static Transaction CreateTransaction(TransformRecordDefinition recordDefinition, ConfigurationServices configurationServices)
        {
            // Uses the shared static cache with a throwaway helper.
            return CreateTransaction(recordDefinition, new XmlHelper(), configurationServices);
        }
        /// <summary>
        /// Uses the per-instance cache and the factory's helper, and attaches the record's access
        /// strategies when the record id has a map.
        /// </summary>
        public Transaction CreateNewTransaction(TransformRecordDefinition recordDefinition)
        {
            String recordId = recordDefinition.RecordId;
            XmlNode recordDataNode = CreateRecordNodeForTransaction(_transactionInstanceCache, recordDefinition, _helper);
            if (_accessMaps.ContainsKey(recordId)) {
                return new Transaction(recordDefinition, recordDataNode, _accessMaps[recordId], _configurationService );
            }
            return new Transaction(recordDefinition, recordDataNode, _configurationService);
        }

        /// <summary>
        /// Uses the static cache. On a hit, the clone is owned by the cached template's document
        /// rather than the helper's, so a later insert may need the import step in
        /// InsertTransactionIntoNode.
        /// </summary>
        private static Transaction CreateTransaction(TransformRecordDefinition recordDefinition, XmlHelper helper, ConfigurationServices configurationServices)
        {
            var recordDataNode = CreateRecordNodeForTransaction(_transactionStaticCache, recordDefinition, helper);
            return new Transaction(recordDefinition, recordDataNode, configurationServices);
        }

        /// <summary>
        /// Returns a fresh RECORD tree: a deep clone of the cached template on a hit, or else a
        /// newly built tree whose deep copy is cached. The cached template itself is never handed
        /// out, so later edits to returned trees never reach it.
        /// </summary>
        private static XmlNode CreateRecordNodeForTransaction(ThreadSafeDictionary<String, XmlNode> transactionCache, TransformRecordDefinition recordDefinition, XmlHelper helper)
        {
            XmlNode recordDataNode = null;
            String key = ConstructCacheKey(recordDefinition);

            using (new ReadLock(_createTransactionLock))
            {
                if (transactionCache.ContainsKey(key))
                {
                    // CloneNode(true) copies the field children along with the RECORD element.
                    recordDataNode = transactionCache[key].CloneNode(true);
                } else {
                    // upgrade to a write lock.
                    using (new WriteLock(_createTransactionLock))
                    {
                        recordDataNode = helper.GenerateNode("RECORD");

                        foreach (TransformRecordField fieldDef in recordDefinition)
                        {
                            // Each field becomes a child element named by its hash code, with an
                            // empty "null" attribute marking it as not yet set.
                            var fieldNode = helper.GenerateNode(fieldDef.HashCode);
                            var fieldAttrHelper = new AttributeHelper(fieldNode);
                            fieldAttrHelper.SetAttribute("null", String.Empty);
                            fieldNode.InsertNode(recordDataNode);
                        }
                        // The cache receives a copy while the original tree is returned, so the
                        // two never share nodes.
                        transactionCache.MergeSafe(key, recordDataNode.CloneNode(true));
                    }
                }
            }
            return recordDataNode;
        }

        public static Transaction CreateTransaction(TransformRecordDefinition recordDefinition, Boolean createTopTransactionStructure, ConfigurationServices configurationServices)
        {
            // Uses a fresh helper and therefore goes through the static cache.
            return CreateTransaction(recordDefinition, createTopTransactionStructure, new XmlHelper(), configurationServices);
        }
        public Transaction CreateTransactions(TransformRecordDefinition recordDefinition, Boolean createTopTransactionStructure, XmlHelper xmlHelper)
        {
            // Uses the caller's helper but this factory's configuration services.
            return CreateTransaction(recordDefinition, createTopTransactionStructure, xmlHelper, _configurationService);
        }
        public Transaction CreateNewTransaction(TransformRecordDefinition recordDefinition, Boolean createTopTransactionStructure)
        {
            // Uses the factory's helper but goes through the static cache, not the instance cache,
            // and attaches no access maps.
            return CreateTransaction(recordDefinition, createTopTransactionStructure, _helper, _configurationService);
        }
        /// <summary>
        /// Reuses the source transaction's own RECORD node rather than copying it, so the source's
        /// data changes. The source must have the same definition hash code as recordDefinition.
        /// Children not named by a field hash code are removed, except "record"-marked containers
        /// when keepExistingChildren is true, and the node is detached from its parent.
        /// </summary>
        public Transaction CreateNewTransaction(TransformRecordDefinition recordDefinition, Transaction sourceTransaction, Boolean keepExistingChildren)
        {
            String recordId = recordDefinition.RecordId;
            ExceptionExtensions.Check<TransformDataException>(recordDefinition.HashCode == sourceTransaction.Definition.HashCode, TransformDataRsrc.TRAN_FCTRY_SRC_DIFF_FROM_REQUESTED, sourceTransaction.TransactionId, recordId);

            var validFieldHashNodes = recordDefinition.FieldHashCodes();
            var recordDataNode = sourceTransaction.Data;

            // Nodes are collected first and deleted after the loop, so the ChildNodes enumeration
            // does not change while it runs.
            var removingChildNodes = new List<XmlNode>();
            foreach( XmlNode childNode in recordDataNode.ChildNodes ) {
                // "record"-marked children are nested-record containers of the kind
                // InsertTransactionIntoNode creates.
                if(keepExistingChildren && childNode.Attributes.GetNamedItem("record") != null) { continue; }
                if (!validFieldHashNodes.Contains(childNode.Name)) {
                    removingChildNodes.Add(childNode);
                }
            }

            removingChildNodes.ForEach( node => { node.DeleteNode(); } );
            
            if(recordDataNode.ParentNode != null) 
            { 
                recordDataNode.DeleteNode();
            }
            
            if (_accessMaps.ContainsKey(recordId)) {
                return new Transaction(recordDefinition, recordDataNode, _accessMaps[recordId], _configurationService );
            }
            return new Transaction(recordDefinition, recordDataNode, _configurationService);
        }

        /// <summary>
        /// Builds the record from the static cache. When requested, the record must be the
        /// transform's top record and is inserted into a new standalone DATA document, so the
        /// returned transaction's data then belongs to that document.
        /// </summary>
        private static Transaction CreateTransaction(TransformRecordDefinition recordDefinition, Boolean createTopTransactionStructure, XmlHelper helper, ConfigurationServices configurationServices)
        {
            Transaction transaction = CreateTransaction(recordDefinition, helper, configurationServices);

            if (createTopTransactionStructure)
            {
                if ((recordDefinition.RecordId != recordDefinition.TransformDefinition.TopRecordDefinition.RecordId) & createTopTransactionStructure)
                {
                    throw new TransformDataException(TransformDataRsrc.TRAN_FCTRY_TRAN_CREATE_REC_DEF_NOT_TOP_PARENT);
                }
                // The insert may import the record node into the new document, and it repoints
                // transaction.Data to the inserted node.
                TransactionFactory.InsertTransaction(TransactionFactory.CreateTransactionStructure(), transaction);
            }

            return transaction;
        }

        public static Transaction CreateTransaction(TransformRecordDefinition recordDefinition, String recordName, ConfigurationServices configurationServices)
        {
            // recordName is checked only after the transaction is built; a null or empty name
            // throws ArgumentNullException.
            Transaction transaction = CreateTransaction(recordDefinition, new XmlHelper(), configurationServices);
            if (String.IsNullOrEmpty(recordName)) { throw new ArgumentNullException("recordName"); }

            AttributeHelper attrHelper = new AttributeHelper(transaction.Data);
            // The name is stored as an attribute on the new RECORD node.
            attrHelper.SetAttribute( GlobalResources.XML_ATTR_FLD_NAME, recordName );

            return transaction;
        }

        /// <summary>
        /// Inserts the data portion of the child transaction into the parent transaction.  Transactions must
        /// already be constructed. 
        /// </summary>
        public static void InsertTransaction(Transaction parent, Transaction child)
        {
            String childTransactionId = child.Definition.RecordId;
            // The child's record id must pass the parent definition's IsRecordImmediateSibling
            // check, or a TransformDataException naming both ids is thrown.
            if (!parent.Definition.IsRecordImmediateSibling(childTransactionId))
            {
                throw new TransformDataException(String.Format(TransformDataRsrc.TRAN_FCTRY_CHILD_IS_NOT_SIBLING, childTransactionId, parent.Definition.RecordId));
            }

            XmlNode parentDataNode = parent.Data;
            TransactionFactory.InsertTransactionIntoNode(child, childTransactionId, parentDataNode);
        }

        /// <summary>
        /// Inserts the data portion of the child transaction into the parent context.  Transactions must
        /// already be constructed. 
        /// </summary>
        public static void InsertTransaction(TransactionContext parentContext, Transaction child)
        {
            String childTransactionId = child.Definition.RecordId;
            // No relationship check is made here; the child is placed directly under the context
            // node.
            TransactionFactory.InsertTransactionIntoNode(child, childTransactionId, parentContext.Context);
        }


        /// <summary>
        ///  For top level nodes.  This will insert a transaction into the /DATA portion
        ///  of the XmlDocument. 
        /// </summary>
        public static void InsertTransaction(XmlDocument dataDoc, Transaction transaction)
        {
            String transactionId = transaction.Definition.RecordId;
            // Only the transform's top record may be inserted at document level.
            if (transaction.Definition.TransformDefinition.TopRecordDefinition.RecordId != transactionId)
            {
                throw new TransformDataException(TransformDataRsrc.TRAN_FCTRY_TRAN_NOT_TOP);
            }

            // The record goes under the document's /DATA root element, such as the one
            // CreateTransactionStructure produces.
            XmlNode dataNode = dataDoc.SelectSingleNode("/DATA");
            TransactionFactory.InsertTransactionIntoNode(transaction, transactionId, dataNode);
        }

        /// <summary>
        /// Finds or creates, under parentNode, the container named by the record hash code and
        /// marked with a "record" attribute, then appends the transaction's RECORD node to it.
        /// Repeated inserts of one record type under the same parent share a single container.
        /// </summary>
        private static void InsertTransactionIntoNode(Transaction transaction, String transactionId, XmlNode parentNode)
        {
            try
            {
                // construct the parent node
                String recHashCode = transaction.Definition.HashCode;
                XmlNode dataNode = null;
                foreach (XmlNode childNode in parentNode)
                {
                    // A same-named element without the "record" marker is ignored, and a new
                    // container is created beside it.
                    if (childNode.Name == recHashCode && childNode.Attributes.GetNamedItem("record") != null)
                    {
                        dataNode = childNode;
                        break;
                    }
                }
                if (dataNode == null)
                {
                    var helper = new XmlHelper(parentNode);
                    dataNode = helper.GenerateNode(recHashCode);
                    var dataNodeAttrHelper = new AttributeHelper(dataNode);
                    dataNodeAttrHelper.SetAttribute("record", String.Empty);
                    dataNode.InsertNode(parentNode);
                }

                // construct the data, insert it
                XmlNode tranData = transaction.Data;
                // A node from another XmlDocument cannot be inserted directly; ImportNode makes a
                // deep copy owned by the target document.
                if (!dataNode.OwnerDocument.Equals(tranData.OwnerDocument))
                {
                    tranData = dataNode.OwnerDocument.ImportNode(tranData, true);
                }
                tranData.InsertNode(dataNode);
                // transaction.Data is repointed to the inserted node, so later edits through the
                // transaction reach the tree.
                transaction.Data = tranData;
            }
            catch (Exception e)
            {
                // The wrapped exception carries only the original message after a line break; the
                // original exception is not attached.
                throw new TransformDataException((String.Format(TransformDataRsrc.TRAN_FCTRY_INSERT_ERR, Environment.NewLine, e.Message)));
            }

        }


        /// <summary>
        ///  Clears any internally cached transaction record structures.  Use this cautiously, since 
        ///  it may lock for an extended period while the remaining transactions complete, preventing
        ///  any adiditional transactions from being opened during that time.
        ///  
        /// </summary>
        public static void Reset()
        {
            // Only the static cache is cleared; templates in factory instance caches remain.
            using (new WriteLock(_createTransactionLock)) {
                _transactionStaticCache.Clear();
            }
        }
        private static String ConstructCacheKey(TransformRecordDefinition recDef)
        {
            // Builds the key as prefix, transform id and record id joined by dashes. For example,
            // job "J1", transform "T" and record "R" give "J1-T-R"; without a job definition,
            // NULL_JOB_ID is the prefix.
            TransformDefinition tfmDef = recDef.TransformDefinition;
            String prefix = (tfmDef.JobDefinition != null) ? tfmDef.JobDefinition.JobId : NULL_JOB_ID;
            return String.Concat(prefix, "-", tfmDef.TransformId, "-", recDef.RecordId);
        }

        /// <summary>
        /// Describes one registered field selection. FieldCount is the record's total field count
        /// and ValueCount the number of selected fields. FieldHashes lists the selected hash codes
        /// in record order, and FieldHashAccessMap maps each of them to its position in the
        /// requested list.
        /// </summary>
        internal class AccessMapStrategy
        {
            readonly Int32 _fldCnt;
            readonly Dictionary<String, Int32> _fieldHashMap;
            String[] _fieldHashes;

            internal AccessMapStrategy(Int32 totalFieldCount, String[] fieldHashes, Int32[] resultOrder)
            {
                ValueCount = fieldHashes.Length;
                _fldCnt = totalFieldCount;
                _fieldHashes = fieldHashes;
                _fieldHashMap = new Dictionary<String, Int32>(fieldHashes.Length);
                for(var i = 0; i < fieldHashes.Length; i++) {
                    // With resultOrder null, the record-order index already equals the requested
                    // position; otherwise the position comes from resultOrder. For the [C,A]
                    // request this gives hA→1 and hC→0.
                    _fieldHashMap.Add(fieldHashes[i], (resultOrder == null) ? i : resultOrder[i]);
                }
            }
            public Int32 FieldCount {
                get { return _fldCnt; }
            }
            public Int32 ValueCount { get; private set;}
            public String[] FieldHashes {
                get { return _fieldHashes; }
            }
            public Dictionary<String, Int32> FieldHashAccessMap {
                get { return _fieldHashMap; }
            }
        }
    }
}
