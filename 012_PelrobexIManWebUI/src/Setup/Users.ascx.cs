// Missing class (070's Setup/Users.ascx inherits it; declared nowhere): the setup panel's "Users" item. Its grid lists
// the site's users through MembershipUserAndProfileODS; a row opened in the grid's form shows that user in the user
// settings form (UserConfig, the admin rows shown), which binds GetUser().
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Membership;
using Pelrobex.Data.Repository.Membership;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace Pelrobex.IManWebUI
{
    public class Users : UserControl
    {
        private const string FIELD_USER_NAME = "UserName";

        protected UpdatePanel GridPanel;
        protected GridGroupingControl UserGrid;
        protected ObjectDataSource UserDataSource;

        /// <summary>The user of the record open in the grid's form; a record being added gives a user not stored yet.</summary>
        protected PelrobexMembershipUser GetUser()
        {
            var record = UserGrid.FormEditCell?.CurrentEditRecord;
            if (record == null)
                return new PelrobexMembershipUser(System.Web.Security.Membership.Provider.Name, new User());
            return (PelrobexMembershipUser)System.Web.Security.Membership.GetUser((string)record.GetValue(FIELD_USER_NAME));
        }
    }
}
