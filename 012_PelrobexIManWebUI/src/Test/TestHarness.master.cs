/*
 * Master page for the test pages, with preferences and logout image buttons. Loading binds data
 * expressions in the page header. Preferences redirects to the user setup page; logout abandons
 * the session, signs out of forms authentication and sends the user to the login page.
 */
namespace Pelrobex.IManWebUI.Test
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public partial class TestHarness : System.Web.UI.MasterPage
    {
        #region Constructor

        public TestHarness()
        {
        }
        #endregion


        #region Method Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the header is bound, so data-binding expressions inside the head element are
            // evaluated without binding the rest of the page.
            this.Page.Header.DataBind();
        }

        protected void Logout_OnClick(object sender, EventArgs e)
        {
            this.Logout();
        }

        protected void Preferences_OnClick(object sender, EventArgs e)
        {
            this.RedirectUserSetup();
        }
        #endregion


        #region Helper methods

        private void RedirectUserSetup()
        {
            Response.Redirect("~/MemberPages/UserSetup.aspx");
        }

        private void Logout()
        {
            Session.Abandon();
            System.Web.Security.FormsAuthentication.SignOut();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }

        #endregion


    }
}
