/*
 * Hosts the admin setup screens: a group bar lists the setup items, and the selected item's
 * PageViewID picks the user control that is loaded into ControllerPanel. On the first request the
 * page selects its tab in the master, prunes the group bar by authorisation, and loads the first
 * remaining item. Non-admin users keep only the lookup-table maintenance item. Child controls can
 * switch pages through ChangePageEventHandler, which passes ids through Session. Every loaded or
 * restored control that implements IErrorReport receives the shared ErrorReport.
 */
#region WEB REFERENCES

using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using Pelrobex.Utils;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using Syncfusion.Web.UI.WebControls.Tools;

#endregion

namespace Pelrobex.IManWebUI.Setup
{
    /// <since>5.0.0</since>
    public class SetupPage : Page
    {
        #region FIELDS

        protected UpdatePanel GroupBarUpdatePanel;
        protected GroupBar AdminGroupBar;
        protected GroupBarItem LookupTableMaintItem;
        protected GroupBarItem LookupTablesItem;
        protected GroupBarItem LookupsItem;
        protected GroupBarItem CounterItem;
        protected GroupBarItem CommonFunctionsItem;
        protected GroupBarItem BasicAuthItem;
        protected GroupBarItem OAuthsItem;
        protected GroupBarItem WebserviceBehaviourItem;
        protected GroupBarItem WebserviceLookupItem;
        protected GroupBarItem CustomPropertySetsSetup;
        protected GroupBarItem HttpListenerEndpoint;
        protected GroupBarItem WebUser;
        protected GroupBarItem DBConnectionsItem;
        protected GroupBarItem SmtpServersItem;
        protected GroupBarItem PopServersItem;
        protected GroupBarItem EmailGrpsItem;
        protected GroupBarItem FTPServersItem;
        protected GroupBarItem SystemConnectorsItem;
        protected GroupBarItem FileEventsItem;
        protected GroupBarItem MonitorsItem;
        protected GroupBarItem SchedulingOptionsItem;
        protected GroupBarItem UsersItem;
        protected GroupBarItem VersionsItem;
        protected DynamicControlsPlaceholder ControllerPanel;
        protected SaveCallBackControl ErrorReport;

        /// <summary>
        /// Position of this page's tab in the master's tab strip; SetPageIndex indexes Items with
        /// it, so the strip needs at least three items.
        /// </summary>
        private const int TAB_STRIP_PAGE_INDEX = 2;
        private const string TAB_STRIP_PAGE_CTL_ID = "PageOptionsTabStrip";

        /// <summary>
        /// Matched against GroupBarItem.ID; only the lookup-table maintenance id goes into the
        /// non-admin allow list.
        /// </summary>
        private const string SETUP_ITEM_LOOKUP_TABLE_MAINT = "LookupTableMaintItem";
        private const string SETUP_ITEM_DATABASE_CONN = "DBConnectionsItem";
        private const string SETUP_ITEM_SYSTEM_CONNECTORS = "SystemConnectorsItem";
        private const string SETUP_ITEM_EMAIL_SERVERS = "EmailServersItem";
        private const string SETUP_ITEM_EMAIL_GROUPS = "EmailGroupsItem";
        private const string SETUP_ITEM_VERSIONS = "VersionsItem";

        /// <summary>
        /// Rebuilt on every Page_Load, before AuthoriseGroupBarFunctions reads it.
        /// </summary>
        private string[] _nonAdminAllowedControls;
        #endregion

        #region DELEGATES

        public delegate void ChangePageEventDelegate(object sender, ChangePageEventArgs e);

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The master page must be an IntManAdmin, or this cast throws InvalidCastException.
        /// </summary>
        public new IntManAdmin Master
        {
            get
            {
                return (IntManAdmin)base.Master;
            }
        }

        #endregion

        #region EVENT HANDLERS

        protected void Page_Load(object sender, System.EventArgs e)
        {
            _nonAdminAllowedControls = new string[] { SETUP_ITEM_LOOKUP_TABLE_MAINT };
            // Runs only on the first request; on postbacks the loaded control is wired up again
            // through ControllerPanel_ControlRestored.
            if (!IsPostBack)
            {
                Master.SetSelectedPageIndex(TAB_STRIP_PAGE_INDEX);
                AuthoriseGroupBarFunctions();
                        
                // Both levels are checked, so an empty bar, or a first group with no children,
                // loads no page.
                if((AdminGroupBar.Items.Count > 0) && (AdminGroupBar.Items[0].Items.Count > 0))
                {
                    GroupBarItem item = AdminGroupBar.Items[0].Items[0];
                    SetPage(item.PageViewID);
                }
            }
        }

        protected bool AdminGroupBar_ItemSelect(object sender, GroupBarCommandEventArgs e)
        {
            return true;
        }

