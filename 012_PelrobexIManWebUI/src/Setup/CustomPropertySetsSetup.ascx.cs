/*
 * Lists custom property sets and opens one for editing. OnPreRender loads and starts the
 * client-side set manager. OnClick reads the chosen set id from a hidden field and asks SetupPage
 * to switch to CustomPropertiesSetup with that id.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Setup
{
    public class CustomPropertySetsSetup : UserControl
    {
        protected HiddenField CustomPropertySetId;
        protected Button CustomPropertySetIdButton;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this,
                "/jscript/Managers/CustomPropertySetManager.js", true);

            ScriptManager.RegisterStartupScript(this, typeof(CustomPropertySetsSetup),
                ClientID + Guid.NewGuid(), "new CustomPropertySetManager().Init();", true);

            base.OnPreRender(e);
        }

        protected void OnClick(object sender, EventArgs e)
        {
            // Outside a SetupPage, the click does nothing.
            SetupPage page = Page as SetupPage;
            if (page == null)
            {
                return;
            }
            // int.Parse throws FormatException when the hidden field is empty or not a number.
            var changePageArgs = new ChangePageEventArgs
            {
                PageId = "CustomPropertiesSetup",
                CustomPropertySetId = int.Parse(CustomPropertySetId.Value)
            };

            ChangePageEventDelegate += page.ChangePageEventHandler;
            ChangePageEventDelegate?.Invoke(sender, changePageArgs);
        }

        public event SetupPage.ChangePageEventDelegate ChangePageEventDelegate;
    }
}
