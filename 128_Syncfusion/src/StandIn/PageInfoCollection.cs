// Written from its callers: PageInfoCollection splits a table's display elements into pages of PageSize
// records while the control walks its groups. Each page keeps the captions of the groups it continues, so
// a page shows which group its first rows belong to. This class of the grid web control's own assembly
// is not among the files.
using System.Collections.Generic;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class PageInfoCollection
    {
        internal readonly GridPageInfo gpi;
        private readonly int totalRecordCount;
        private readonly List<List<Element>> openGroupHeaders = new List<List<Element>>();
        private PageInfo first;
        private PageInfo current;
        private Element currentElement;

        public PageInfoCollection(GridPageInfo gridPageInfo, GridLocalizationStrings localization, int totalRecordCount)
        {
            gpi = gridPageInfo;
            this.totalRecordCount = totalRecordCount;
            Localization = localization;
        }

        public GridLocalizationStrings Localization { get; }

        /// <summary>The page shown: the suggested page once parsing ended.</summary>
        public PageInfo VisiblePage { get; private set; } = new PageInfo(null, 0);

        public int SuggestedVisiblePage { get; private set; } = 1;

        /// <summary>The page that holds the current record, -1 when it was not seen.</summary>
        public int CurrentRecordPage { get; private set; } = -1;

        public int LastPage { get; private set; }

        private PageInfo Current
        {
            get
            {
                if (current == null)
                {
                    first = current = new PageInfo(null, gpi.PageSize, totalRecordCount);
                }
                return current;
            }
        }

        /// <summary>Tells the collection which element is current, so its page can be found.</summary>
        internal void SetCurrentElement(Element e) => currentElement = e;

        /// <summary>
        /// Starts a group whose first element is at index. The table's own caption and column headers
        /// (level 0) become page headers, shown above the rows of every page; a group's caption rows join
        /// the page's rows.
        /// </summary>
        public void BeginGroup(Group group, Element first, int index)
        {
            var headers = new List<Element>();
            openGroupHeaders.Add(headers);
            if (first == null)
                return;
            if (first is CaptionRow captionRow)
            {
                if (Current.EndOfPageReached)
                    StartNewPage();
                if (first.GroupLevel == 0)
                    AddPageHeader(first, headers);
                else
                    foreach (CaptionRow row in captionRow.ParentElement.CaptionRows)
                        Current.SetNewLastVisibleRow(index++, false);
            }
            else if (first.GroupLevel == 0 && IsHeader(first))
            {
                AddPageHeader(first, headers);
            }
        }

        private void AddPageHeader(Element header, List<Element> headers)
        {
            Current.AddGroupHeader(header, false);
            headers.Add(header);
        }

        private static bool IsHeader(Element e)
            => e.Kind == DisplayElementKind.ColumnHeader || e.Kind == DisplayElementKind.StackedHeader || e.Kind == DisplayElementKind.FilterBar;

        public void EndGroup(Group group)
        {
            if (openGroupHeaders.Count > 0)
                openGroupHeaders.RemoveAt(openGroupHeaders.Count - 1);
        }

        /// <summary>Adds a row to the page; page headers are shown already, and header rows do not count toward the page size.</summary>
        public void AddElement(Element e, int index, bool isGroupHeader, bool addPageCount)
        {
            if (Current.GroupHeaders.Contains(e))
                return;
            bool counts = addPageCount && !IsHeader(e);
            if (counts && Current.EndOfPageReached)
                StartNewPage();
            Current.SetNewLastVisibleRow(index, counts);
        }

        public void AddRecord(Element e, int index)
        {
            if (Current.EndOfPageReached)
                StartNewPage();
            Current.SetNewLastVisibleRow(index, true, true, 1);
            if (currentElement != null && (e == currentElement || e.GetRecord() == currentElement))
                CurrentRecordPage = Current.Page;
        }

        public void AddTrailingElement(Element e, int index) => Current.SetNewLastVisibleRow(index, false);

        public bool IsCurrentPageFilled() => Current.EndOfPageReached;

        /// <summary>True once the preferred page is complete and no later page needs to be known.</summary>
        public bool HasGeneratedEnoughPages()
        {
            if (gpi.NeedTotalPagesInfo || current == null)
                return false;
            if (gpi.EnsureCurrentRecordVisible && currentElement != null && CurrentRecordPage < 0)
                return false;
            return current.Page > gpi.PreferredVisiblePage;
        }

        private void StartNewPage()
        {
            current = new PageInfo(current, gpi.PageSize, totalRecordCount);
            foreach (List<Element> headers in openGroupHeaders)
                foreach (Element header in headers)
                    current.AddGroupHeader(header, false);
        }

        /// <summary>Picks the page to show: the current record's page when it must be visible, else the preferred page (at most the last).</summary>
        public void EndParsing(GridGroupingControl grid)
        {
            if (first == null)
                return;
            PageInfo last = first;
            while (last.NextPage != null)
                last = last.NextPage;
            LastPage = last.Page;
            int page = gpi.EnsureCurrentRecordVisible && CurrentRecordPage > 0 ? CurrentRecordPage : gpi.PreferredVisiblePage;
            if (page > LastPage)
                page = LastPage;
            if (page < 1)
                page = 1;
            SuggestedVisiblePage = page;
            PageInfo pi = first;
            while (pi != null && pi.Page != page)
                pi = pi.NextPage;
            VisiblePage = pi ?? first;
        }
    }
}
