/*
 * User control code-behind holding only field references to a panel, a file-upload control and an
 * HTML element.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Upload
{
    public class UploadControl : System.Web.UI.UserControl
    {
        protected Panel ViewPanel;
        protected FileUpload FileUpload;
        protected HtmlGenericControl uploadButton;
    }
}
