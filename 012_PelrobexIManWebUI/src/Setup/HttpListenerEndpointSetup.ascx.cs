/*
 * Lists HTTP listener endpoints and opens the web-user assignment view for one of them. PreRender
 * starts the client-side endpoint manager. AssignWebUsers takes the endpoint id from a hidden
 * field and raises a page change on SetupPage.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class HttpListenerEndpointSetup : UserControl
    {
        protected HiddenField HttpListenerEndpointIdHidden;
        protected Button HttpListenerEndpointIdButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/HttpListenerEndpointManager.js", true);

            ScriptManager.RegisterStartupScript(this, typeof(HttpListenerEndpointSetup),
                ClientID + Guid.NewGuid(), "new HttpListenerEndpointManager().init();", true);
        }

        protected void AssignWebUsers(object sender, EventArgs e)
        {
            SetupPage page = Page as SetupPage;
            if (page == null)
            {
                return;
            }
            // The id is forwarded as the raw hidden-field string with no parsing, so an empty
            // value is passed on as empty.
            var changePageArgs = new ChangePageEventArgs
            {
                PageId = "HttpListenerEndpointWebUsersSetup",
                HttpListenerEndpointId = HttpListenerEndpointIdHidden.Value
            };

            // The handler is attached only when a SetupPage hosts the control, just before the
            // event is raised.
            ChangePageEventDelegate += page.ChangePageEventHandler;
            ChangePageEventDelegate?.Invoke(sender, changePageArgs);
        }

        public event SetupPage.ChangePageEventDelegate ChangePageEventDelegate;
    }
}
