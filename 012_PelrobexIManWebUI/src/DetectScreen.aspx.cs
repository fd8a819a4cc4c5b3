/*
 * Stores the screen resolution and zoom from the query string in session, then redirects to the
 * design page; a request without an "action" parameter just renders the page.
 */
using System;
using System.Web.UI;
using Pelrobex.IManWebUI.Resources;
using System.Threading;

namespace Pelrobex.IManWebUI
{
    public partial class DetectScreen : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (Request.QueryString["action"] != null)
                {
                    Session[IManAdmin.SESS_VAR_SCREEN_RES] = Request.QueryString["res"];
                    Session[IManAdmin.SESS_VAR_SCREEN_ZOOM] = Request.QueryString["z"];
                    // Response.Redirect ends the response by throwing ThreadAbortException, which
                    // the catch below absorbs so it is not reported as an error.
                    Response.Redirect("~/Design/" + IManAdmin.PAGE_TRANSFORM_DESIGN);
                }
            }
            catch (ThreadAbortException)
            {
                Server.ClearError();
                return;
            }
        }


    }
}
