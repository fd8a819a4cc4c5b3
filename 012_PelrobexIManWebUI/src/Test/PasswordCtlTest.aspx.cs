/*
 * A test page sets up a password control for the "Password" field of a BasicHttpAuthEntity with a
 * fixed entity id, filling it with an encrypted value on the first request. One button decrypts
 * and shows the control's password. Another button points the control at the field "BadField"
 * instead, so the first button can then be tried against that field.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;
using System.Web.Script.Serialization;
using Pelrobex.IManWebUI.Gridviews;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.PasswordCtl;

namespace Pelrobex.IManWebUI.Test
{
    public partial class PasswordCtlTest : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // EntityType takes the entity's full type name as a string, not a Type object.
                this.PasswordCtl.EntityType = typeof(BasicHttpAuthEntity).FullName;
                this.PasswordCtl.EntityId = "SHOPIFY";
                this.PasswordCtl.FieldName = "Password";
                this.PasswordCtl.Password = "<ENCRYPTED_PASSWORD_PLACEHOLDER>";
            }
        }

        protected void GetPasswordBtn_Click(object sender, EventArgs e)
        {
            // Encryption.DecryptString turns the control's stored encrypted text back into plain
            // text for the label.
            this.PasswordLbl.Text = Encryption.DecryptString(this.PasswordCtl.Password, string.Empty);
        }

        protected void BadBtn_Click(object sender, EventArgs e)
        {
            this.PasswordCtl.EntityType = typeof(BasicHttpAuthEntity).FullName;
            this.PasswordCtl.EntityId = "SHOPIFY";
            // Unlike Page_Load, this runs on a postback and replaces the settings made on the
            // first request.
            this.PasswordCtl.FieldName = "BadField";
            this.PasswordCtl.Password = "<ENCRYPTED_PASSWORD_PLACEHOLDER>";
            this.ActionLbl.Text = "Now Press Show Password";
        }
    }
}
