/*
 * A user control that lists workflow users in a jqGrid and lets an administrator add, edit and
 * delete them through the grid's row events. Each event handler works on two records for the same
 * user id: the ASP.NET Membership user, which holds name, email, password and lockout, and the
 * Hibernate User with its WorkflowUserPreferences. Any exception in a handler is shown in the
 * grid's edit dialog and the grid operation is cancelled. The WorkflowAdmin flag changes only when
 * the signed-in user is an admin.
 */
namespace Pelrobex.IManWebUI.Workflow
{
    using System;
    using System.Collections.Specialized;
    using System.Web.Security;
    using Pelrobex.Membership.Permissions;
    using Pelrobex.Utils.Entities;
    using Pelrobex.Utils.OM;
    using System.Web.UI;
    using System.Linq;

    using Trirand.Web.UI.WebControls;
    using Pelrobex.Membership;
    using Pelrobex.Workflow;

    public class WorkflowUsers : System.Web.UI.UserControl
    {
        private const string FIELD_USERID = "UserId";
        private const string FIELD_USERNAME = "UserName";
        private const string FIELD_PASSWORD_NEW = "NewPassword";
        private const string FIELD_PASSWORD_CONFIRM = "ConfirmNewPassword";
        private const string FIELD_EMAIL = "Email";
        private const string FIELD_WKLFLOW_ADMIN = "WorkflowAdmin";
        private const string FIELD_LOCKED_OUT = "LockedOut";

        private const string DEFAULT_LANGUAGE = "ENG";
        private const string DEFAULT_PWORD_QUESTION = "1";
        private const string DEFAULT_PWORD_ANSWER = "1";

        protected JQGrid UserGrid;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Rows are bound only on the grid's data-request callback, and not on postbacks.
            if (UserGrid.AjaxCallBackMode == AjaxCallBackMode.RequestData)
            {
                if (!IsPostBack)
                {
                    this.BindUserGrid();
                }
            }
        }

