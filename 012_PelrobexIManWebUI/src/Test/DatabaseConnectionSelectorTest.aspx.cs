/*
 * A test page binds a database connection selector on the first request only. It shows the
 * selector's chosen connection in a label when a button is clicked.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DatabaseConnectionSelectorTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Returning early on postback means DataBind runs once, on the first request.
            if (IsPostBack)
            {
                return;
            }

            DatabaseConnectionSelector.DataBind();
        }

        protected void GetValue_Click(object sender, EventArgs e)
        {
            ValueLabel.Text = DatabaseConnectionSelector.DatabaseConnection;
        }
    }
}
