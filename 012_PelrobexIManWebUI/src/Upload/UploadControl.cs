/*
 * Code-behind for an upload user control with a panel, a file input and an upload button element.
 * It does nothing on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Pelrobex.IManWebUI.Upload
{
    public class UploadControl : UserControl
    {
        protected Panel ViewPanel;
        protected FileUpload FileUpload;
        protected HtmlGenericControl uploadButton;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
