/*
 * Master page for the workflow pages: at Init it hides the first three tab strip items for users
 * marked workflow-only under forms authentication, Load data-binds the page header, and two
 * buttons handle logout and the user preferences page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Workflow.WorkflowControls;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.Workflow
{
    public partial class WorkflowUI : System.Web.UI.MasterPage
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            // Runs at Init so the tab visibility is set before the later page stages.
            AuthorisePageOptionsAndRedirect();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Header.DataBind();
        }

        protected void Logout_OnClick(object sender, EventArgs e)
        {
            Logout();
        }

        protected void Preferences_OnClick(object sender, EventArgs e)
        {
            RedirectUserSetup();
        }

        private void RedirectUserSetup()
        {
            Response.Redirect("~/MemberPages/UserSetup.aspx");
        }

        private void Logout()
        {
            // Session is abandoned, the forms ticket removed and only then the browser sent to the
            // login page.
            Session.Abandon();
            FormsAuthentication.SignOut();
            FormsAuthentication.RedirectToLoginPage();
        }

        private void AuthorisePageOptionsAndRedirect()
        {
            if (MembershipHelper.IsFormsAuthentication())
            {
                // The membership user name is the key used to load the User record.
                User user = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, System.Web.Security.Membership.GetUser().UserName);
                if (user != null)
                {
                    // Null preferences count as not workflow-only, so all tabs stay visible.
                    if (user.WorkflowPreferences != null && user.WorkflowPreferences.WorkflowOnlyUser)
                    {
                        if (this.PageOptionsTabStrip.Items.Count > 1)
                        {
                            this.PageOptionsTabStrip.Items[0].Visible = false;
                            this.PageOptionsTabStrip.Items[1].Visible = false;
                            this.PageOptionsTabStrip.Items[2].Visible = false;
                        }
                    }
                }
            }
        }
    }
}
