/*
 * Tracks the sidebar's highlighted page and its collapsed state. On the first request the page
 * name comes from the request path and the collapsed flag from a cookie. After that the flag
 * persists in view state across postbacks, while the logo image URLs are resolved on every
 * request.
 */
using System;
using System.Web.UI;

namespace Pelrobex.IManWebUI
{
    public partial class Sidebar : UserControl
    {
        /// <summary>
        /// Empty until SetActivePage is called or the path matches one of the known sections.
        /// </summary>
        public string CurrentPage { get; set; } = "";

        public bool IsCollapsed
        {
            get
            {
                // A missing entry reads as not collapsed.
                var state = ViewState["SidebarCollapsed"];
                return state != null && (bool)state;
            }
            set
            {
                ViewState["SidebarCollapsed"] = value;
            }
        }

        public void SetActivePage(string pageName)
        {
            CurrentPage = pageName;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Auto-detect current page from URL
                string url = Request.Path.ToLower();
                // Checks run in order on the lower-cased path and the first match wins, so
                // "/setup/design/" yields Design. An unmatched path leaves CurrentPage unchanged.
                if (url.Contains("/design/"))
                    CurrentPage = "Design";
                else if (url.Contains("/schedule/"))
                    CurrentPage = "Scheduling";
                else if (url.Contains("/setup/"))
                    CurrentPage = "Setup";
                else if (url.Contains("/userprofile/"))
                    CurrentPage = "User";

                // Restore collapsed state from cookie
                var cookie = Request.Cookies["sidebar_collapsed"];
                if (cookie != null)
                {
                    // Only the exact value "true" collapses the sidebar. Any other cookie value
                    // sets the flag to false.
                    IsCollapsed = cookie.Value == "true";
                }
            }

            // Set image URLs (runtime resolution with ~)
            var logoUrl = ResolveUrl("~/images/pelrobex.jpg");
            var logoTextUrl = ResolveUrl("~/images/pelrobex-text.PNG");
            LogoImage.ImageUrl = logoUrl;
            LogoTextImage.ImageUrl = logoTextUrl;
        }

        protected void Logout_OnClick(object sender, EventArgs e)
        {
            var basePage = Page.Master as IntManAdmin;
        }
    }
}
