/*
 * Supplies the smart-tag panel for a GridPager. Four properties mirror the pager, and their
 * setters go through the pager's property descriptors rather than assigning fields, so a designer
 * host sees the change. GetSortedActionItems lists the properties under two headers. Controls
 * collects the IDs of page controls that PagerUtils.FindControl resolves to an IPagingContainer,
 * and the first of these fills PagingControlID when it is empty.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.ComponentModel.Design;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Designers
{
    public class GridPagerActionList : System.ComponentModel.Design.DesignerActionList 
    {
        private GridPager gridPager;
        private System.ComponentModel.Design.DesignerActionUIService designerActionUISvc;
        /// <summary>
        /// Has a fixed 100 slots and is reused on every read of Controls; slots past those written
        /// by the current read keep what an earlier read left, null at first.
        /// </summary>
        public string[] ctrlArray = new String[100];
        public GridPagerActionList(GridPager component)
            : base(component)
        {
            gridPager = component;
            designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }

        /// <summary>
        /// Throws ArgumentException with the pager's localized message and the property name when
        /// the pager has no such property.
        /// </summary>
        private PropertyDescriptor GetPropertyByName(object obj, String propName)
        {

            PropertyDescriptor prop = TypeDescriptor.GetProperties(obj)[propName];
            if (prop == null)
            {
                throw new ArgumentException
                    (this.gridPager.Localization.MatchingPropertyException, propName);
            }
            return prop;
        }
        /// <summary>
        /// Walks only the page's top-level controls, skips GridPager instances, and writes matching
        /// IDs from index 0 upward; an exception from FindControl skips that control.
        /// </summary>
        public string[] Controls
        {
            get
            {
                int i = 0;
                foreach (Control ctrl in gridPager.Page.Controls)
                {
                    IPagingContainer icontainer;
                    if (!(ctrl is GridPager))
                    {
                        try
                        {
                            icontainer = PagerUtils.FindControl<IPagingContainer>(ctrl.ID, gridPager);
                            if (icontainer != null)
                            {
                                ctrlArray.SetValue(ctrl.ID, i);
                                i++;
                            }
                        }
                        catch { }
                    }
                }
                return ctrlArray;
            }
        }

         public int PageSize
        {
            get
            {
                return gridPager.PageSize;
            }
            set
            {
                // Setting through the descriptor instead of the property directly lets the
                // designer record the change.
                GetPropertyByName(this.gridPager, "PageSize").SetValue(this.gridPager, value);
            }
        }
         public string PagingControlID
         {
             get
             {
                return gridPager.PagingControlID;
             }
             set
             {
                 GetPropertyByName(this.gridPager, "PagingControlID").SetValue(this.gridPager, value);
             }
         }
         public string Skin
         {
             get
             {
                    return gridPager.Skin;
             }
             set
             {
                 GetPropertyByName(this.gridPager, "Skin").SetValue(this.gridPager, value);
             }
         }
         public GridPagerItemCollection PagerItems
         {
             get
             {
                 return gridPager.PagerItems;
             }
             set
             {
                 GetPropertyByName(this.gridPager, "PagerItems").SetValue(this.gridPager, value);
             }
         }
         /// <summary>
         /// The property items name properties of this class, and their category strings match the
         /// two header names, so renaming either one breaks the panel binding. Reading Controls[0]
         /// here scans the page each time the panel is built.
         /// </summary>
         public override DesignerActionItemCollection GetSortedActionItems()
         {
             DesignerActionItemCollection items = new DesignerActionItemCollection();

             items.Add(new DesignerActionHeaderItem("GridPagerItem"));
             items.Add(new DesignerActionHeaderItem("CollectionEditor"));
             items.Add(new DesignerActionPropertyItem("PageSize", "Page Size", "GridPagerItem", "Size of the Page."));
             // When no PagingControlID is set, the first paging control found is written into
             // PagingControlID as the panel is built.
             if (string.IsNullOrEmpty(PagingControlID) && this.Controls[0] != null)
                 PagingControlID = this.Controls[0];
             items.Add(new DesignerActionPropertyItem("PagingControlID", "PagingControl ID", "GridPagerItem", "ID of the PagingControl."));
             items.Add(new DesignerActionPropertyItem("Skin", "Skin", "GridPagerItem", "AutoFormat Skin."));
             items.Add(new DesignerActionPropertyItem("PagerItems", "Pager Items", "CollectionEditor", "Pager Items."));
             return items;
         }
    }
}
