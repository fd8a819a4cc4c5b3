// Missing class (the site's pages cast Membership.GetUser() to PelrobexMembershipUser, so the configured provider is the
// site's own, declared nowhere): the forms sign-in over the product's user records (USERS). Passwords are kept
// encrypted as the product keeps its other passwords (Pelrobex.Utils.Encryption).
using System;
using System.Linq;
using System.Web.Security;
using NHibernate.Linq;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils;

namespace Pelrobex.Membership
{
    public class PelrobexMembershipProvider : MembershipProvider
    {
        public override string ApplicationName { get; set; }
        public override bool EnablePasswordRetrieval => false;
        public override bool EnablePasswordReset => false;
        public override bool RequiresQuestionAndAnswer => false;
        public override int MaxInvalidPasswordAttempts => 5;
        public override int PasswordAttemptWindow => 10;
        public override bool RequiresUniqueEmail => false;
        /// <summary>
        /// Reported as Encrypted because passwords are stored with Encryption.EncryptString and
        /// read back with DecryptString for comparison.
        /// </summary>
        public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Encrypted;
        public override int MinRequiredPasswordLength => 1;
        public override int MinRequiredNonAlphanumericCharacters => 0;
        public override string PasswordStrengthRegularExpression => string.Empty;

        public override bool ValidateUser(string username, string password)
        {
            User user = Find(username);
            // A null LockedOut counts as not locked and a null IsApproved counts as approved,
            // since only true and false are tested respectively.
            if (user == null || user.LockedOut == true || user.IsApproved == false)
                return false;
            // The stored password is decrypted and compared ordinally with the given one; on a
            // match, the sign-in and activity times get the same moment and are saved.
            bool valid = Encryption.DecryptString(user.Password, string.Empty) == password;
            if (valid)
            {
                user.LastLogin = user.LastActivity = DateTime.Now;
                user.Update();
            }
            return valid;
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            User user = Find(username);
            return user == null ? null : new PelrobexMembershipUser(Name, user);
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            // providerUserKey must be a boxed Guid, the record's PkId as PelrobexMembershipUser
            // hands it to its base; any other type throws on the unboxing cast.
            User user = SessionBuilderFactory.CurrentBuilder.CurrentSession.Query<User>().FirstOrDefault(u => u.PkId == (Guid)providerUserKey);
            return user == null ? null : new PelrobexMembershipUser(Name, user);
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion,
            string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            // Uniqueness is checked on UserId only; a taken id returns null with DuplicateUserName
            // and saves nothing.
            if (Find(username) != null)
            {
                status = MembershipCreateStatus.DuplicateUserName;
                return null;
            }
            // The sign-in name fills both UserId and UserName, so the display name starts out
            // equal to the id.
            var user = new User(SessionBuilderFactory.CurrentBuilder)
            {
                UserId = username, UserName = username, Password = Encryption.EncryptString(password), Email = email,
                PasswordQuestion = passwordQuestion, PasswordAnswer = passwordAnswer, IsApproved = isApproved,
                LockedOut = false, Created = DateTime.Now, LastPasswordChanged = DateTime.Now, ApplicationName = ApplicationName
            };
            user.Save();
            status = MembershipCreateStatus.Success;
            return new PelrobexMembershipUser(Name, user);
        }

        public override void UpdateUser(MembershipUser membershipUser)
        {
            // The record is found by the membership UserName, which PelrobexMembershipUser takes
            // from UserId; it must already exist, since Find returns null otherwise.
            User user = Find(membershipUser.UserName);
            user.Email = membershipUser.Email;
            // Comment carries the display name: PelrobexMembershipUser passes the record's
            // UserName as the base comment, so the value round-trips through here.
            user.UserName = membershipUser.Comment;
            user.IsApproved = membershipUser.IsApproved;
            // The admin flag and the language are copied only from a PelrobexMembershipUser; a
            // plain MembershipUser leaves the stored ones as they are.
            if (membershipUser is PelrobexMembershipUser pelrobexUser)
            {
                user.IsAdmin = pelrobexUser.IsAdmin;
                user.Language = pelrobexUser.Language;
            }
            user.Update();
        }

        /// <summary>An empty old password is an administrator's reset (the user maintenance page sends none).</summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            User user = Find(username);
            // A non-empty old password must match the decrypted stored one; an old password of ""
            // with a new one of "x" sets "x" without a check, while a wrong old one returns false
            // and changes nothing.
            if (user == null || (!string.IsNullOrEmpty(oldPassword) && Encryption.DecryptString(user.Password, string.Empty) != oldPassword))
                return false;
            user.Password = Encryption.EncryptString(newPassword);
            user.LastPasswordChanged = DateTime.Now;
            user.Update();
            return true;
        }

        public override bool UnlockUser(string userName)
        {
            User user = Find(userName);
            if (user == null)
                return false;
            user.LockedOut = false;
            // Unlocking also zeroes the count of failed attempts.
            user.FailedPasswordAttempts = 0;
            user.Update();
            return true;
        }

        /// <summary>
        /// The members below are not supported by this provider and throw NotSupportedException
        /// when called.
        /// </summary>
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }

        private static User Find(string username)
        {
            // Looks up an exact UserId in the current NHibernate session and returns null when no
            // record has that id.
            return SessionBuilderFactory.CurrentBuilder.CurrentSession.Query<User>().FirstOrDefault(u => u.UserId == username);
        }
    }
}
