using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
	class SDataIterator : IHierarchicalDataIterator
	{
		//
		// fields - mirroring ADO.Net Classes
		//
		SDataQueryGenerator _query;
		/// <summary>
		/// Holds one page; each fetched page replaces the previous document.
		/// </summary>
		XPathDocument _doc;
		XPathNavigator _documentNavigator;
		XPathNodeIterator _nodeListIterator;
		XmlNamespaceManager _nsManager;

		//
		// hierarchy records are defined as a list of records at various depths, for example, Purchase Order Only
		// Depth_0 Records: [OrdersEntry] - Document area of the SDATA result set
		// Depth_1 Records: [Orders]
		// Depth_2 Records: [Orderitems]
		//
		// [OrdersEntry]
		//	 +-[Orders]
		//		-[Orderitems]
		//
		// This local store maintains the records for which 'MoveChild' and 'MoveParent' have already been processed.
		// Record position is 1 - based due to the FeedFlag being the first child
		//
		Stack<string> 					_records				= new Stack<string>();
		Stack<int> 						_currentPosition 		= new Stack<int>();
		Stack<XPathNodeIterator>		_iterator				= new Stack<XPathNodeIterator>();

		int _currentDepth;
		int _currentPos;

		//
		// Support for the Multiple Iterators needed to support hierarchies
		//
		private string _currentRecord = string.Empty;

		//
		// Fast field loading system for child based result sets
		//
		private Dictionary<string, int[]> _fieldPositions = new Dictionary<string, int[]>();

		//
		// Paging
		//
		int _pageSize;
		/// <summary>
		/// Counts the pages loaded so far; MoveNext compares it with the position to know when the
		/// next page is due.
		/// </summary>
		int _pageCnt;

		// 
		int _totalTopRecordCount;

		private SystemConnectorDTO _system;
		private readonly TransformDefinition _tfmDef;

		//
		// constructors
		//
		public SDataIterator (XmlReader reader)
		{
			_nsManager = SDataNamespaceManager.Create();
			LoadReader(reader);
			// Depth 1 is the top level of entries; child levels start at 2.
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
			get
			{
				return _query;
			}
			set
			{
				// The history stacks and the field cache are cleared first so the new query keeps
				// nothing from the old one.
				_records = new Stack<string>();
				_currentPosition = new Stack<int>();
				_iterator = new Stack<XPathNodeIterator>();
				_fieldPositions = new Dictionary<string, int[]>();
				_query = value;
				_currentPos = 0;
				_pageCnt = 0;
				// Runs the first request at once, so total count and page size are known before
				// any MoveNext.
				LoadReader(SDataRequester.RunRequest(_query.GetNextQuery(), _system));
				_currentDepth = 1;
				_totalTopRecordCount = GetTotalRecordCount();
				_pageSize = GetPageSize();
			}
		}

		//
		// Dynamic metadata list of all field elements
		//
		public List<string> FieldNames
		{
			get
			{
				int startPosition = this._currentPos;
				try
				{
					// With no current record, the iterator steps onto the first one to read names
					// and then rewinds in finally.
					if (this._currentPos == 0)
					{
						this.MoveNext();
					}

					XPathNodeIterator nodeIt = this._nodeListIterator.Current.SelectChildren(XPathNodeType.Element);
					List<string> fieldNameList = new List<string>(nodeIt.Count);
					while (nodeIt.MoveNext())
					{
						fieldNameList.Add(nodeIt.Current.LocalName);
					}
					return fieldNameList;
				}
				finally
				{
					if (startPosition == 0)
					{
						this.MoveBeforeFirst();
					}
				}
			}
		}

		public int RecordCount
		{
			get
			{
				if (_currentDepth == 1)
				{
					return this._totalTopRecordCount;
				}

				// Below the top level the count covers only the current child node set.
				return this._nodeListIterator.Count;
			}
		}

		public string Source
		{
			get
			{
				return _query.CurrentQuery;
			}
		}

		public bool MoveNext()
		{
			// At the top level, once every loaded page has been read, the next page is requested;
			// with 20 per page, after 20 records the second page loads.
			if (_query != null && _currentDepth == 1 && _currentPos == (_pageSize * _pageCnt))
			{
				LoadReader(SDataRequester.RunRequest(_query.GetNextQuery(), _system));
			}

			if (_nodeListIterator.MoveNext())
			{
				if (_currentDepth == 1 && _currentPos == 0)
				{
					// The element name of the first top-level record becomes the name checked
					// later by MoveParent.
					_currentRecord = _nodeListIterator.Current.LocalName;
				}
				_currentPos++;
				return true;
			}

			return false;
		}

		public void GetValues(string[] fieldIds, object[] values)
		{
			int cnt = fieldIds.Length;
			string[] fieldArray = new string[cnt];
			XPathNodeIterator nodeSet = _nodeListIterator.Current.SelectChildren(XPathNodeType.Element);

			int j = 0;
			int childCnt = nodeSet.Count;
			int[] positions = new int[childCnt];

			for (int i = 0; i < cnt; i++)
			{
				// Field names are matched without regard to case.
				fieldArray[i] = fieldIds[i].ToLower();
			}

			while(nodeSet.MoveNext())
			{
				XPathNavigator node = nodeSet.Current;
				positions[j] = -1;
				string field = node.LocalName.ToLower();

				for (int k = 0; k < fieldArray.Length; k++)
				{
					// The first id that matches wins, so a repeated field id is filled only once.
					if (fieldArray[k] == field)
					{
						positions[j] = k;
						break;
					}
				}
				if (childCnt > j)
				{
					int pos = positions[j];
					if (pos >= 0)
					{
						// Values that are not requested stay as they were, so the caller's array
						// should be cleared in advance.
						values[pos] = node.Value;
					}
					j++;
				}
			}
		}

		public bool MoveChild(string recordId)
		{
			// create child nodelist
			XPathNodeIterator next = CreateChildIterator(_nodeListIterator, recordId);

			// add records to history store
			_records.Push(_currentRecord);
			// The parent's name, position and iterator are pushed together and popped together in
			// MoveParent.
			_currentPosition.Push(_currentPos);
			_iterator.Push(_nodeListIterator);

			// save parent values
			_currentDepth++;
			_currentPos = 0;
			_currentRecord = recordId;
			_nodeListIterator = next;

			return next.Count > 0;
		}

		public bool MoveParent()
		{
			// At the top level there is no parent, so this returns false and nothing changes.
			if (_currentDepth > 1)
			{
				// restore last record level
				_currentRecord = _records.Pop();
				_currentDepth--;
				_currentPos = _currentPosition.Pop();
				_nodeListIterator = _iterator.Pop();

				// verify that iterator has not already been left
				if (_currentRecord != _nodeListIterator.Current.LocalName)
				{
					// For the PermissionsArray
					return _nodeListIterator.Current.MoveToParent() && _nodeListIterator.Current.MoveToParent();
				}

				return false;
			}

			return false;
		}

		private void Initialise(SDataQueryGenerator query, SystemConnectorDTO system)
		{
			_nsManager = SDataNamespaceManager.Create();
			_system = system;
			SystemSettings.Instance.Initialise(system.SystemId);
			Query = query;
		}

		public void MoveBeforeFirst()
		{
			// If a later page is loaded, the first page is requested again; otherwise the loaded
			// document is re-selected.
			if (_currentDepth == 1 && _currentPos >= _pageSize )
			{
				_pageCnt = 0;
				LoadReader(SDataRequester.RunRequest(_query.GetFirstPageQuery(), _system));
			}
			else if (_currentDepth > 1)
			{
				_nodeListIterator = CreateChildIterator(_iterator.Peek(), _currentRecord);
			}
			else
			{
				_nodeListIterator = CreateTopLevelIterator();
			}
			_currentPos = 0;
		}
		//
		// Implementation
		//

		/// <summary>
		/// Create a Child Iterator for the record specified.
		/// </summary>
		/// <param name="parentIterator">The parent iterator</param>
		/// <param name="recordId">Record to </param>
		/// <returns></returns>
		private XPathNodeIterator CreateChildIterator(XPathNodeIterator parentIterator, string recordId)
		{
			string xPathExpr = string.Empty;

			// If Transform Definition has been specified, then we can be more deterministic
			// in the message we send to the server, otherwise default to general expression
			if (_tfmDef != null)
			{
				// With a definition, child records come from the element named by the record's
				// plural attribute.
				string pluralName = _tfmDef[recordId].Attributes.AttributeByName(SageCRMConstants.SDATA_ELEM_ATTRIB_PLURAL);
				xPathExpr = "atom:" + pluralName + "/*";
			}
			else
			{
				xPathExpr = "child::*/child::atom:" + recordId;
			}

			return parentIterator.Current.Select(xPathExpr, _nsManager);
		}

		private void LoadReader(XmlReader reader)
		{
			_doc = new XPathDocument(reader);
			_documentNavigator = _doc.CreateNavigator();
			_nodeListIterator = CreateTopLevelIterator();
			// Counted on every load, including the first page and any reload.
			_pageCnt++;
		}

		//
		// Select nodes
		//
		private XPathNodeIterator CreateTopLevelIterator()
		{
			return _documentNavigator.Select("/atom:feed/atom:entry/sdata:payload/*", _nsManager);
		}

		private int GetTotalRecordCount()
		{
			// Throws if the feed lacks totalResults, because ValueAsInt is read from the null
			// result.
			return _documentNavigator.SelectSingleNode("/atom:feed/opensearch:totalResults", _nsManager).ValueAsInt;
		}

		private int GetPageSize()
		{
			return _documentNavigator.SelectSingleNode("/atom:feed/opensearch:itemsPerPage", _nsManager).ValueAsInt;
		}

		private int GetThisDocumentRecordCount()
		{
			int recordsThisPage = _documentNavigator.SelectSingleNode("/atom:feed/opensearch:startIndex", _nsManager).ValueAsInt;
			if (recordsThisPage + _pageSize <= _totalTopRecordCount)
			{
				return _pageSize;
			}
			// For example, a start index of 41 with 45 results in total gives 4.
			return _totalTopRecordCount - (recordsThisPage);
		}
	}
}
