using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Upload;

namespace Pelrobex.IManWebUI.Upload
{
    public partial class UploadCtl : UploadControl
    {
    }
}
