/*
 * Ties a transform definition's omit-header XML option to a checkbox. OmitCheckBox reads the
 * option as a bool for the markup, and Save writes the checkbox state back. TransformDefinition
 * must be set before either is used.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI
{
    public partial class OmitHeader : System.Web.UI.UserControl
    {
        public TransformDefinition TransformDefinition { get; set; }

        protected bool OmitCheckBox { get { return TransformDefinition.Options.GetProperty<bool>(GlobalResources.XML_ATTR_XML_WRITE_OMIT_HEADER); } }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void Save()
        {
            // The bool is stored as its string form, "True" or "False".
            TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_OMIT_HEADER, OmitHeaderCheckBox.Checked.ToString(), false);
        }
    }
}
