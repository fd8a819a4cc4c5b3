using Newtonsoft.Json.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Enables building of TransactionIterator objects whose contents have been filtered according to some criteria.
    /// </summary>
    public class TransactionSelector
    {
        private readonly XmlNode _data;
        private readonly TransformDefinition _tfmDef;
        private readonly TransactionSelectorStringBuilder _transactionSelectBuilder;
        private bool _allowMoveToUpperParent;
        private TransactionContext _context;
        private TransactionIterator _iterator;
        private bool _iteratorOpen;
        private readonly XmlNodeList _workingSet;
        private bool _selectionFromNodeSet = false;
        private int _currentPosition;

        private IEnumerable<XmlNode> _workingSetEnumerable = null;

        private Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> _accessMaps;
        private ConfigurationServices _configurationServices;

        /// <summary>
        /// Selects from a whole document. Searches are built as paths from the DATA root.
        /// </summary>
        internal TransactionSelector(XmlDocument data, TransformDefinition tfmDef, Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> accessMaps, ConfigurationServices configurationServices)
        {
            _tfmDef = tfmDef;
            _data = data;
            _transactionSelectBuilder = new TransactionSelectorStringBuilder(tfmDef);
            _accessMaps = accessMaps;
            _configurationServices = configurationServices;
        }

        /// <summary>
        /// Selects from an existing iterator's working set. AddSearch is refused here, and only
        /// paging by PageSize applies.
        /// </summary>
        internal TransactionSelector(TransactionIterator iterator, TransformDefinition tfmDef, Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> accessMaps)
        {
            _tfmDef = tfmDef;
            _workingSet = iterator.WorkingSet;
            _selectionFromNodeSet = true;
            _transactionSelectBuilder = new TransactionSelectorStringBuilder(tfmDef);
            _accessMaps = accessMaps;
        }

        /// <summary>
        /// Selects relative to a context node. The builder works out the node's record id and
        /// builds paths from there.
        /// </summary>
        internal TransactionSelector(TransactionContext context, TransformDefinition tfmDef, Dictionary<string, Dictionary<int, TransactionFactory.AccessMapStrategy>> accessMaps, ConfigurationServices configurationServices)
        {
            _tfmDef = tfmDef;
            _data = context.Context;
            _context = context;
            _transactionSelectBuilder = new TransactionSelectorStringBuilder(tfmDef, context);
            _accessMaps = accessMaps;
            _configurationServices = configurationServices;
        }

        /// <summary>
        /// Gets the current state of the transaction selector.
        /// </summary>
        public TransactionSelectorState State
        {
            get
            {
                if (!_iteratorOpen)
                {
                    return TransactionSelectorState.Closed;
                }
                else
                {
                    return TransactionSelectorState.Open;
                }
            }

        }

        /// <summary>
        /// Is the transaction selector at the end of its collection of selected transactions? True if no transactions available.
        /// </summary>
        public bool EOF
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.EOF;
            }
        }

        /// <summary>
        /// /// Gets whether the transaction selector is at the beginning of its collection of selected transactions. True if no transactions available.
        /// </summary>
        public bool BOF
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.BOF;
            }
        }

        /// <summary>
        /// Gets the current frame of the iterator. Two iterators with the same context are said to be compatible with one another.
        /// </summary>
        public TransactionContext Context
        {
            // Reads _iterator without the open check, so this returns null before Open and after
            // Close.
            get
            {
                return _iterator.Context;
            }
        }

        /// <summary>
        /// Null until Open succeeds and again after Close.
        /// </summary>
        public TransactionIterator Iterator
        {
            get
            {
                return _iterator;
            }
        }

        /// <summary>
        /// Gets the number of available transactions in the open selector.
        /// </summary>
        public int Count
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.Count;
            }
        }

        /// <summary>
        /// Gets ors sets whether upward movement from a child to parent transaction is allowed.
        /// </summary>
        public bool AllowMoveToUpperParent
        {
            get { return _allowMoveToUpperParent; }
            set { _allowMoveToUpperParent = value; }
        }

        /// <summary>
        /// Gets the current query string representing the selection criteria.
        /// </summary>
        public string CurrentQuery
        {
            get
            {
                return _transactionSelectBuilder.XPath;
            }
        }

        /// <summary>
        /// Gets or sets the RecordId of the transaction that will be returned from this selection.
        /// </summary>
        public string ReturnTransaction
        {
            get
            {
                return _transactionSelectBuilder.ReturnTransaction;
            }
            set
            {
                _transactionSelectBuilder.ReturnTransaction = value;
            }
        }

        /// <summary>
        /// Gets the transaction indicated by the TransactionIndex property, or null if there are none.
        /// </summary>
        public Transaction Item
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.Item();
            }
        }

        /// <summary>
        /// Gets the record ID of the current transaction.
        /// </summary>
        public string CurrentRecordId
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.CurrentRecordId;
            }
        }

        /// <summary>
        /// Gets the number of child transactions for the current transaction.
        /// </summary>
        public int ChildRecords
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.ChildRecords();
            }
        }

        /// <summary>
        /// Gets whether the current transaction has a parent transaction.
        /// </summary>
        public bool HasParent
        {
            get
            {
                CheckIteratorOpen();
                return _iterator.HasParent();
            }
        }

        /// <summary>
        /// Moves the index by the specified number of transactions.
        /// </summary>
        /// <param name="positions">The number of transactions to move.</param>
        /// <param name="fromCurrent">If true the move is relative to the beginning of the current transaction list (result of last search),
        /// otherwise the number of transactions moved is relative to the beginning of the current transaction list if the supplied number of transactions is negative.</param>
        public void Move(int positions, bool fromCurrent)
        {
            CheckIteratorOpen();
            _iterator.Move(positions, fromCurrent);
        }

        /// <summary>
        /// Moves the index to the first transaction.
        /// </summary>
        public void MoveFirst()
        {
            CheckIteratorOpen();
            _iterator.MoveFirst();
        }
        /// <summary>
        /// Moves the index to the last transaction.
        /// </summary>
        public void MoveLast()
        {
            CheckIteratorOpen();
            _iterator.MoveLast();
        }

        /// <summary>
        /// Moves the transaction index forward by one.
        /// </summary>
        /// <returns></returns>
        public bool Read()
        {
            CheckIteratorOpen();
            return _iterator.Read();
        }

        /// <summary>
        /// Moves the transaction index back by one.
        /// </summary>
        /// <returns></returns>
        public bool MovePrevious()
        {
            CheckIteratorOpen();
            return _iterator.MovePrevious();
        }

        /// <summary>
        /// Moves interest to a child transaction of the current transaction, with the specified Id.
        /// </summary>
        /// <param name="recordId">RecordId of child transaction.</param>
        /// <returns>True if the child exists otherwise false.</returns>
        public bool MoveChild(string recordId)
        {
            CheckIteratorOpen();
            return _iterator.MoveChild(recordId);
        }

        public bool MoveChild(int id)
        {
            CheckIteratorOpen();
            return _iterator.MoveChild(id);
        }

        /// <summary>
        /// Moves to the parent transaction of the current transaction. Throws TransactionMoveException if already on uppermost parent.
        /// </summary>
        public void MoveParent()
        {
            CheckIteratorOpen();
            _iterator.MoveParent();
        }

        /// <summary>
        /// Gets the number of immediate child transaction for the transaction specified by the supplied recordId.
        /// </summary>
        /// <param name="recordId">Child Record Id to count for.</param>
        /// <returns>The number of child transactions, or 0 if none are available.</returns>
        public int ChildTransactionCount(string recordId)
        {
            CheckIteratorOpen();
            return _iterator.ChildTransactionCount(recordId);
        }

        /// <summary>
        /// Gets the number of immediate child transaction for the transaction specified by the supplied recordId.
        /// </summary>
        /// <param name="recordId">Child Record Id to count for.</param>
        /// <returns>The number of child transactions, or 0 if none are available.</returns>
        public int ChildTransactionCount(int id)
        {
            CheckIteratorOpen();
            return _iterator.ChildTransactionCount(id);
        }

        /// <summary>
        /// Whether the current transaction has at least one child of the specified ID.
        /// </summary>
        /// <param name="recordId">ID of the child transaction to query.</param>
        /// <returns>True if one or more child transactions of the specified ID exists.</returns>
        public bool HasChild(string recordId)
        {
            CheckIteratorOpen();
            return _iterator.HasChild(recordId);
        }

        public bool HasChild(int id)
        {
            CheckIteratorOpen();
            return _iterator.HasChild(id);
        }

        public void Delete()
        {
            CheckIteratorOpen();
            _iterator.Delete();
        }

        /// <summary>
        /// Opens the selector and generates a collection of transactions found that meet the search criteria.
        /// </summary>
        public void Open()
        {
            try
            {
                // Calling Open twice without Close throws. The catch then marks the selector
                // closed, although the earlier iterator is still held.
                if (_iteratorOpen)
                {
                    throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_SELECTOR_ITERATOR_ALREADY_OPEN);
                }
                OpenIterator();
                _iteratorOpen = true;
            }
            catch (Exception)
            {
                _iteratorOpen = false;
                throw;
            }
        }

        /// <summary>
        /// Moves the page window forward and rebuilds the iterator without checking the open state.
        /// </summary>
        public void NextPage()
        { 
            _transactionSelectBuilder.NextPage();
            OpenIterator();
        }

        /// <summary>
        /// Closes the transaction selector.
        /// </summary>
        public void Close()
        {
            if (_iteratorOpen)
            {
                _iterator = null;
                _iteratorOpen = false;
                _currentPosition = 0;
                // Reset drops search criteria, the return transaction and the context node, so a
                // selector must be set up again before it is reopened.
                _transactionSelectBuilder.Reset();
            }
        }

        /// <summary>
        /// Adds supplied query of the transaction specified by recordId, to the selection criteria.
        /// </summary>
        /// <param name="recordId">The RecordId of the transaction to apply the supplied search expression to.</param>
        /// <param name="query">Criteria to include in the search</param>
        /// <example>SType="2" and (Name="John" or LastName="Smith) and .. </example>
        /// <remarks>Use round brackets to force order of operator precedence. Multiple AddSearch calls build criteria using Boolean 'and'</remarks>
        public void AddSearch(string recordId, string query)
        {
            // Node-set selectors page over a fixed list and do not build a path, so they cannot
            // take a search.
            if (_selectionFromNodeSet)
            {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_SELECTOR_CANNOT_SEARCH);
            }
            _transactionSelectBuilder.AddSearch(recordId, query);
        }

        public int PageSize
        {
            get { return _transactionSelectBuilder.PageSize; }
            set
            {
                _transactionSelectBuilder.PageSize = value;    
            }
        }

        #region Private Members

        /// <summary>
        /// Throws an exception if the current transaction selection isn't open.
        /// </summary>
        private void CheckIteratorOpen()
        {
            if (!_iteratorOpen)
            {
                throw new InvalidIteratorMoveException(TransformDataRsrc.TRANSACTION_SELECTOR_CLOSED_ITERATOR);
            }
        }

        /// <summary>
        /// Opens the transaction selector and creates a collection of transactions meeting the required search criteria.
        /// </summary>
        private void OpenIterator()
        {
            string xpath;

            // In node-set mode, the builder's paging offset is not used; _currentPosition tracks
            // the offset instead.
            if (!_selectionFromNodeSet)
            {
                // Close iterator will clear the transaction selector builder, so get the XPath string before.
                xpath = _transactionSelectBuilder.XPath;

                // Need to do this to avoid returning DATA element as a transaction when we are searching for records within a RECORD element. 
                if (xpath == "." && _data.Name != "RECORD")
                {
                    // A "." path selects the context node itself. Unless that node is a RECORD
                    // element, its children are selected instead, so that DATA is never returned
                    // as a transaction.
                    xpath += "/*";
                }

                _iterator = new TransactionIterator(_data.SelectNodes(xpath), _tfmDef, _accessMaps, _configurationServices);
                _iterator.AllowMoveToUpperParent = _allowMoveToUpperParent;
            }
            else
            {
                // The cast sequence is created once and reused so later pages skip over the same
                // sequence.
                _workingSetEnumerable = _workingSetEnumerable ?? _workingSet.Cast<XmlNode>();

                // With PageSize 0, Take(0) gives an empty page. For example, with PageSize 10 the
                // second call yields items 10 to 19.
                var temp = new FilteredXmlNodeList(_workingSetEnumerable.Skip(_currentPosition).Take(_transactionSelectBuilder.PageSize).ToList());
                _iterator = new TransactionIterator(temp, _tfmDef, _accessMaps, _configurationServices);
                _iterator.AllowMoveToUpperParent = _allowMoveToUpperParent;
                _currentPosition += _transactionSelectBuilder.PageSize;
            }



        }

        #endregion
    }
}
