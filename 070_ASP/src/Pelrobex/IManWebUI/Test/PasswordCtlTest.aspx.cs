/*
 * Test page with two buttons that each generate a random password through
 * PasswordCtl.AutogeneratePassword with maxNumber 5 and show the result in ActionLbl. The first
 * handler also builds an RpctMembershipProvider and sets its login host and port before
 * generating. The second runs generation inside a try block and shows the exception message
 * instead of a password.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelrobex.Membership;
using System.Resources;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Test
{
    public partial class PasswordCtlTest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void GetPasswordBtn_Click(object sender, EventArgs e)
        {
            RpctMembershipProvider provider = new RpctMembershipProvider("ManagedId=IMAN");
            provider.SetLoginHost("sqlhost.example");
            provider.SetLoginPort(1002);

            // A new time-seeded Random is created on each click and passed to the generator.
            Random random = new Random();
            int maxNumber = 5;
            string newPassword = PasswordCtl.AutogeneratePassword(random, maxNumber);

            ActionLbl.Text = "Password (maxNumber = " + maxNumber + "): " + newPassword;
        }

        protected void BadBtn_Click(object sender, EventArgs e)
        {
            ActionLbl.Text = "BAD PASSWORD: " + BadPassword();
        }

        private string BadPassword()
        {
            try
            {
                Random random = new Random();
                int maxNumber = 5;
                string newPassword = PasswordCtl.AutogeneratePassword(random, maxNumber);

                return "Bad Outcome: " + newPassword;
            }
            catch (Exception ex)
            {
                // On failure the exception message takes the password's place, so BadBtn_Click
                // shows it after its prefix.
                return ex.Message;
            }
        }
    }
}