        private void AuthoriseGroupBarFunctions()
        {
            List<GroupBarItem> listItemsToBeRemovedFromParent = new List<GroupBarItem>();
            bool isMemberOfAdmin = false;

            // Outside forms authentication every user is treated as admin. The user object from
            // the membership provider is cast to PelrobexMembershipUser, so the configured provider
            // must return that type.
            if (MembershipHelper.IsFormsAuthentication())
            {
                PelrobexMembershipUser muser = (PelrobexMembershipUser)System.Web.Security.Membership.GetUser();
                isMemberOfAdmin = true;
                isMemberOfAdmin = muser.IsAdmin;
            }
            else
            {
                isMemberOfAdmin = true;
            }
            
            for (int i = 0; i < AdminGroupBar.Items.Count; i++)
            {
                // Matches on display text, not ID.
                if(AdminGroupBar.Items[i].Text == "Workflow")
                {
                    AdminGroupBar.Items.RemoveAt(i);
                }
            }
            
            // Removals happen after each loop finishes, so the collection being enumerated is not
            // changed during the loop.
            if (!isMemberOfAdmin)
            {
                foreach (GroupBarItem parentItem in AdminGroupBar.Items)
                {
                    // 1. find the protected members in the child items, then move each one to the list to be removed - removing them from the child nodes
                    List<GroupBarItem> listChildItemsToBeRemoved = new List<GroupBarItem>();
                    if (parentItem.HasSubNodes)
                    {
                        foreach (GroupBarItem childItem in parentItem.Items)
                        {
                            // IndexOf returns -1 when the child's ID is absent from the allow
                            // list.
                            if (Array.IndexOf(_nonAdminAllowedControls, childItem.ID, 0) == -1) // if item is not a match
                                listChildItemsToBeRemoved.Add(childItem);
                        }

                        foreach (GroupBarItem item2BeRemoved in listChildItemsToBeRemoved)
                        {
                            parentItem.Items.Remove(item2BeRemoved);
                        }
                    }
                    
                    // 2. if item has no children, need to move it to the list to be deleted - because those items would be meaningless
                    if (parentItem.Items.Count == 0)
                        listItemsToBeRemovedFromParent.Add(parentItem);
                }

                // 3. remove the found items
                foreach (GroupBarItem item2BeRemoved in listItemsToBeRemovedFromParent)
                {
                    AdminGroupBar.Items.Remove(item2BeRemoved);
                }
            }
        }

        /// <summary>
        /// Does nothing when the master has no control with the tab strip id.
        /// </summary>
        private void SetPageIndex()
        {
            Control control = Master.FindControl(TAB_STRIP_PAGE_CTL_ID);
            
            if(control != null)
            {
                TabStrip ts = (TabStrip)control;
                ts.SelectedItem = ts.Items[TAB_STRIP_PAGE_INDEX];
            }
        }

        protected bool AdminGroupBar_OnItemSelect(object sender, GroupBarCommandEventArgs e)
        {
            SetPage(e.Item.PageViewID);
            return true;
        }

        /// <summary>
        /// The control path is built from pageId; for example, "LookupTables" loads
        /// "~/Setup/LookupTables.ascx". The fixed ID keeps child control ids stable when pages are
        /// swapped.
        /// </summary>
        private void SetPage(string pageId)
        {
            // Create a child user control.
            Control ctl = LoadControl("~/Setup/" + pageId + ".ascx");
            ctl.ID = "DynamicID";
            
            // Clear initial controls.
            if (ControllerPanel.Controls.Count != 0)
            {
                // The panel holds at most one page, so only index 0 is removed before the new
                // control is added.
                ControllerPanel.Controls.RemoveAt(0);
            }
            ControllerPanel.Controls.Add(ctl);
            // The error report is attached before DataBind, so it is already available to the
            // control while binding.
            SetErrorReport(ctl);
            ctl.DataBind();
        }

        /// <summary>
        /// Puts the ids from the event args into Session before loading the requested page.
        /// </summary>
        public void ChangePageEventHandler(object sender, ChangePageEventArgs e)
        {
            Session["CustomPropertySetId"] = e.CustomPropertySetId;
            Session["HttpListenerEndpointId"] = e.HttpListenerEndpointId;
            Session["WebUserId"] = e.WebUserId;
            SetPage(e.PageId);
        }
        
        /// <summary>
        /// Controls that don't implement IErrorReport are left unchanged.
        /// </summary>
        private void SetErrorReport(Control control)
        {
            IErrorReport errorReportable;
            errorReportable = control as IErrorReport;
            if (errorReportable != null)
            {
                errorReportable.ErrorReport = ErrorReport;
            }
        }

        /// <summary>
        /// A control restored on postback is a new instance, so it needs the error report assigned
        /// again.
        /// </summary>
        protected void ControllerPanel_ControlRestored(object sender, DynamicControlEventArgs e)
        {
            SetErrorReport(e.DynamicControl);
        }

        #endregion
    }
}
