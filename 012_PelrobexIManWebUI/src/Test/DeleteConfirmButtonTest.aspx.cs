/*
 * A test page for the delete-with-confirm button. On every request it subscribes to the button's
 * Confirm event, and when the event fires it writes a marker into a text box.
 */
using System;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.Test
{
    public partial class DeleteConfirmButtonTest : System.Web.UI.Page
    {
        #region protected properties
        protected void Page_Load(object sender, EventArgs e)
        {
            DeleteButton.Confirm += DeleteButton_Confirm;
        }

        protected void DeleteButton_Confirm(object sender, EventArgs e)
        {
            PostBackEvent.Text = "Confirm Raised";
        }
        #endregion
    }
}
