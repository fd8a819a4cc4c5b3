/*
 * Code-behind for a page that hosts a Syncfusion Window and a panel declared in markup; it runs no
 * logic of its own when it loads.
 */
namespace Pelrobex.IManWebUI.Test
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public partial class SyncfusionWindow : System.Web.UI.Page
    {
        #region Protected Methods

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion Protected Methods

        #region Constructors

        public SyncfusionWindow()
        {
        }

        #endregion Constructors
    }
}
