/*
 * Test page that, on a button click, shows in ValueLabel the value the DatabaseConnectionSelector
 * control currently exposes through DatabaseConnection.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DatabaseConnectionSelectorTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void GetValue_Click(object sender, EventArgs e)
        {
            // String concatenation takes the value as it is; a null value leaves only the prefix
            // text in the label.
            ValueLabel.Text = "DatabaseConnection Value: " + DatabaseConnectionSelector.DatabaseConnection;
        }
    }
}
