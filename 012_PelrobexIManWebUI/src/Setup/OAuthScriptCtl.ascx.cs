/*
 * Loads the OAuth authorise handler script and creates a global oauthHandler instance on each
 * render.
 */
using System;
using System.Web.UI;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class OAuthScriptCtl : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected override void OnPreRender(EventArgs e)
        {
            // Base pre-render runs first, and the scripts are registered afterwards.
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Setup/OAuthAuthoriseHandler.js", true);

            const string code = "var oauthHandler = new OAuthAuthoriseHandler();";
            const string name = "oauthHandlerStartup";
            // The Guid suffix makes each registration key unique, so repeated renders are not
            // deduplicated.
            ScriptManager.RegisterStartupScript(this, typeof(OAuths), name + Guid.NewGuid(), code, true);
        }
    }
}
