/*
 * Shows the editor for one custom property set and returns to the set list after a save. OnInit
 * checks for the "saveUserAndReturn" postback argument and, if it is present, raises a page change
 * to CustomPropertySetsSetup without running the base init. OnPreRender starts the client-side
 * manager with the set id from session and the save button's client id.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class CustomPropertiesSetup : UserControl
    {
        protected Button SaveRtnBtn;

        protected override void OnInit(EventArgs e)
        {
            if (Page.IsPostBack && Request["__EVENTARGUMENT"] == "saveUserAndReturn")
            {
                SetupPage page = Page as SetupPage;
                // When the page is not a SetupPage, the method also returns without calling
                // base.OnInit.
                if (page == null)
                {
                    return;
                }

                var changePageArgs = new ChangePageEventArgs
                {
                    PageId = "CustomPropertySetsSetup"
                };

                // Attaches SetupPage's handler just before raising, so the event reaches the page
                // that swaps the displayed control.
                ChangePageEventDelegate += page.ChangePageEventHandler;
                ChangePageEventDelegate?.Invoke(this, changePageArgs);
                return;
            }

            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            object customPropertySetIdValue = Session["CustomPropertySetId"];
            // With no set id in session, nothing is registered and the client-side editor is not
            // started.
            if (customPropertySetIdValue == null)
            {
                return;
            }

            // The cast throws InvalidCastException if the session value is not a boxed int.
            int customPropertySetId = (int) customPropertySetIdValue;
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/CustomPropertySetManager.js", true);
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/CustomPropertyManager.js", true);

            string script =
                $"new CustomPropertyManager().init({customPropertySetId}, '{SaveRtnBtn.ClientID}');";

            // The key includes a new Guid, so every call registers a separate startup script.
            ScriptManager.RegisterStartupScript(this, typeof(CustomPropertiesSetup),
                ClientID + Guid.NewGuid(), script, true);
        }

        public event SetupPage.ChangePageEventDelegate ChangePageEventDelegate;
    }
}
