// Missing class (070's MemberPages/UserSetup.aspx inherits it; declared nowhere): the user preferences page, where
// signed-in users keep their own settings in the user settings form (IsUserAccess="true" in its markup).
using System;
using System.Web.UI;

namespace Pelrobex.IManWebUI
{
    public class UserSetup : Page
    {
        protected UserConfig UserConfig;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                UserConfig.DataBind();
        }
    }
}
