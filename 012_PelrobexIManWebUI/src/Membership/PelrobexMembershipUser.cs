// Missing class (named by the site's pages, declared nowhere): the membership user the site's provider hands out,
// a stored user record (USERS) with its admin flag and language.
using System;
using System.Web.Security;
using Pelrobex.Data.Repository.Membership;

namespace Pelrobex.Membership
{
    public class PelrobexMembershipUser : MembershipUser
    {
        public PelrobexMembershipUser(string providerName, User user)
            : base(providerName, user.UserId, user.PkId, user.Email, user.PasswordQuestion, user.UserName,
                user.IsApproved ?? true, user.LockedOut ?? false, user.Created ?? DateTime.MinValue,
                user.LastLogin ?? DateTime.MinValue, user.LastActivity ?? DateTime.MinValue,
                user.LastPasswordChanged ?? DateTime.MinValue, user.LastLockout ?? DateTime.MinValue)
        {
            IsAdmin = user.IsAdmin;
            Language = user.Language;
        }

        /// <summary>A global admin holds every permission.</summary>
        public bool IsAdmin { get; set; }

        /// <summary>The user's culture name (the site's culture for this user).</summary>
        public string Language { get; set; }
    }
}
