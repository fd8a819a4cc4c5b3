/*
 * Walks an SData Atom feed as a tree of records and fetches top-level pages on demand. Top-level
 * records are the payload children of each feed entry. MoveNext requests the next page through the
 * query once the top-level position reaches page size times pages loaded. MoveChild saves the
 * current level on three parallel stacks and selects child records; MoveParent restores it.
 * GetValues reads the current record's child elements by name. Setting Query resets all this state
 * and loads the first page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using SageCRM.SOAP;

using Pelrobex.JobDefinition;

using Pelrobex.Connectors.SageCRM.Properties;

using Pelrobex.Log;

using Pelrobex.Utils;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    class SDataIterator : IHierarchicalDataIterator
    {
        /// <summary>
        /// When set, child collections are found through each record's pluralName attribute instead
        /// of by record name.
        /// </summary>
        private readonly TransformDefinition _tfmDef;
        /// <summary>
        /// Level in the hierarchy: 1 is the top level of feed entries, and each MoveChild adds one.
        /// </summary>
        private int _currentDepth;
        /// <summary>
        /// Records passed at the current level; at the top level it keeps counting across pages,
        /// which is what the paging test in MoveNext relies on.
        /// </summary>
        private int _currentPos;
        private XPathDocument _doc;
        private XPathNavigator _documentNavigator;
        private XPathNodeIterator _nodeListIterator;
        private XmlNamespaceManager _nsManager;
        /// <summary>
        /// Pages loaded since the last reset; LoadReader increments it, so it is 1 once the first
        /// page is in.
        /// </summary>
        private int _pageCnt;
        private int _pageSize;
        private SDataQueryGenerator _query;
        private SystemConnectorDTO _system;

        private int _totalTopRecordCount;

        /// <summary>
        /// Together with _iterator and _records this forms three parallel stacks holding the
        /// position, iterator and record name of each parent level; MoveChild pushes one entry on
        /// each and MoveParent pops one from each.
        /// </summary>
        private Stack<int> _currentPosition = new Stack<int>();
        private string _currentRecord = string.Empty;
        private Dictionary<string, int[]> _fieldPositions = new Dictionary<string, int[]>();
        private Stack<XPathNodeIterator> _iterator = new Stack<XPathNodeIterator>();
        private Stack<string> _records = new Stack<string>();

        /// <summary>
        /// Works on one feed that has already been fetched; with no query set, MoveNext never
        /// requests another page.
        /// </summary>
        public SDataIterator(XmlReader reader)
        {
            _nsManager = SDataNamespaceManager.Create();
            LoadReader(reader);
            _currentDepth = 1;
            _totalTopRecordCount = GetTotalRecordCount();
            _pageSize = GetPageSize();
        }

        public SDataIterator(SDataQueryGenerator query, SystemConnectorDTO system)
        {
            Initialise(query, system);
        }

        public SDataIterator(TransformDefinition tfmDef, SDataQueryGenerator query, SystemConnectorDTO system)
        {
            _tfmDef = tfmDef;
            Initialise(query, system);
        }

        public SDataQueryGenerator Query
        {
            get { return _query; }
            set
            {
                // Replacing the query drops every saved level and counter before the first page is
                // requested; _pageCnt goes to 0 here and LoadReader raises it to 1.
                _records = new Stack<string>();
                _currentPosition = new Stack<int>();
                _iterator = new Stack<XPathNodeIterator>();
                _fieldPositions = new Dictionary<string, int[]>();
                _query = value;
                _pageCnt = 0;
                _currentPos = 0;
                LoadReader(SDataRequester.RunRequest(_query.GetNextQuery(), _system));
                _currentDepth = 1;
                // Total and page size are read from the first page only and are not read again on
                // later pages.
                _totalTopRecordCount = GetTotalRecordCount();
                _pageSize = GetPageSize();
            }
        }

        public List<string> FieldNames
        {
            get
            {
                // store the current position
                var pos = this._currentPos;

                try
                {
                    // At position 0 no record is current, so the first record is entered to read
                    // its names and the finally block goes back to before the first record; from
                    // any other position the current record is read and left as it is.
                    if (_currentPos == 0)
                        MoveNext();

                    XPathNodeIterator iElement = _nodeListIterator.Current.SelectChildren(XPathNodeType.Element);
                    var names = new List<string>(iElement.Count);
                    while (iElement.MoveNext())
                        names.Add(iElement.Current.LocalName);

                    return names;
                }
                finally
                {
                    // restore the position of the iterator
                    if (pos == 0)
                        this.MoveBeforeFirst();
                }
            }
        }

        public int RecordCount
        {
            // At the top level this is the feed's totalResults across all pages, not the count on
            // the loaded page; below the top level it is the size of the current child selection.
            get { return (_currentDepth == 1 ? _totalTopRecordCount : _nodeListIterator.Count); }
        }

        public string Source
        {
            get { return _query.CurrentQuery; }
        }

        public bool MoveNext()
        {
            // Example with a page size of 20: after the first load _pageCnt is 1, so the 21st call
            // finds _currentPos 20 equal to 20 * 1, requests the next page and _pageCnt becomes 2.
            if ((_query != null) && (_currentDepth == 1) && (_currentPos == (_pageSize * _pageCnt)))
                LoadReader(SDataRequester.RunRequest(_query.GetNextQuery(), _system));

            if (_nodeListIterator.MoveNext())
            {
                // The element name of the first top-level record becomes the current record name.
                if ((_currentDepth == 1) && (_currentPos == 0))
                {
                    _currentRecord = _nodeListIterator.Current.LocalName;
                }
                _currentPos++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns one value per requested ID, in the same order, by matching child element names
        /// without regard to case; IDs with no matching element stay null. Example: IDs
        /// {"Name","ID"} against children &lt;id&gt;5&lt;/id&gt;&lt;name&gt;X&lt;/name&gt; give
        /// {"X","5"}.
        /// </summary>
        public string[] GetValues(string[] fieldIds)
        {
            int fieldIdsLength = fieldIds.Length;
            string[] values = new string[fieldIdsLength];
            string[] lcaseFieldIds = new string[fieldIdsLength];

            XPathNodeIterator iElement = _nodeListIterator.Current.SelectChildren(XPathNodeType.Element);
            int i = 0;
            bool revisit = _fieldPositions.ContainsKey(_currentRecord);
            int[] positions = null;
            int iCount = 0;

            iCount = iElement.Count;
            positions = new int[iCount];
            for (int j = 0; j < fieldIdsLength; j++)
                lcaseFieldIds[j] = fieldIds[j].ToLower();

            while (iElement.MoveNext())
            {
                XPathNavigator elem = iElement.Current;
                positions[i] = -1;
                string lcaseElemName = elem.LocalName.ToLower();
                for (int j = 0; j < lcaseFieldIds.Length; j++)
                {
                    if (lcaseFieldIds[j] == lcaseElemName)
                    {
                        positions[i] = j;
                        // Stopping at the first match means a repeated ID gets only its first slot
                        // filled; if two children share a name, the later one overwrites the
                        // earlier value.
                        break;
                    }
                }
                if (iCount > i)
                {
                    int valueInd = positions[i];
                    if (valueInd >= 0)
                    {
                        values[valueInd] = elem.Value;
                    }
                    i++;
                }
            }
            return values;
        }

        /// <summary>
        /// The parent level is saved even when the new selection is empty, so MoveParent is needed
        /// to return in either case; the new level starts before its first record, and the result
        /// tells whether it has any.
        /// </summary>
        public bool MoveChild(string recordId)
        {
            var newIterator = CreateChildIterator(_nodeListIterator, recordId);

            _records.Push(_currentRecord);
            _currentPosition.Push(_currentPos);
            _iterator.Push(_nodeListIterator);

            _currentPos = 0;
            _currentDepth++;
            _currentRecord = recordId;
            _nodeListIterator = newIterator;
            return (newIterator.Count != 0);
        }

        public bool MoveParent()
        {
            // At the top level there is no parent, so nothing changes.
            if (_currentDepth <= 1)
            {
                return false;
            }

            _currentRecord = _records.Pop();
            _currentDepth--;
            _currentPos = _currentPosition.Pop();
            _nodeListIterator = _iterator.Pop();
            // After the parent level is restored, true is returned only when the current node's
            // name differs from the restored record name and two steps up to parent nodes both
            // succeed.
            if ((_currentRecord != _nodeListIterator.Current.LocalName) && _nodeListIterator.Current.MoveToParent() && _nodeListIterator.Current.MoveToParent())
            {
                Debug.Assert(_currentRecord == _nodeListIterator.Current.LocalName, "Current Record Expected");
                return true;
            }
            return false;
        }

        /// <summary>
        /// _system has to be assigned before Query, because the Query setter sends the first
        /// request with it.
        /// </summary>
        private void Initialise(SDataQueryGenerator query, SystemConnectorDTO system)
        {
            _nsManager = SDataNamespaceManager.Create();
            _system = system;
            SystemSettings.Instance.Initialise(system.SystemId);
            Query = query;
        }

        public void MoveBeforeFirst()
        {
            // Once past the first page, the first page is requested again because earlier pages
            // are not kept. The page counter starts again from the first page.
            if ((_currentDepth == 1) && (_currentPos >= _pageSize))
            {
                // Example with a page size of 20 and position 35: the first page is requested
                // again and LoadReader raises _pageCnt from 0 to 1, which matches the position of
                // 0 set below.
                _pageCnt = 0;
                LoadReader(SDataRequester.RunRequest(_query.GetFirstPageQuery(), _system));
            }
            else
            {
                // Below the top level the selection is rebuilt from the parent iterator on top of
                // the stack; on the first top-level page the loaded document is selected again
                // without a request.
                if (_currentDepth > 1)
                    _nodeListIterator = CreateChildIterator(_iterator.Peek(), _currentRecord);
                else
                    _nodeListIterator = CreateTopLevelIterator();
            }

            _currentPos = 0;
        }

        private XPathNodeIterator CreateChildIterator(XPathNodeIterator parentIterator, string recordId)
        {
            var xpath = string.Empty;

            if (_tfmDef != null)
            {
                var rec = _tfmDef[recordId];
                var pluralName = rec.Attributes.AttributeByName("pluralName");

                // Nested child collections -- navigates to the sub-collection element,
                // then selects all the elements within that collection.
                //
                // The pluralName of the child record names the collection element.
                //
                xpath = "atom:" + pluralName + "/*";
            }
            else
            {
                // Named child collections -- navigates from the record element,
                // through a collection, then to the next level record element.
                //
                xpath = "child::*/child::atom:" + recordId;
            }

            // The path is relative to the parent iterator's current record, so that iterator must
            // be positioned on a record.
            return parentIterator.Current.Select(xpath, _nsManager);
        }

        private void LoadReader(XmlReader reader)
        {
            // The new page replaces the old document and the top-level iterator starts again
            // before its first record; positions are left for the caller to manage.
            _doc = new XPathDocument(reader);
            _documentNavigator = _doc.CreateNavigator();
            _nodeListIterator = CreateTopLevelIterator();
            _pageCnt++;
        }

        private XPathNodeIterator CreateTopLevelIterator()
        {
            return _documentNavigator.Select("/atom:feed/atom:entry/sdata:payload/*", _nsManager);
        }

        private int GetTotalRecordCount()
        {
            // SelectSingleNode returns null when the element is missing, so a feed without
            // totalResults fails here.
            return _documentNavigator.SelectSingleNode("/atom:feed/opensearch:totalResults", _nsManager).ValueAsInt;
        }

        private int GetPageSize()
        {
            return _documentNavigator.SelectSingleNode("/atom:feed/opensearch:itemsPerPage", _nsManager).ValueAsInt;
        }

        private int GetThisDocumentRecordCount()
        {
            var thisDocCount = _documentNavigator.SelectSingleNode("/atom:feed/opensearch:startIndex", _nsManager).ValueAsInt;

            // Example: total 45, page size 20, startIndex 40 gives 40 + 20 = 60 > 45, so 45 - 40 =
            // 5; otherwise the result is a full page.
            return (thisDocCount + _pageSize) > _totalTopRecordCount ? _totalTopRecordCount - thisDocCount : _pageSize;
        }
    }
}
