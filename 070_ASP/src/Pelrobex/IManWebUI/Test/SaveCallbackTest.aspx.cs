/*
 * Exercises the save-callback control: the open button hands it a server window with fixed HTML,
 * and each postback shows the control's Result in a label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Pelrobex.IManWebUI.Test
{
    public partial class SaveCallbackTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs before the click handler, so the label shows Result as it stood
            // before this request's SetServerCallback call.
            if (this.IsPostBack)
            {
                this.SaveCallBackResultLbl.Text = String.Format("SaveCallback returned {0}", this.SaveCallbackCtl.Result);
            }
        }

        protected void OpenBtn_Click(object sender, EventArgs e)
        {
            this.SaveCallbackCtl.SetServerCallback("Server Window", "<div><DIV>Server Window Member A<br>Member B</div></div>", null, this.ClientModelFeatureName, null, null);
        }
    }
}
