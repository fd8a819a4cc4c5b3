/*
 * Walks an XML tree of transform records as a cursor. Each record-group element, named by a record
 * definition's hash code, holds record nodes. The iterator moves forward through one group at a
 * time, and a stack of saved levels lets it step down into child groups and back up again. Forward
 * movement uses a forward-only enumerator over the group's child nodes, so every backward or
 * absolute move resets that enumerator and replays Read from before the first record. MoveChild
 * and MoveParent push and pop IteratorRecordState snapshots, and IteratorState captures the whole
 * stack so the restoring constructor can rebuild an iterator from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform {
    public class TransactionIterator {
        private readonly TransformDefinition _tfmDef;

        /// <summary>
        /// Saved levels above the current one, with the level MoveParent returns to on top. When
        /// the iterator moves above the entry level, PopState pushes the level being left, so a
        /// later MoveChild can return to it.
        /// </summary>
        private readonly Stack<IteratorRecordState> _nodeState;
        /// <summary>
        /// Set when the transform defines no records or there is no data node. Read, MoveChild,
        /// MoveParent, Reset and the child counts then return early.
        /// </summary>
        private bool _emptyDataset;
        /// <summary>
        /// Set by MoveParent when it climbs above the entry level at depth 1. While it is set,
        /// Count is 1, Read and MovePrevious return false, and the other moves throw.
        /// </summary>
        private bool _hasMovedToUpperParent;
        private string _entryTranId;
        /// <summary>
        /// Starts at 1 for the entry level, rises with each PushState and falls with each PopState.
        /// A value of 0 means the iterator sits above the entry level, and PushState refuses to go
        /// past 64.
        /// </summary>
        private int _transactionDepth;
        private XmlNode _current;
        private string _currentTransactionId;
        private XmlNode _data;
        private XmlNodeList _nodeWorkingSet;
        private IEnumerator _enumerator;
        /// <summary>
        /// -1 means before the first record (BOF); each successful Read adds one.
        /// </summary>
        private int _position;
        private bool _isEoF;
        /// <summary>
        /// Filled once per level by CacheCount. The count is taken before any deletion, so Count
        /// subtracts _deletedCount from it.
        /// </summary>
        private int _cachedCount;
        private int _deletedCount;
        private bool _hasCachedCount;
        /// <summary>
        /// True when the entry node is itself a single element named RECORD. That level then has
        /// exactly one record and no enumerator.
        /// </summary>
        private bool _entryNodeIsTransaction;
        /// <summary>
        /// Access maps keyed by transaction id. Item indexes this with the current id, so an id
        /// that is not a key makes the lookup throw.
        /// </summary>
        private Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> _accessMaps;
        private bool _hasAccessMap;
        private ConfigurationServices _configurationServices;

        public TransactionIterator(XmlNode data, TransformDefinition transformDef, ConfigurationServices configurationServices)
          : this(data, transformDef, null, configurationServices) {
        }

        public TransactionIterator(XmlNodeList resultSet, TransformDefinition transformDef, ConfigurationServices configurationServices)
          : this(resultSet, transformDef, null, configurationServices) {
        }

        /// <summary>
        /// Rebuilds an iterator from a snapshot taken by State. The reversed array handed to the
        /// Stack constructor restores the original stack order. PopAndRestoreState then takes the
        /// top entry, which is the level that was current at snapshot time, and replays moves to
        /// reposition its enumerator.
        /// </summary>
        public TransactionIterator(IteratorState state, ConfigurationServices configurationServices)
        {
            _tfmDef = state.TransformDefinition;
            _accessMaps = state.AccessMaps;
            _hasAccessMap = _accessMaps != null;
            _emptyDataset = state.Empty;
            _hasMovedToUpperParent = state.HasMovedUpper;
            _entryTranId = state.EntryRecordId;
            _transactionDepth = state.TransactionDepth;
            _configurationServices = configurationServices;

            var arrayStack = new IteratorRecordState[state.StackState.Count];
            state.StackState.CopyTo(arrayStack, 0);
            _nodeState = new Stack<IteratorRecordState>(Enumerable.Reverse(arrayStack));

            PopAndRestoreState();
        }

        /// <summary>
        /// Starts at the given node, which may be an XML document, a record-group element or a
        /// single RECORD element. InitialiseCurrentTransaction works out which one it is and sets
        /// the entry transaction id. Upward moves past the entry level are allowed for this form. A
        /// transform with no record definitions makes the iterator empty and at EOF.
        /// </summary>
        internal TransactionIterator(XmlNode data, TransformDefinition transformDef, Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> accessMaps, ConfigurationServices configurationServices) {
            _position = -1;
            _transactionDepth = 1;
            _tfmDef = transformDef;
            _data = data;
            if (_configurationServices == null) {
                _configurationServices = configurationServices;
            }
            _nodeState = new Stack<IteratorRecordState>();
            if (_tfmDef.TransformRecordCount() == 0) {
                _emptyDataset = true;
                _isEoF = true;

            } else {
                AllowMoveToUpperParent = true;
                InitialiseCurrentTransaction();
            }
            
            // A single-record entry needs no working set; otherwise Read enumerates the group's
            // child nodes.
            if (!_entryNodeIsTransaction) {
                if (_data != null) {
                    _nodeWorkingSet = _data.ChildNodes;
                    ResetForwardOnlyEnumerator();
                } else {
                    _emptyDataset = true;
                    _isEoF = true;
                }
            }

            _accessMaps = accessMaps;
            _hasAccessMap = _accessMaps != null;
        }

        /// <summary>
        /// Starts from a result set of record nodes. The first node gives the entry transaction id,
        /// and its parent becomes the data node; an empty set leaves both null. Moving above the
        /// entry level is not allowed for this form.
        /// </summary>
        internal TransactionIterator(
            XmlNodeList resultSet,
            TransformDefinition transformDef,
            Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> accessMaps,
            ConfigurationServices configurationServices)
        {
            _position = -1;
            _transactionDepth = 1;
            _tfmDef = transformDef;
            _nodeWorkingSet = resultSet;
            _configurationServices = configurationServices;
            if (_nodeWorkingSet.Count > 0) {
                _entryTranId = RecordTransactionId(_nodeWorkingSet[0]);
                _currentTransactionId = _entryTranId;
                _data = _nodeWorkingSet[0].ParentNode;
            }
            AllowMoveToUpperParent = false;
            InitialiseCurrentTransaction();
            _nodeState = new Stack<IteratorRecordState>();
            ResetForwardOnlyEnumerator();

            _accessMaps = accessMaps;
            _hasAccessMap = _accessMaps != null;
        }

        /// <summary>
        /// EOF also holds whenever Count is 0, so an empty group is at EOF even before any Read.
        /// </summary>
        public bool EOF => _isEoF || Count == 0;

        public bool BOF => _position < 0;

        public bool AllowMoveToUpperParent { get; set; }

        public XmlNode CurentXmlNode => _current;

        internal XmlNode DataNode => _data;

        internal XmlNodeList WorkingSet => _nodeWorkingSet;

        /// <summary>
        /// After a move above the entry level, the parent record is the only one visible, so Count
        /// is 1. Otherwise, for example, a group of 5 nodes with 2 deleted gives 3.
        /// </summary>
        public int Count {
            get {
                if (_hasMovedToUpperParent) {
                    return 1;
                }
                CacheCount();
                return _cachedCount - _deletedCount;
            }
        }

        public TransactionContext Context => new TransactionContext(_current);

        public string CurrentRecordId => _currentTransactionId;

        /// <summary>
        /// Each read of this property builds a fresh snapshot of the whole stack.
        /// </summary>
        public IteratorState State => new IteratorState(this);

        /// <summary>
        /// Removes the current record from the document and leaves the cursor on the record before
        /// it, so the next Read lands on the record that followed the deleted one. CacheCount runs
        /// before the removal so the cached count still includes the node, and _deletedCount then
        /// takes it off. Example: the current node is the third child at position 2; its two
        /// previous siblings mean two Reads after the reset, ending on the second child, and
        /// position becomes 1.
        /// </summary>
        public void Delete()
        {
            if (_current.ParentNode != null) {
                int oldPosition = _position;
                // The records before the deleted one are counted from the node itself, because after
                // MoveFirst the position runs one ahead of the enumerator.
                int previousRecords = 0;
                for (XmlNode previous = _current.PreviousSibling; previous != null; previous = previous.PreviousSibling) {
                    previousRecords++;
                }
                CacheCount();
                XmlHelper.DeleteNode(_current);
                _deletedCount++;
                // A single-record entry has no enumerator to rebuild; only the counts change.
                if (_entryNodeIsTransaction) {
                    return;
                }
                // The node list has changed, so a fresh enumerator is made before the replay.
                ResetForwardOnlyEnumerator();
                //  Move back to the record before the deleted one, which takes the position before
                for (int i = 0; i < previousRecords; i++) {
                    Read();
                }
                _position = oldPosition - 1;
            }
        }

        /// <summary>
        /// Builds a Transaction for the current node from the record definition of the current
        /// transaction id. It throws at BOF or EOF, so Read or MoveFirst must have run first.
        /// </summary>
        public Transaction Item() {
            if (!EOF && !BOF) {
                Dictionary<int, TransactionFactory.AccessMapStrategy> accessMap = _hasAccessMap ? _accessMaps[_currentTransactionId] : null;
                return new Transaction(_tfmDef.RecordDefById(_currentTransactionId), _current, accessMap, _configurationServices);
            }
            throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_BOF_EOF);
        }

        /// <summary>
        /// Moves by repeated Read. With fromCurrent false, positions is the number of Reads from
        /// before the first record, so Move(3, false) ends at position 2. A forward relative move
        /// reads on from where the cursor stands. A backward relative move becomes an absolute
        /// count: at position 4, Move(-2, true) becomes 4 - 2 + 1 = 3 Reads, ending at position 2.
        /// </summary>
        public void Move(int positions, bool fromCurrent) {
            if (_hasMovedToUpperParent) {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_UPPER_PARENT);
            }
            if (_entryNodeIsTransaction) {
                return;
            }
            // An absolute move cannot be negative, and a relative move cannot go before position
            // 0.
            if ((positions < 0 && !fromCurrent) || (fromCurrent && _position + positions < 0) ){
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_BOF_EOF);
            }
            var errorPosition = _position;
            try {
                if (!fromCurrent || positions < 0) {
                    if (positions < 0) {
                        positions = _position + positions + 1;
                    }
                    _position = -1;
                    ResetForwardOnlyEnumerator();
                }
                for (var i = 0; i < positions; i++) {
                    if (!Read()) {
                        throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_BOF_EOF);
                    }
                }
            }
            catch (System.Exception) {
                // On any failure the cursor is rebuilt. Starting from -1, the loop runs
                // errorPosition + 1 Reads, putting the cursor back at errorPosition, and then the
                // exception is rethrown.
                ResetForwardOnlyEnumerator();
                _position = -1;
                for (var i = _position; i < errorPosition; i++) {
                    Read();
                }
                throw;
            }
        }

        /// <summary>
        /// Sets position to 0 and makes the group's first child current, but leaves the enumerator
        /// before the first record. A following Read therefore returns that same first child and
        /// sets position to 1. For a single-record entry, the entry node itself becomes current.
        /// </summary>
        public void MoveFirst() {
            if (_hasMovedToUpperParent) {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_UPPER_PARENT);
            }
            _position = 0;
            _isEoF = false;
            if (_entryNodeIsTransaction) {
                _current = _data;
                return;
            }
            // Position was just set to 0, so BOF is false here and only an empty group (Count 0)
            // throws.
            if(EOF || BOF) {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_BOF_EOF);
            }

            ResetForwardOnlyEnumerator();
            _current = _data.FirstChild;
        }

        /// <summary>
        /// Reads until Read fails, leaving the last record current with EOF set.
        /// </summary>
        public void MoveLast() {
            if (_hasMovedToUpperParent) {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_UPPER_PARENT);
            }
            do {
            } while (Read());
        }

        /// <summary>
        /// Advances one record. After a move above the entry level, or on an empty dataset, it
        /// returns false without changing state. A single-record entry yields its node once, moving
        /// from position -1 to 0, and then reports EOF.
        /// </summary>
        public bool Read() {
            if (_hasMovedToUpperParent) {
                return false;
            }
            if (_emptyDataset) {
                return false;
            }
            if (_entryNodeIsTransaction) {
                if (_position < 0) {
                    _current = _data;
                    _position++;
                    return true;
                }
                _isEoF = true;
                return false;
            }
            if (_enumerator.MoveNext()) {
                _current = (XmlNode) _enumerator.Current;
                _position++;
                _isEoF = false;
                return true;  
            }
            _isEoF = true;
            return false;
        }

        /// <summary>
        /// Steps back by resetting and replaying Reads, because the enumerator only goes forward.
        /// At the entry transaction, oldPosition Reads land on oldPosition - 1: from position 2,
        /// two Reads end on the second record at position 1. At a child level, where MoveFirst left
        /// position one ahead of the enumerator, oldPosition - 1 Reads are used: from position 2,
        /// one Read ends on the first record at position 0.
        /// </summary>
        public bool MovePrevious() {
            if (_hasMovedToUpperParent) {
                return false;
            }
            if (_position <= 0 || _entryNodeIsTransaction) {
                return false;
            }
            var oldPosition = _position;
            _position = -1;
            ResetForwardOnlyEnumerator();
            var newMovements = _currentTransactionId == _entryTranId ? oldPosition : oldPosition - 1;
            for (var i = 0; i < newMovements; i++) {
                Read();
            }
            return true;
        }

        /// <summary>
        /// Steps into the current record's child group named by the given record's hash code. It
        /// returns false when the record id is unknown, the group is missing or the group has no
        /// children. PushState saves the current level first. Otherwise the child group becomes the
        /// working set, the counts are cleared, and MoveFirst puts the cursor on its first record.
        /// In both branches the current transaction id becomes the argument.
        /// </summary>
        public bool MoveChild(string transactionId) {
            int originalPosition = _position;
            bool success = false;
            try {
                if (_emptyDataset) {
                    return false;
                }
                XmlNode child = _tfmDef.HasRecord(transactionId) ? _current[_tfmDef[transactionId].HashCode] : null;
                if (child == null || !child.HasChildNodes) {
                    return false;
                }
                PushState();
                // After MoveParent has climbed above the entry level, depth is 0 here. PushState
                // has just restored the saved entry level and brought depth to 1, and only in that
                // case is the flag cleared.
                if (AllowMoveToUpperParent && _hasMovedToUpperParent) { // Only if this is the parent transaction
                    if (_transactionDepth == 1) {
                        _hasMovedToUpperParent = false;
                    }
                }
                else {
                    _data = child;
                    _nodeWorkingSet = _data.ChildNodes;
                    _enumerator = _nodeWorkingSet.GetEnumerator();
                    _cachedCount = 0;
                    _deletedCount = 0;
                    _hasCachedCount = false;
                    _entryNodeIsTransaction = false;
                    success = true;
                    MoveFirst();
                }
                _currentTransactionId = transactionId;
                return true;
            }
            catch (System.Exception) {
                // Any failure rolls back. If the data node had already been switched, GetParent
                // gives back the group holding the current record. PopState then restores the
                // saved level, and the original position is put back.
                if (success) {
                    _data = GetParent();
                }
                PopState();
                _position = originalPosition;
                return false;
            }
        }

        /// <summary>
        /// Like MoveChild(string), but picks the child group by its index among the current
        /// record's children that carry a record attribute. The transaction id is taken from the
        /// first node of that group. An index past the end fails the check, and the method returns
        /// false.
        /// </summary>
        public bool MoveChild(int index) {
            int originalPosition = _position;
            bool success = false;
            try {
                if (_emptyDataset) {
                    return false;
                }
                PushState();
                if (AllowMoveToUpperParent && _hasMovedToUpperParent) { // Only if this is the parent transaction
                    if (_transactionDepth == 1) {
                        _hasMovedToUpperParent = false;
                    }
                }
                else {
                    XmlNodeList recordChildren = _current.SelectNodes("*[@record]");
                    ExceptionExtensions.Check<InvalidIteratorMoveException>(recordChildren.Count > index, TransformDataRsrc.TRANSACTION_ITR_TRN_IDX_OUT_OF_BOUNDS, index);
                    _data = recordChildren[index];
                    _nodeWorkingSet = _data.ChildNodes;
                    _enumerator = _nodeWorkingSet.GetEnumerator();
                    _cachedCount = 0;
                    _deletedCount = 0;
                    _hasCachedCount = false;
                    _entryNodeIsTransaction = false;
                    success = true;
                    MoveFirst();
                    _currentTransactionId = RecordTransactionId(_nodeWorkingSet[0]);
                }
                return true;
            }
            catch (System.Exception) {
                if (success) {
                    _data = GetParent();
                }
                PopState();
                _position = originalPosition;
                return false;
            }
        }

        /// <summary>
        /// Climbs one level. Within nested levels it restores the saved parent level. At depth 1
        /// with upper moves allowed, it sets the upper-parent flag, and PopState makes the parent
        /// record the single current record while saving the entry level on the stack. Throws when
        /// HasParent is false.
        /// </summary>
        public void MoveParent()
        {
            if (_emptyDataset) {
                return;
            }
            if (!HasParent()) {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_ITR_CANNOT_MOVE_PARENT);
            }
            if (AllowMoveToUpperParent && _transactionDepth == 1) {
                _hasMovedToUpperParent = true;
            }
            PopState();
        }

        public int  ChildTransactionCount(string transactionId) {
            if (_emptyDataset) {
                return 0;
            }
            if (!_tfmDef.HasRecord(transactionId)) {
                throw new InvalidIteratorMoveException(string.Format(TransformDataRsrc.TRANSACTION_ITR_INVALID_REC_ID, transactionId));
            }
            return _current.SelectNodes($"{GenerateRecordsXPath(_tfmDef[transactionId])}/*").Count;
        }

        /// <summary>
        /// The index selects among the child record definitions of the current transaction's
        /// definition. It is range-checked against the transform's total record count.
        /// </summary>
        public int ChildTransactionCount(int index) {
            if (_emptyDataset) {
                return 0;
            }
            if (index < 0 || index >= _tfmDef.TransformRecordCount()) {
                throw new InvalidIteratorMoveException(string.Format(TransformDataRsrc.TRANSACTION_ITR_TRN_IDX_OUT_OF_BOUNDS, index));
            }
            TransformRecordDefinition recordDef = _tfmDef[_currentTransactionId].ChildrenRecords[index];
            return _current.SelectNodes($"{GenerateRecordsXPath(recordDef)}/*").Count;
        }

        /// <summary>
        /// Counts child groups of any record type, not the records inside them.
        /// </summary>
        public int ChildRecords() {
            if (_emptyDataset) {
                return 0;
            }
            return _current.SelectNodes("*[@record]").Count;
        }

        public bool HasChild(string transactionId) {
            return _tfmDef.HasRecord(transactionId) && ChildTransactionCount(transactionId) > 0;
        }

        public bool HasChild(int index) {
            return ChildTransactionCount(index) > 0;
        }

        public bool IsChildDefined(string transactionId) {
            return _tfmDef.HasRecord(transactionId);
        }

        /// <summary>
        /// With upper moves disallowed, the entry transaction has no parent. Otherwise the group
        /// holding the parent record must exist and must not be the document node. Beyond that,
        /// depth must be above 1 or upper moves must be allowed.
        /// </summary>
        public bool HasParent() {
            if (!AllowMoveToUpperParent && _currentTransactionId == _entryTranId) {
                return false;
            }
            XmlNode parent = GetParent();
            if (parent == null) {
                return false;
            }
            return parent.NodeType != XmlNodeType.Document && (AllowMoveToUpperParent || _transactionDepth > 1);
        }

        /// <summary>
        /// Runs PopState once for each saved level, with the count fixed before the loop starts. It
        /// then sets the cursor before the first record and depth to 0, so the next PushState
        /// restores from the stack instead of saving.
        /// </summary>
        public void Reset()
        {
            if (_emptyDataset) {
                return;
            }
            for (var i = _nodeState.Count; i > 0; i--) {
                PopState();
            }
            _isEoF = false;
            _position = -1;
            _transactionDepth = 0;
            ResetForwardOnlyEnumerator();
        }

        /// <summary>
        /// The data node is a group element, its parent is the owning record, and that record's
        /// parent is the group one level up. The result is null when either link is missing.
        /// </summary>
        private XmlNode GetParent() {
            return _data?.ParentNode?.ParentNode;
        }

        /// <summary>
        /// Works out what kind of entry node was given. A document node is replaced by the top
        /// record definition's group inside the document's last child. An element named RECORD is a
        /// single record, and its parent group's name gives the id. Any other element is taken to
        /// be a group named by its record's hash code. In each case the id is also stored as the
        /// entry id.
        /// </summary>
        private void InitialiseCurrentTransaction() {
            if (_data == null) {
                return;
            }
            if (_data.NodeType == XmlNodeType.Document) {
                TransformRecordDefinition rootDef = _tfmDef.TopRecordDefinition;
                _currentTransactionId = rootDef.RecordId;
                _entryTranId = _currentTransactionId;
                _data = _data.LastChild[rootDef.HashCode];
            }
            else if (_data.Name == "RECORD") {
                // This would be because we started with result set
                _entryNodeIsTransaction = true;
                _currentTransactionId = _tfmDef.RecordDefByHash(_data.ParentNode.Name).RecordId;
                _entryTranId = _currentTransactionId;
            }
            else if (_data != null) {
                _currentTransactionId = _tfmDef.RecordDefByHash(_data.Name).RecordId;
                _entryTranId = _currentTransactionId;
            }
        }

        /// <summary>
        /// Counts once per level: 0 for an empty dataset, 1 for a single-record entry, and
        /// otherwise the node count of the working set. Entering a child level clears the flag, and
        /// restoring a saved level brings back that level's flag.
        /// </summary>
        private void CacheCount() {
            if (!_hasCachedCount) {
                if (_emptyDataset) {
                    _cachedCount = 0;
                }
                else if (_entryNodeIsTransaction) {
                    _cachedCount = 1;
                }
                else {
                    _cachedCount = _nodeWorkingSet.Count;
                }
                _hasCachedCount = true;
            }
        }

        /// <summary>
        /// A node with a record attribute is a group whose name is the hash code. Any other node is
        /// a record, so its parent group's name is used instead.
        /// </summary>
        private string RecordTransactionId(XmlNode node) {
            AttributeHelper attrHelper = new AttributeHelper(node);
            var recordHash = attrHelper.HasAttribute("record") ? node.Name : node.ParentNode.Name;
            return _tfmDef.RecordDefByHash(recordHash).RecordId;
        }

        /// <summary>
        /// Saves the current level before moving down. At depth 0, which follows a move above the
        /// entry level, the saved entry level is popped and restored instead. Depth 64 is the
        /// limit, checked before anything changes.
        /// </summary>
        private void PushState()
        {
            try {
                if (_transactionDepth >= 64) {
                    throw new InvalidIteratorMoveException(string.Format(TransformDataRsrc.TRANSACTION_ITR_TOO_DEEP, 64));
                }
                if (_transactionDepth < 1) {
                    PopAndRestoreState();
                }
                else {
                    _nodeState.Push(GetRecordState());
                }
                _transactionDepth++;
            }
            catch (System.Exception) {
                _transactionDepth--;
                throw;
            }
        }

        /// <summary>
        /// Leaves the current level. At depth 1 or less there is no saved level above, so the
        /// current level is pushed and the parent record becomes the only current record. Position
        /// becomes 0 and the count 1, the working set is dropped, the data node becomes the group
        /// holding that record, and the id becomes the parent record id. Deeper levels restore the
        /// saved parent level instead.
        /// </summary>
        private void PopState() {
            try {
                if (_transactionDepth <= 1) {
                    _nodeState.Push(GetRecordState());
                    _position = 0;
                    _cachedCount = 1;
                    _nodeWorkingSet = null;
                    _enumerator = null;
                    _entryNodeIsTransaction = false;
                    _current = _data.ParentNode;
                    _data = _current.ParentNode;
                    _currentTransactionId = _tfmDef[_currentTransactionId].ParentRecordId;
                }
                else {
                    PopAndRestoreState();
                }
                _transactionDepth--;
            }
            catch (System.Exception) {
                _transactionDepth++;
                throw;
            }
        }

        private IteratorRecordState GetRecordState() {
            return new IteratorRecordState(_position, _isEoF, _entryNodeIsTransaction, _cachedCount, _hasCachedCount, _deletedCount,
                _nodeWorkingSet, _enumerator, _data, _current, _currentTransactionId);
        }

        /// <summary>
        /// Restores every field of the popped level. For a level that came from an IteratorState,
        /// Move replays Reads to reposition the enumerator. At depth 1 or less, position p becomes
        /// p + 1 Reads, landing back on p. Deeper levels use p Reads to match the one-ahead
        /// position left by MoveFirst: depth 2 at position 3 ends on the third record at position
        /// 2. Depth 2 at position 0 gives -1, so one more Read lands on 0.
        /// </summary>
        private void PopAndRestoreState() {
            IteratorRecordState targetState = _nodeState.Pop();
            _position = targetState.Position; 
            _isEoF = targetState.EOF;
            _entryNodeIsTransaction = targetState.EntryIsTransaction;
            _cachedCount = targetState.NodeCount;
            _hasCachedCount = targetState.CachedCount;
            _deletedCount = targetState.DeletedCount;
            _nodeWorkingSet = targetState.WorkingSet;
            _enumerator = targetState.Enumerator;
            _data = targetState.Data;
            _current = targetState.Current;
            _currentTransactionId = targetState.TransactionId;

            if (targetState.HasRestoredFromIteratorState) {
                var currentPosition = _position + (_transactionDepth <= 1 ? 1 : 0);
                Move(currentPosition, false);
                if (_transactionDepth > 1 && _position < 0 && Count > 0) {
                    Move(1, false);
                }
            }
        }

        /// <summary>
        /// Skipped for a single-record entry, or when there is no working set, as after moving
        /// above the entry level.
        /// </summary>
        private void ResetForwardOnlyEnumerator() {
            if (_entryNodeIsTransaction || _nodeWorkingSet == null) {
                return;
            }
            _enumerator = _nodeWorkingSet.GetEnumerator();
            _enumerator.Reset();
        }

        private string GenerateRecordsXPath(TransformRecordDefinition recDef) {
            return $"{recDef.HashCode}[@record]";
        }

        /// <summary>
        /// Snapshot used by the restoring constructor to rebuild an iterator. Each saved level is
        /// copied with its restored flag set, and stack order is kept: CopyTo writes the top first,
        /// so the reversed array is pushed bottom first. The current level is pushed last, so it
        /// ends up on top.
        /// </summary>
        public class IteratorState {
            internal IteratorState(TransactionIterator iterator) {
                TransformDefinition = iterator._tfmDef;
                AccessMaps = iterator._accessMaps;
                Empty = iterator._emptyDataset;
                HasMovedUpper = iterator._hasMovedToUpperParent;
                EntryRecordId = iterator._entryTranId;
                TransactionDepth = iterator._transactionDepth;

                IteratorRecordState[] arrayNodeState = new IteratorRecordState[iterator._nodeState.Count];
                iterator._nodeState.CopyTo(arrayNodeState, 0);

                var stack = new Stack<IteratorRecordState>();
                foreach( IteratorRecordState recState in Enumerable.Reverse(arrayNodeState)) {
                    stack.Push(new IteratorRecordState(recState, true));
                }
                var targetState = iterator.GetRecordState();
                stack.Push(new IteratorRecordState(targetState, true));
                StackState = stack;
            }

            internal TransformDefinition TransformDefinition { get; }

            internal Stack<IteratorRecordState> StackState { get; }

            internal bool Empty { get; }
            internal bool HasMovedUpper { get; }
            internal string EntryRecordId { get; }

            internal int TransactionDepth { get; }

            internal Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> AccessMaps { get; }
        }

        /// <summary>
        /// Snapshot of one level: cursor position, EOF flag, count cache, deletions, working set,
        /// enumerator, data node, current node and transaction id.
        /// </summary>
        public class IteratorRecordState {
            internal IteratorRecordState(
                int position,
                bool eof,
                bool entryIsTransaction,
                int count,
                bool cachedCount,
                int deletedCount,
                XmlNodeList workingSet,
                IEnumerator enumerator,
                XmlNode data,
                XmlNode current,
                string transactionId) {

                Position = position;
                EOF = eof;
                EntryIsTransaction = entryIsTransaction;
                NodeCount = count;
                CachedCount = cachedCount;
                DeletedCount = deletedCount;
                WorkingSet = workingSet;
                Enumerator = enumerator;
                Data = data;
                Current = current;
                TransactionId = transactionId;
            }

            /// <summary>
            /// Copies a level and records whether it came from an IteratorState, which makes
            /// PopAndRestoreState replay moves when the level is restored.
            /// </summary>
            internal IteratorRecordState(IteratorRecordState state, bool hasRestoredFromState) {

                Position = state.Position;
                EOF = state.EOF;
                EntryIsTransaction = state.EntryIsTransaction;
                NodeCount = state.NodeCount;
                CachedCount = state.CachedCount;
                DeletedCount = state.DeletedCount;
                WorkingSet = state.WorkingSet;
                Enumerator = state.Enumerator;
                Data = state.Data;
                Current = state.Current;
                TransactionId = state.TransactionId;
                HasRestoredFromIteratorState = hasRestoredFromState;
            }

            public int Position { get; set; }
            public bool EOF { get; }
            public bool EntryIsTransaction { get; }
            public bool HasRestoredFromIteratorState { get; }

            public int NodeCount { get; }
            public bool CachedCount { get; }
            public int DeletedCount { get; }
            public XmlNodeList WorkingSet { get; }
            public IEnumerator Enumerator { get; }
            public XmlNode Data { get; }
            public XmlNode Current { get; }
            public string TransactionId { get; }
        }
    }
}
