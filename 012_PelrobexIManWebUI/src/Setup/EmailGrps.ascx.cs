/*
 * Loads the email group manager script and starts it on each render with a uniquely keyed startup
 * call.
 */
using System;
using System.Web.UI;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class EmailGrps : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/EmailGroupManager.js", true);

            // A fresh Guid in the key keeps repeated registrations from being merged.
            ScriptManager.RegisterStartupScript(this, typeof(EmailGrps),
                ClientID + Guid.NewGuid(), "new EmailGroupManager().init();", true);
        }
    }
}
