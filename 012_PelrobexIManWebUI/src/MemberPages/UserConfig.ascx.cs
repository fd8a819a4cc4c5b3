// Missing class (070's precompiled memberpages_userconfig_ascx derives from it; declared nowhere): the code-behind of
// the user settings form. It shows one membership user of the site's provider: on the user preferences page
// (IsUserAccess) the signed-in user, who saves name, e-mail, language and a new password (with the current one) here;
// in the user setup's grid form the grid's record (the admin rows shown).
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Resources;
using Pelrobex.Membership;

namespace Pelrobex.IManWebUI
{
    public class UserConfig : UserControl
    {
        protected TextBox UserIdTB;
        protected TextBox UserNameTB;
        protected TextBox EmailAddressTB;
        protected CheckBox IsActiveChkBox;
        protected CheckBox IsLockedChkBox;
        protected CheckBox IsAdminChkBox;
        protected DropDownList LanguageDD;
        protected TextBox CurrentPassword;
        protected RequiredFieldValidator CurrentPasswordValidator;
        protected TextBox NewPassword;
        protected TextBox ConfirmNewPassword;
        protected UpdatePanel ExceptionPanel;
        protected Literal FailureText;
        protected Button SaveButton;

        private PelrobexMembershipUser _membershipUser;

        /// <summary>True when users edit their own settings (the admin-only rows are hidden, the current password is asked).</summary>
        public bool IsUserAccess { get; set; }

        /// <summary>The user the form shows: the one bound (the user setup's record), else on the user preferences page
        /// the signed-in user. None for a new record.</summary>
        public PelrobexMembershipUser MembershipUser
        {
            get
            {
                if (_membershipUser == null && IsUserAccess)
                    _membershipUser = (PelrobexMembershipUser)System.Web.Security.Membership.GetUser();
                return _membershipUser;
            }
            set { _membershipUser = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Users changing their own password must give the current one.
            CurrentPasswordValidator.Enabled = IsUserAccess && !string.IsNullOrEmpty(NewPassword.Text);
        }

        public bool IsNewRecord()
        {
            return string.IsNullOrEmpty(MembershipUser?.UserName);
        }

        /// <summary>The position of the user's language in the language list (the first when it has none or another).</summary>
        public int GetLanguageValue(Control container)
        {
            ListItem item = LanguageDD.Items.FindByValue(MembershipUser?.Language ?? string.Empty);
            return item == null ? 0 : LanguageDD.Items.IndexOf(item);
        }

        /// <summary>Saves the user's own settings (the form shows Save only under IsUserAccess; the user setup grid
        /// saves through its own data source): name, e-mail, language and, when a new one is given, the password.</summary>
        protected void CommandSave_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid)
                return;
            try
            {
                if (NewPassword.Text != ConfirmNewPassword.Text)
                    throw new MembershipPasswordException(Exceptions.SETUP_SYS_CONNECT_PASSWORDS_DO_NOT_MATCH);

                PelrobexMembershipUser user = MembershipUser;
                user.Comment = UserNameTB.Text;
                user.Email = EmailAddressTB.Text;
                user.Language = LanguageDD.SelectedValue;
                System.Web.Security.Membership.UpdateUser(user);

                if (!string.IsNullOrEmpty(NewPassword.Text))
                    MembershipHelper.ChangePassword(user, CurrentPassword.Text, NewPassword.Text, ConfirmNewPassword.Text);
            }
            catch (Exception ex)
            {
                FailureText.Text = HttpUtility.HtmlEncode(ex.Message);
            }
        }
    }
}
