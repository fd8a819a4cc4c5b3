/*
 * Edits the description stored in a transform definition's options. TransFormDescription reads the
 * stored value for the markup, and Save writes the text box content back. Before rendering, a
 * client script is registered that receives the text box and the definition's hash code.
 * TransformDefinition must be assigned before the description is read or saved.
 */
using Pelrobex.IManWebUI.Controls;
using System;
using System.Web.UI;
using MediatR;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI
{
    public partial class DescriptionControl : System.Web.UI.UserControl
    {
        private TransformDefinition _TransformDefinition;

        public TransformDefinition TransformDefinition
        {
            get { return _TransformDefinition; }
            set { _TransformDefinition = value; }
        }

        protected string TransFormDescription
        {
            get
            {
                // Reads the description from the definition's options each time it is called, so
                // the value always reflects what is currently stored.
                return TransformDefinition.Options.GetProperty<string>(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION);
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {


        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            // Without a definition there is no hash code to pass, so no script is registered.
            if (TransformDefinition != null)
            {
                ScriptUtils.RegisterClientScript(this, "/js/DescriptionControlMessageHandler.js", true);
                
                var js = "let descriptionControlMessageHandler = new DescriptionControlMessageHandler('"
                         + DescriptionTextBox.ClientID + "', '"
                         + TransformDefinition.HashCode + "');";

                var sKey = "DescriptionControlMessageHandler";
                ScriptManager.RegisterStartupScript(this, typeof(DescriptionControl), sKey, js, true);
            }
        }

        public void Save()
        {
            // Overwrites the stored description with the text box content, including an empty
            // string.
            TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_TRANSFORM_DESCRIPTION, DescriptionTextBox.Text, false);
        }
    }
}
