/*
 * Registers a jQuery script include on every request for this page, which hosts the workflow users
 * control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Test
{
    public partial class WorflowUserAdminTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery-1.10.2.min.js"));
        }
    }
}
