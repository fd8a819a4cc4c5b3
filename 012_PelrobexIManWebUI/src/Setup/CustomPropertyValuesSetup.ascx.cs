/*
 * Edits custom property values for one web user and returns to the web user list after a save.
 * OnInit intercepts the "saveUserAndReturn" postback and raises a change to the WebUser page
 * before base init runs. OnPreRender starts the client-side value manager with the user id from
 * session and the save button's client id.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class CustomPropertyValuesSetup : UserControl
    {
        protected Button SaveRtnBtn;

        protected override void OnInit(EventArgs e)
        {
            if (Page.IsPostBack && Request["__EVENTARGUMENT"] == "saveUserAndReturn")
            {
                SetupPage page = Page as SetupPage;
                if (page == null)
                {
                    return;
                }

                // When the argument matches, this returns early and skips base.OnInit.
                var changePageArgs = new ChangePageEventArgs
                {
                    PageId = "WebUser"
                };

                ChangePageEventDelegate += page.ChangePageEventHandler;
                ChangePageEventDelegate?.Invoke(this, changePageArgs);
                return;
            }

            base.OnInit(e);
        }


        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
        protected override void OnPreRender(System.EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/CustomPropertyValueManager.js", true);

            // A missing WebUserId in session gives an empty quoted string in the script.
            string script = $"new CustomPropertyValueManager().init('{Session["WebUserId"]}','{SaveRtnBtn.ClientID}');";

            System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(CustomPropertyValuesSetup),
                ClientID + Guid.NewGuid(), script, true);

            base.OnPreRender(e);
        }

        public event SetupPage.ChangePageEventDelegate ChangePageEventDelegate;
    }
}
