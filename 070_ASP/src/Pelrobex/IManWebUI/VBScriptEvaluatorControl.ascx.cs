/*
 * Code-behind for a user control with a panel, a check box and a text box; it adds no behavior of
 * its own when the control loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Pelrobex.IManWebUI
{
    public partial class VBScriptEvaluatorControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Runs on each request, postbacks included, and leaves every child control as the markup
        /// and view state set it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
