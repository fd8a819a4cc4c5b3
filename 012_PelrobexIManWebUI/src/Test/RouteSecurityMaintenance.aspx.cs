/*
 * Registers a jQuery script include on every request for this page, which hosts the route security
 * maintenance control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Test
{
    public partial class RouteSecurityMaintenanceTest : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.ClientScript.RegisterClientScriptInclude("JQUERY", Page.ResolveClientUrl("~/jscript/jquery.min.js"));
        }
    }
}
