/*
 * Lists web users and opens the custom property values for one of them. PreRender starts the
 * client-side user manager. SetCustomPropertyValues takes the selected user id from a hidden field
 * and asks SetupPage to switch to CustomPropertyValuesSetup with it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class WebUser : UserControl
    {
        protected HiddenField WebUserIdHidden;
        protected Button WebUserIdButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/WebUserManager.js", true);

            ScriptManager.RegisterStartupScript(this, typeof(WebUser),
                ClientID + Guid.NewGuid(), "new WebUserManager().init()", true);
        }

        protected void SetCustomPropertyValues(object sender, EventArgs e)
        {
            SetupPage page = Page as SetupPage;
            if (page == null)
            {
                return;
            }
            // The id is forwarded as the raw hidden-field string; outside a SetupPage, nothing
            // happens.
            var changePageArgs = new ChangePageEventArgs
            {
                PageId      = "CustomPropertyValuesSetup",
                WebUserId = WebUserIdHidden.Value
            };

            ChangePageEventDelegate += page.ChangePageEventHandler;
            ChangePageEventDelegate?.Invoke(sender, changePageArgs);
        }

        public event SetupPage.ChangePageEventDelegate ChangePageEventDelegate;
    }
}
