// The rest of the missing MembershipHelper, for the site's pages only (026 builds MembershipHelper.cs alone): the
// authentication mode, the users a job's permissions list and the password change.
using System;
using System.Linq;
using System.Web.Configuration;
using System.Web.Security;
using NHibernate.Linq;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Membership
{
    public static partial class MembershipHelper
    {
        /// <summary>True when the site signs users in with forms (its own users); otherwise Windows users.</summary>
        public static bool IsFormsAuthentication()
        {
            var section = WebConfigurationManager.GetSection("system.web/authentication") as AuthenticationSection;
            return section != null && section.Mode == AuthenticationMode.Forms;
        }

        /// <summary>The stored users that are no admins (admins hold every permission already).</summary>
        public static MembershipUserCollection GetNonAdminUsers()
        {
            var users = new MembershipUserCollection();
            foreach (User user in SessionBuilderFactory.CurrentBuilder.CurrentSession.Query<User>().Where(u => !u.IsAdmin).OrderBy(u => u.UserId))
                users.Add(new PelrobexMembershipUser(System.Web.Security.Membership.Provider.Name, user));
            return users;
        }

        /// <summary>Sets a user's password once the new one is confirmed; the provider checks the old one.</summary>
        public static void ChangePassword(PelrobexMembershipUser user, string oldPassword, string newPassword, string confirmPassword)
        {
            if (newPassword != confirmPassword)
                throw new ArgumentException("The new password and its confirmation do not match.");
            // The provider itself, since MembershipUser.ChangePassword refuses the empty old password of an administrator's reset.
            if (!System.Web.Security.Membership.Providers[user.ProviderName].ChangePassword(user.UserName, oldPassword, newPassword))
                throw new MembershipPasswordException("The password of " + user.UserName + " was not changed.");
        }
    }
}
