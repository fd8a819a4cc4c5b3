using System;
using System.Collections;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	#region PageInfo Implementation
	/// <summary>
	/// This class defines the Page of GridGroupingControl.
	/// </summary>
	public class PageInfo
	{
		/// <summary>
		/// Next Page
		/// </summary>
		public PageInfo NextPage;
		/// <summary>
		/// Previous Page
		/// </summary>
		public PageInfo PrevPage;

		/// <summary>
		/// Topmost visible row within this page
		/// </summary>
		public int TopRow = -1;

		/// <summary>
		/// Last visible row within this page
		/// </summary>
		public int BottomRow = -1;

		/// <summary>
		/// Cached GroupHeader stack needed for showing the caption row at the top of each page
		/// </summary>
		public ArrayList GroupHeaders = new ArrayList();

		/// <summary>
		/// recordsAdded counts records, while rowCountInPage counts all rows that take page space,
		/// captions included.
		/// </summary>
		private int recordsAdded, rowCountInPage;
		private int pageSize;
		/// <summary>
		/// Starts at 1 so the division in EndOfPageReached never divides by zero before a record is
		/// added.
		/// </summary>
		private int rowsPerRecord = 1;

		/// <summary>
		/// Number of this page
		/// </summary>
		public int Page = -1;

		/// <summary>
		/// -1 means the total is unknown, so the record-count test never ends the page on its own.
		/// </summary>
		private int totalrecordcount = -1;

		/// <summary>
		/// Initializes a new instance of <see cref="PageInfo"/> class.
		/// </summary>
		/// <param name="prevPage">Prev avilable page.</param>
		/// <param name="pageSize">Max size allowd for PageInfo</param>
		public PageInfo(PageInfo prevPage, int pageSize)
		{
			this.pageSize = pageSize;
			PrevPage = prevPage;
			// Pages are linked both ways and numbered from 1. Building a page with a given
			// prevPage overwrites that page's NextPage.
			if (prevPage != null)
			{
				prevPage.NextPage = this;
				this.Page = prevPage.Page + 1;
			}
			else
				this.Page = 1;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PageInfo"/> class.
		/// </summary>
		/// <param name="prevPage">Previous available page</param>
		/// <param name="pageSize">Maxsize allowed for page info</param>
		/// <param name="totalrecordcount">Total count of records</param>
		public PageInfo(PageInfo prevPage, int pageSize, int totalrecordcount)
			: this(prevPage, pageSize)
		{
			this.totalrecordcount = totalrecordcount;
		}

		/// <summary>
		/// End of page reached or not.
		/// </summary>
		public bool EndOfPageReached
		{
			get
			{
				// The page is full when the row budget is used up, or when every record has been
				// placed. For example, 6 rows added at 2 rows per record with 3 records in total
				// gives 6 / 2 == 3.
				return pageSize <= rowCountInPage || (recordsAdded / rowsPerRecord) == totalrecordcount;
			}
		}

		/// <summary>
		/// Retrieves the First page.
		/// </summary>
		/// <returns>An instance of PageInfo</returns>
		public PageInfo GetFirstPage()
		{
			PageInfo pi = this;
			while (pi.PrevPage != null)
				pi = pi.PrevPage;
			return pi;
		}

		/// <summary>
		/// Sets the TopRow and BottomRow for the page.
		/// </summary>
		/// <param name="rowIndex">Row Index for the TopRow and BottomRow.</param>
		/// <param name="addPageCount">true to add to the row count of the page.</param>
		public void SetNewLastVisibleRow(int rowIndex, bool addPageCount)
		{
			this.SetNewLastVisibleRow(rowIndex, addPageCount, false, 1);
		}

		/// <summary>
		/// Sets the TopRow and BottomRow for the page.
		/// </summary>
		/// <param name="rowIndex">Row Index for the TopRow and BottomRow.</param>
		/// <param name="addPageCount">true to add to the row count of the page.</param>
		/// <param name="isRecord">true if Element is record else false</param>
		/// <param name="rowsPerRecord">Count of rows in a record. Applicable only for unbound tables.</param>
		public void SetNewLastVisibleRow(int rowIndex, bool addPageCount, bool isRecord, int rowsPerRecord)
		{
			// TopRow is set only on the first call, while BottomRow follows every call.
			if (TopRow == -1)
				TopRow = rowIndex;
			BottomRow = rowIndex;
			if (isRecord)
			{
				recordsAdded++;
				// The last record's value wins; the code assumes all records have the same row
				// count.
				this.rowsPerRecord = rowsPerRecord;
			}
			if (addPageCount)
				rowCountInPage++;
		}

		/// <summary>
		/// Removes the last elements within a page.
		/// </summary>
		/// <param name="count">No of elements to be removed from bottom.</param>
		public void RemoveLastElementsInPage(int count)
		{
			BottomRow -= count;
			// Throws if the removal would move BottomRow above TopRow, leaving the page state
			// unchanged except for BottomRow.
			if (BottomRow < TopRow)
				throw new ArgumentException("Improper Page Size calculation logic. Contact vendor for more information.", "count");
			rowCountInPage -= count;
		}

		/// <summary>
		/// Removes group headers in a page beginning from the end, keeping the first one.
		/// </summary>
		/// <param name="count">No of headers to be removed</param>
		public void RemoveGroupHeadersInPage(int count)
		{
			// The first header is never removed, so a count larger than the list just stops at one
			// header.
			while (count > 0)
			{
				int actCount = GroupHeaders.Count;
				if (actCount > 1)
					GroupHeaders.RemoveAt(actCount - 1);
				count--;
			}
		}

		/// <summary>
		/// Adds <see cref="Element"/> to Caption colelction
		/// </summary>
		/// <param name="e">Caption Element</param>
		/// <param name="bIncreaseRowCount">True if the rows count need to be incremented</param>
		public void AddGroupHeader(Element e, bool bIncreaseRowCount)
		{
			GroupHeaders.Add(e);
			if (bIncreaseRowCount)
				rowCountInPage++;
		}
	}
	#endregion Page Information Class

	#region GroupVisibleElements Implementation
	/// <summary> 
	/// Parse through Displayed Element to retreive number of Elements visible between 
	/// startrow and endrow.  Do not show group header , group footers , caption rows, nested 
	/// tables,
	/// top level group footer rows
	/// </summary>
	public class GroupVisibleElementsInfo
	{
		/// <summary>
		/// Keeps track of Actual position of Childtable/Group inside a parent collection.
		/// intially this value will be -1. If validation is not satisfied then this 
		/// value will be reset to childIndex inside childtable/group.
		/// </summary>
		public int ParsedChildIndex = -1;

		/// <summary>
		/// Sets the top and bottom visible child indexes.
		/// </summary>
		/// <param name="childIndex">index of one of the childtable/group inside a collection</param>
		public void SetNewLastVisibleChild(int childIndex)
		{
			// Same rule as PageInfo rows: the first call fixes the top, and each later call moves
			// the bottom.
			if (TopVisibleChild == -1)
				TopVisibleChild = childIndex;
			BottomVisibleChild = childIndex;
		}

		/// <summary>
		/// Initially -1 . This value is reset to rowindex of element that 
		/// validates the PageInfo condition.
		/// </summary>
		public int TopVisibleChild = -1;

		/// <summary>
		/// Initially -1 . This value is reset to rowIndex till the RowCount reaches
		/// PageSize.
		/// </summary>
		public int BottomVisibleChild = -1;

		/// <summary>
		/// Counts the number of elements that lies within TopRow and BottomRow 
		/// defined for a Child/Group inside a Group/Parent table
		/// </summary>
		public int TotalChildCount = -1;

		/// <summary>
		/// Copies the stats of current GroupVisibileElement to passed instance.
		/// </summary>
		/// <param name="gvei">destination GVEI instance</param>
		public void CopyTo(GroupVisibleElementsInfo gvei)
		{
			gvei.ParsedChildIndex = this.ParsedChildIndex;
			gvei.TopVisibleChild = this.TopVisibleChild;
			gvei.BottomVisibleChild = this.BottomVisibleChild;
			gvei.TotalChildCount = this.TotalChildCount;
		}
	}
	#endregion GroupVisibleElements Implementation

	#region GridPageInfo Implementation
	/// <summary>
	/// Holds the paging request settings: page size, preferred page, and whether a total page count
	/// is needed.
	/// </summary>
	public class GridPageInfo
	{
		/// <summary>
		/// Initializes a new instance of <see cref="GridPageInfo"/> class.
		/// </summary>
		/// <param name="pageSize">Number of Records per page.</param>
		/// <param name="curVisPage">Current Selected Page.</param>
		/// <param name="ensureCurrentRecordVisible">true to ensure Current Record Visible
		/// else false.</param>
		/// <param name="needTotalPagesInfo">true to set Total Pages else false.</param>
		public GridPageInfo(int pageSize, int curVisPage, bool ensureCurrentRecordVisible, bool needTotalPagesInfo)
		{
			PageSize = pageSize;
			_preferredVisiblePage = curVisPage;
			EnsureCurrentRecordVisible = ensureCurrentRecordVisible;
			this.needTotalPagesInfo = needTotalPagesInfo;
		}

		#region Private Data Members

		private int _preferredVisiblePage;
		private bool needTotalPagesInfo;

		#endregion

		/// <summary>
		/// Keeps track of latest record that is to be displayed in current page.
		/// This is optional . If this value is not been set then 
		/// <see cref="GridPageInfo.PreferredVisiblePage"/> will be considered
		/// to set the current record.
		/// </summary>
		public bool EnsureCurrentRecordVisible;

		/// <summary>
		/// Gets currently selected page.
		/// </summary>
		public int PreferredVisiblePage
		{
			get
			{
				return _preferredVisiblePage;
			}
		}

		/// <summary>
		/// Number of records to be shown per page.
		/// </summary>
		public int PageSize;

		/// <summary>
		/// Gets a value indicating whether total page count is required.
		/// </summary>
		public bool NeedTotalPagesInfo
		{
			get
			{
				return needTotalPagesInfo;
			}
		}
	}
	#endregion GridPageInfo Implementation
}
