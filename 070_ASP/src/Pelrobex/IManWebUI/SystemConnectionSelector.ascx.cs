/*
 * Lets a host page read or preset the assembly and version text boxes as strings; each property
 * passes straight through to the box's Text.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.IManPlugins;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI
{
    public partial class SystemConnectionSelector : System.Web.UI.UserControl
    {
        /// <summary>
        /// Nothing is checked or converted here; the value is stored in the box as given.
        /// </summary>
        public string SelectedAssembly
        {
            get { return this.AssemblyTxtBox.Text; }
            set { this.AssemblyTxtBox.Text = value; }
        }

        public string SelectedVersion
        {
            get { return this.VersionTxtBox.Text; }

            set { this.VersionTxtBox.Text = value; }
        }
    }

}
