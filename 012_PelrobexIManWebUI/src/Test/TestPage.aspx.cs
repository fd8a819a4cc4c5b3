/*
 * Admin test page that trims a Syncfusion group bar for users who are not administrators. On the
 * first request, admin status comes from the membership user under forms authentication; under any
 * other scheme everyone is treated as an admin. For non-admins, only sub-items whose ID is in an
 * allow list are kept, and any top-level item left with no children is then removed. Items are
 * collected into lists first and removed afterwards, because a collection cannot be changed while
 * it is being enumerated.
 */
namespace Pelrobex.IManWebUI.Test
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    using Pelrobex.Membership;

    using Syncfusion.Web.UI.WebControls.Tools;

    public partial class TestPage : System.Web.UI.Page
    {
        #region Private Properties

        /// <summary>
        /// Index into the master page's tab strip used by SetPageIndex; 2 selects the third tab.
        /// </summary>
        private const int TAB_STRIP_PAGE_INDEX = 2;

        private const string TAB_STRIP_PAGE_CTL_ID = "PageOptionsTabStrip";

        private const string SETUP_ITEM_LOOKUP_TABLE_MAINT = "LookupTableMaintItem";

        /// <summary>
        /// Allow list of group bar sub-item IDs that non-admin users keep; it is rebuilt on every
        /// Page_Load.
        /// </summary>
        private string[] _nonAdminAllowedControls;

        #endregion Private Properties

        #region Constructors

        public TestPage()
        {
        }

        #endregion Constructors

        #region Protected Methods

        protected void Page_Load(object sender, EventArgs e)
        {
            this._nonAdminAllowedControls = new string[1] { SETUP_ITEM_LOOKUP_TABLE_MAINT };

            if (!IsPostBack)
            {
                this.AuthoriseGroupBarFunctions();
            }
        }

        /// <summary>
        /// Selection handler for the group bar; it returns true for every item.
        /// </summary>
        protected bool AdminGroupBar_ItemSelect(object sender, GroupBarCommandEventArgs e)
        {
            return true;
        }

        #endregion Protected Methods

        #region Private Methods

        private void AuthoriseGroupBarFunctions()
        {
            var hiddenGroupBarItems = new List<GroupBarItem>();

            bool isAdmin = false;
            if (MembershipHelper.IsFormsAuthentication())
            {
                PelrobexMembershipUser user = (PelrobexMembershipUser)System.Web.Security.Membership.GetUser();
                isAdmin = true;
                isAdmin = user.IsAdmin;
            }
            else
            {
                // integrated security
                isAdmin = true;
            }

            if (!isAdmin)
            {
                foreach (GroupBarItem item in this.AdminGroupBar.Items)
                {
                    var hiddenSubItems = new List<GroupBarItem>();
                    if (item.HasSubNodes)
                    {
                        foreach (GroupBarItem subItem in item.Items)
                        {
                            // Array.IndexOf returns -1 when the ID is absent, so with only
                            // LookupTableMaintItem in the list, a sub-item with that ID stays and
                            // a sub-item with any other ID is hidden.
                            if (Array.IndexOf(_nonAdminAllowedControls, subItem.ID, 0) == -1)
                            {
                                hiddenSubItems.Add(subItem);
                            }
                        }
                    }
                    foreach (GroupBarItem hiddenSubItem in hiddenSubItems)
                    {
                        item.Items.Remove(hiddenSubItem);
                    }

                    // if after removal node has no children delete the parent node as well
                    if (item.Items.Count == 0)
                    {
                        // An item whose Items collection was already empty is also removed here,
                        // because nothing was taken out of it and its count is still zero.
                        hiddenGroupBarItems.Add(item);
                    }
                }

                foreach (GroupBarItem hiddenGroupBarItem in hiddenGroupBarItems)
                {
                    AdminGroupBar.Items.Remove(hiddenGroupBarItem);
                }
            }
        }

        private void SetPageIndex()
        {
            var c = this.Master.FindControl(TAB_STRIP_PAGE_CTL_ID);
            if (c != null)
            {
                // The cast assumes the control with that ID is a TabStrip; any other control type
                // throws InvalidCastException.
                TabStrip ts = (TabStrip)c;
                ts.SelectedItem = ts.Items[TAB_STRIP_PAGE_INDEX];
            }
        }

        #endregion Private Methods
    }
}