        protected void UserGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            try
            {
                string userId = e.RowData[FIELD_USERID];

                PelrobexMembershipUser user = this.GetMembershipUser(userId);

                // Set username, email and UAC if Admin
                this.SetUserFields(user, e.RowData);
                // The Hibernate User is reloaded after SetUserFields has written through the
                // membership provider, so later reads of that entity see the update.
                this.RefreshHiberateUser(userId);

                // Unlocking runs before the password change. Both use the membership user fetched
                // before the fields were updated.
                this.UnlockUser(user, e.RowData);
                this.ChangePassword(user, e.RowData);
            }
            catch (Exception ex)
            {
                this.HandleGridError(ex);
                e.Cancel = true;
            }
        }

        protected void UserGrid_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            try
            {
                string userId = e.RowData[FIELD_USERID];

                // A duplicate is detected through the Hibernate User table, before
                // Membership.CreateUser is tried.
                if (HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, userId) != null)
                {
                    throw new MembershipCreateUserException(MembershipCreateStatus.DuplicateUserName);
                }

                // The confirm field is compared only here on add. On edit, both values are passed
                // on to MembershipHelper.ChangePassword.
                if (e.RowData[FIELD_PASSWORD_NEW] != e.RowData[FIELD_PASSWORD_CONFIRM])
                {
                    throw new MembershipPasswordException("Password and Confirm Passwords do not match.");
                }

                this.CreateUser(e.RowData);

                PelrobexMembershipUser user = this.GetMembershipUser(userId);

                this.SetUserFields(user, e.RowData);
                this.RefreshHiberateUser(userId);
            }
            catch (Exception ex)
            {
                this.HandleGridError(ex);
                e.Cancel = true;
            }
        }

        protected void UserGrid_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            try
            {
                // The grid's row key is the user id, which is the key column of the bound data.
                string userId = e.RowKey;
                UserFunctionProcessor.DeleteUser(GetHibernateUser(userId));
            }
            catch (Exception ex)
            {
                this.HandleGridError(ex);
                e.Cancel = true;
            }
        }

        private void BindUserGrid()
        {
            // The password columns are always bound as empty strings, so the grid never shows a
            // stored password and the edit form starts blank.
            var users = HibernateQuery.Query<WorkflowUserPreferences>(SessionBuilderFactory.CurrentBuilder)
                .Select(t => new {
                    UserId = t.UserId,
                    UserName = t.User.UserName,
                    Email = t.User.Email,
                    NewPassword = string.Empty,
                    ConfirmNewPassword = string.Empty,
                    WorkflowAdmin = t.WorkflowAdmin,
                    LockedOut = t.User.LockedOut
                });

            UserGrid.DataSource = users;
            UserGrid.DataBind();

            if (!IsCurrentUserAdmin())
            {
                var uac = UserGrid.Columns.FromDataField(FIELD_WKLFLOW_ADMIN);
                var colIndex = UserGrid.Columns.IndexOf(uac);
            }
        }

        private void SetUserFields(PelrobexMembershipUser user, NameValueCollection values)
        {
            // The display name is kept in the membership Comment field. The language is always
            // forced to ENG and the user is approved on every save.
            user.Comment = values[FIELD_USERNAME];
            user.Email = values[FIELD_EMAIL];
            user.Language = DEFAULT_LANGUAGE;
            user.IsApproved = true;

            if (IsCurrentUserAdmin())
            {
                // Preferences are fetched by the edited row's user id, not by the signed-in user.
                // A user without a preferences record makes this throw, which cancels the edit.
                var prefs = HibernateQuery.Retrieve<WorkflowUserPreferences>(SessionBuilderFactory.CurrentBuilder, values[FIELD_USERID]);
                prefs.WorkflowAdmin = this.ConvertCheckBoxField(values[FIELD_WKLFLOW_ADMIN]);
                prefs.Update();
            }

            Membership.UpdateUser(user);
        }

        private MembershipUser CreateUser(NameValueCollection values)
        {
            MembershipCreateStatus status;

            // Every new user gets the fixed security question and answer "1" and is created
            // already approved. Any status other than Success is thrown and ends up in the grid's
            // message.
            MembershipUser user
                = Membership.CreateUser(values[FIELD_USERID], values[FIELD_PASSWORD_NEW], values[FIELD_EMAIL]
                                        , DEFAULT_PWORD_QUESTION, DEFAULT_PWORD_ANSWER, true, out status);


            if (status != MembershipCreateStatus.Success)
            {
                throw new MembershipCreateUserException(status);
            }

            // We now have to take that newly geneerated user and append the preferences. The preferences include a hack to get around
            // the Hibernate No-Session excpetion with new collections
            User localUser = GetHibernateUser(values[FIELD_USERID]);

            // New users are marked workflow-only. The preferences are saved before they are
            // attached to the user and the user is saved.
            WorkflowUserPreferences prefs = new WorkflowUserPreferences {User = localUser, WorkflowOnlyUser = true};
            prefs.Update();

            localUser.WorkflowPreferences = prefs;
            localUser.Update();

            return user;
        }

        private User GetHibernateUser(string userId)
        {
            return HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, userId);
        }

        private PelrobexMembershipUser GetMembershipUser(string userId)
        {
            return (PelrobexMembershipUser)Membership.GetUser(userId);
        }

        private void RefreshHiberateUser(string userId)
        {
            this.GetHibernateUser(userId).Refresh();
        }

        private static bool IsCurrentUserAdmin()
        {
            return ((PelrobexMembershipUser)Membership.GetUser()).IsAdmin;
        }

        private void UnlockUser(PelrobexMembershipUser user, NameValueCollection values)
        {
            // Clearing the LockedOut checkbox unlocks a locked-out user. Ticking it does nothing,
            // so this path can only unlock.
            bool unlockedChecked = !this.ConvertCheckBoxField(values[FIELD_LOCKED_OUT]);

            if (user.IsLockedOut && unlockedChecked)
            {
                user.UnlockUser();
            }
        }

        private void ChangePassword(PelrobexMembershipUser user, NameValueCollection values)
        {
            // An empty string is passed as the old password, and the new and confirm values come
            // straight from the row.
            MembershipHelper.ChangePassword(user, string.Empty, values[FIELD_PASSWORD_NEW], values[FIELD_PASSWORD_CONFIRM]);
        }

        private void HandleGridError(Exception exception)
        {
            UserGrid.ShowEditValidationMessage(exception.Message);
        }

        private bool ConvertCheckBoxField(string fieldValue)
        {
            // Only the exact strings "on" and "True" count as checked. Null or any other value
            // reads as false.
            return fieldValue == "on" || fieldValue == "True";
        }
    }
}
