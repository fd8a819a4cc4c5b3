using System;
using System.Web;
using System.Web.UI;
using Pelrobex.IManWebUI;
using Syncfusion.Web.UI.WebControls.Tools;

namespace Pelrobex.IManWebUI.Reports
{
    public class ReportsPage : Page
    {
        /// <summary>
        /// Index of this page's tab in the master page's tab strip.
        /// </summary>
        private const int TAB_STRIP_PAGE_INDEX = 1;
        private const string TAB_STRIP_PAGE_CTL_ID = "PageOptionsTabStrip";

        /// <summary>
        /// Gets the master.
        /// </summary>
        /// <value>The master.</value>
        public IntManAdmin Master
        {
            // The cast throws if the page's master is not IntManAdmin.
            get { return (IntManAdmin)base.Master; }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set only on first load; postbacks keep the tab strip's own state.
            if (!IsPostBack)
            {
                Master.SetSelectedPageIndex(TAB_STRIP_PAGE_INDEX);
            }
        }

        private void SetPageIndex()
        {
            Control ctl = Master.FindControl(TAB_STRIP_PAGE_CTL_ID);
            if (ctl != null)
            {
                TabStrip ts = (TabStrip)ctl;
                // Requires the strip to hold at least two items.
                ts.SelectedItem = ts.Items[TAB_STRIP_PAGE_INDEX];
            }
        }
    }
}
