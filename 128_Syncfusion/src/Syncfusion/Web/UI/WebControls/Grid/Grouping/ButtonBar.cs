/*
 * Builds the table row that shows one grid button bar. ButtonBarRow walks the bar's items in order
 * and, for each visible one, constructs a cell renderer that is handed this row, choosing which
 * items appear from the grid's editing and paging state. A page-index item expands into a window
 * of numbered buttons. BarCellRenderer is the shared base of those renderers: it keeps the grid,
 * the row and the item, and builds a button ID from the bar's position in the grid's ButtonBars
 * and the item's position in that bar. GridRowBase only stores the owning grid for derived rows.
 */
using System;
using Syncfusion.Grouping;
using System.Web.UI.WebControls;
using System.Web.UI;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.LocalizedResources;
using Syncfusion.GridHelperClasses;
using Syncfusion.Globalization;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Defines the Syncfusion.Web.UI.WebControls.Grid.Grouping.GridRowBase.
    /// </summary>
    public class GridRowBase:TableRow
    { 
        /// <summary>
        /// Field for Grid
        /// </summary>
        protected GridGroupingControl grid;
        /// <summary>
        /// Initializes a new instance of the <see cref="GridRowBase"/> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public GridRowBase(GridGroupingControl grid)
        {
           this.grid = grid;
        }

        
    }

    /// <summary>
    /// Defines the Syncfusion.Web.UI.WebControls.Grid.Grouping.ButtonBarRow.
    /// </summary>
    public class ButtonBarRow : GridRowBase
    {
        /// <summary>
        /// Field for Bar
        /// </summary>
        private ButtonBar bar;

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonBarRow"/> class.
        /// </summary>
        /// <param name="bar">The bar.</param>
        /// <param name="control">The control.</param>
        public ButtonBarRow(ButtonBar bar, GridGroupingControl control):base(control)
        {
           
           // The bar is kept because the Bar property, and through it CreateBarButtonID in the
           // renderers, reads it back from this row.
           this.bar = bar;
           
           this.Height = bar.ButtonHeight;
           // Items are handled in list order, so the cells follow the order of BarItems; items
           // whose Visible is false produce no cell.
           for (int i = 0; i < bar.BarItems.Count; ++i)
           {
               ButtonBarItem bbitem = (ButtonBarItem)bar.BarItems[i];
               if (bbitem.Visible)
               {
                   // While the grid is editing, only Save, Cancel and Custom items are shown, with
                   // Custom added without an indent. Every other type is skipped by the continue
                   // below, so paging and navigation buttons disappear during an edit.
                   if (control.IsEditing == true)
                   {
                       switch (bbitem.ButtonBarItemType)
                       {
                           case ButtonBarItemType.Save:
                           case ButtonBarItemType.Cancel:
                               AddBarButton(bbitem, true);
                               break;

                           case ButtonBarItemType.Custom:
                               AddBarButton(bbitem, false);
                               break;
                       }

                       continue;
                   }

                   // Outside editing, the four paging types (page size, go-to-page, page select,
                   // page indexes) are skipped when paging is off. A continue inside these cases
                   // moves on to the next item rather than leaving the switch.
                   switch (bbitem.ButtonBarItemType)
                   {                      

                       case ButtonBarItemType.ChangePageSize:
                           {
                               if (!grid.IsPagingOn())
                                   continue;

                               // The renderer is not stored: it receives this row and the grid,
                               // and the current page size as its text. It gets false where the
                               // GoToPage case passes grid.Enabled.
                               EditBarCellRenderer ebcr = new EditBarCellRenderer(bbitem, this, grid,
                                  this.grid.PageSize.ToString(), false);
                           }

                           break;

                       case ButtonBarItemType.GoToPage:
                           {
                               if (!grid.IsPagingOn())
                                   continue;

                               int currentPageIndex = grid.CurrentPage;
                               // Shows currentPageIndex + 1 while that index is below Pages,
                               // otherwise the index itself. With Pages 5, CurrentPage 2 gives
                               // "3", and CurrentPage 5 gives "5".
                               int visiblePageNumber = grid.Pages > currentPageIndex ? currentPageIndex + 1 : currentPageIndex;
                               
                               EditBarCellRenderer ebcr = new EditBarCellRenderer(bbitem, this, grid, visiblePageNumber.ToString(), grid.Enabled);
                           }
                           break;

                       case ButtonBarItemType.SelectPage:
                           {
                               if (!grid.IsPagingOn())
                                   continue;

                               PageSelectCellRenderer psecr = new PageSelectCellRenderer(bbitem, this, control);
                           }
                           break;

                        case ButtonBarItemType.PageIndexes:
                           {
                               if (!grid.IsPagingOn())
                                   continue;

                               // bbitem.Text is overwritten for each numbered button below, so the
                               // caption is saved here and restored after the loop; the item then
                               // keeps its own text.
                               string tmpText = bbitem.Text;

                               if (!bbitem.HorizontalIndent.IsEmpty)
                               {
                                   RenderUtils.AddIndentCellToRow(this, bbitem.HorizontalIndent);
                               }

                               int pageCount = grid.Pages;
                               int curIndex = grid.CurrentPage;
                               // The window of page buttons is centred on the current page,
                               // shifted left so it ends at the last page, then clamped at zero.
                               // Example: Pages 10, PageIndexButtonCount 5, CurrentPage 8 gives 8
                               // - 2 = 6; since 6 + 5 >= 10 it becomes 5, and the buttons read 6
                               // to 10.
                               int firstIndex = curIndex - grid.PageIndexButtonCount / 2;

                               if (firstIndex + grid.PageIndexButtonCount >= pageCount)
                                   firstIndex = pageCount - grid.PageIndexButtonCount;

                               // With fewer pages than buttons the shift goes negative. Pages 3,
                               // count 5, CurrentPage 1 gives -1, then 3 - 5 = -2, clamped to 0,
                               // so the buttons read 1 to 3.
                               if (firstIndex < 0)
                                   firstIndex = 0;

                               int loopCnt = pageCount > grid.PageIndexButtonCount ? grid.PageIndexButtonCount : pageCount;

                               for (int k = 1; k <= loopCnt; ++k)
                               {
                                   // Labels are firstIndex + k for k from 1, so they start one
                                   // past firstIndex.
                                   bbitem.Text = (firstIndex + k).ToString();
                                   AddBarButton(bbitem, true);
                               }

                               bbitem.Text = tmpText;
                           }
                           break;

                       case ButtonBarItemType.Save:
                       case ButtonBarItemType.Cancel:
                           if (control.IsEditing == false)
                               continue;

                           AddBarButton(bbitem, true);
                           break;

                       case ButtonBarItemType.MoveNext:
                       case ButtonBarItemType.MoveNextPage:
                       case ButtonBarItemType.MoveLast:
                       // Navigation types such as MoveNext, MoveNextPage and MoveLast, and any
                       // type not listed above, get an indented button.
                       default:
                           AddBarButton(bbitem, true);
                           break;
                   }
               }
           }
        }

        /// <summary>
        /// Gets the Bar.
        /// </summary>
        /// <value>The Bar.</value>
        public Bar Bar
        {
            get
            {
                return this.bar;
            }
        }

        /// <summary>
        /// Adds the PageIndex button.
        /// </summary>
        /// <param name="bbitem">The bbitem.</param>
        /// <param name="createIndent">if set to <c>true</c> [create indent].</param>
        private void AddPageIndexButton(ButtonBarItem bbitem, bool createIndent)
        {
           DefaultCellRenderer pageBtnCell = new DefaultCellRenderer(bbitem, this, grid, createIndent,true);
           // The onclick script calls the item's handler with the event, the grid's client ID, the
           // item's current Text and the ID from CreateBarButtonID, so Text must hold the wanted
           // value when this runs.
           string script = bbitem.GetBtnHandlerName() + "(event,\"" + this.grid.ClientID + "\" , \"" + bbitem.Text + "\", \"" + pageBtnCell.CreateBarButtonID() + "\")";
           pageBtnCell.Cell.Attributes.Add("onclick", script);
        }

        /// <summary>
        /// Adds the bar button.
        /// </summary>
        /// <param name="bbitem">The bbitem.</param>
        /// <param name="createIndent">if set to <c>true</c> [create indent].</param>
        private void AddBarButton(ButtonBarItem bbitem, bool createIndent) { DefaultCellRenderer pageBtnCell = new DefaultCellRenderer(bbitem, this, grid, createIndent,true); }
    }

    /// <summary>
    /// Defines the Syncfusion.Web.UI.WebControls.Grid.Grouping.BarCellRenderer.
    /// </summary>
    public class BarCellRenderer
    {
        /// <summary>
        /// Field for Control
        /// </summary>
        protected GridGroupingControl control;
        /// <summary>
        /// Field for Row
        /// </summary>
        protected ButtonBarRow row;
        /// <summary>
        /// Field for BarItem
        /// </summary>
        protected ButtonBarItem bbitem;
        /// <summary>
        /// Field for TableCell
        /// </summary>
        protected TableCell cellRef;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarCellRenderer"/> class.
        /// </summary>
        /// <param name="bbitem">The bbitem.</param>
        /// <param name="row">The row.</param>
        /// <param name="control">The control.</param>
        protected BarCellRenderer(ButtonBarItem bbitem, ButtonBarRow row, GridGroupingControl control)
        {
            this.control = control;
            this.row = row;
            this.bbitem = bbitem;
        }

        /// <summary>
        /// Gets a value of the current TableCell.
        /// </summary>
        /// <value>The Cell.</value>
        public TableCell Cell
        {
            get
            {
                // This base class never assigns cellRef, so Cell is null unless a derived renderer
                // sets it.
                return cellRef;
            }
        }

        /// <summary>
        /// Creates the bar button ID.
        /// </summary>
        /// <returns>Created Bar button ID. </returns>
        protected internal string CreateBarButtonID()
        {
            // The ID is "barIndex~itemIndex", taken from positions in the grid's ButtonBars and
            // the bar's BarItems: the third item of the second bar gives "1~2". It depends only on
            // the item object, so the numbered page buttons, which all come from one item, share
            // one ID.
            int tbIndex = control.ButtonBars.IndexOf(this.row.Bar);
            int bbIndex = this.row.Bar.BarItems.IndexOf(this.bbitem);
            return tbIndex.ToString() + "~" + bbIndex.ToString();
        }
    }
}
