/*
 * Page code-behind declaring only references to a form, an HTML file input and a button.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Pelrobex.IManWebUI.Upload
{
    public partial class UploadForm : Page
    {
        protected HtmlForm form1;
        protected HtmlInputFile FileInput;
        protected Button btnUpload;
    }
}
