/*
 * Converts between the User entity and UserDto. It offers three forms: entity to new DTO, DTO to
 * new entity, and DTO copied onto an already loaded entity. Each copies the same 23 properties,
 * from ApplicationName to UserName, including PkId and UserId. Version, WorkflowPreferences and
 * the inherited TenantId are not copied in any direction, so they keep their entity-side values or
 * defaults.
 */
using Pelrobex.Data.Model.Membership;

namespace Pelrobex.Data.Repository.Membership
{
    public static class UserMapper
    {
        /// <summary>
        /// Produces a detached DTO; the entity's Version and WorkflowPreferences are not carried
        /// over, so a DTO cannot be used to detect concurrent changes.
        /// </summary>
        public static UserDto Build(User user)
        {
            return new UserDto
            {
                ApplicationName = user.ApplicationName,
                Created = user.Created,
                Email = user.Email,
                FailedPasswordAnswerAttempts = user.FailedPasswordAnswerAttempts,
                FailedPasswordAnswerWindowStart = user.FailedPasswordAnswerWindowStart,
                FailedPasswordAttempts = user.FailedPasswordAttempts,
                FailedPasswordWindowStart = user.FailedPasswordWindowStart,
                IsAdmin = user.IsAdmin,
                IsApproved = user.IsApproved,
                Language = user.Language,
                LastActivity = user.LastActivity,
                LastLockout = user.LastLockout,
                LastLogin = user.LastLogin,
                LastPasswordChanged = user.LastPasswordChanged,
                LockedOut = user.LockedOut,
                LoggedIn = user.LoggedIn,
                Options = user.Options,
                Password = user.Password,
                PasswordAnswer = user.PasswordAnswer,
                PasswordQuestion = user.PasswordQuestion,
                PkId = user.PkId,
                UserId = user.UserId,
                UserName = user.UserName
            };
        }

        /// <summary>
        /// Uses the parameterless User constructor, so the new entity has no session builder. The
        /// random PkId it generates is replaced by the DTO's PkId in the initializer.
        /// </summary>
        public static User Build(UserDto user)
        {
            return new User
            {
                ApplicationName = user.ApplicationName,
                Created = user.Created,
                Email = user.Email,
                FailedPasswordAnswerAttempts = user.FailedPasswordAnswerAttempts,
                FailedPasswordAnswerWindowStart = user.FailedPasswordAnswerWindowStart,
                FailedPasswordAttempts = user.FailedPasswordAttempts,
                FailedPasswordWindowStart = user.FailedPasswordWindowStart,
                IsAdmin = user.IsAdmin,
                IsApproved = user.IsApproved,
                Language = user.Language,
                LastActivity = user.LastActivity,
                LastLockout = user.LastLockout,
                LastLogin = user.LastLogin,
                LastPasswordChanged = user.LastPasswordChanged,
                LockedOut = user.LockedOut,
                LoggedIn = user.LoggedIn,
                Options = user.Options,
                Password = user.Password,
                PasswordAnswer = user.PasswordAnswer,
                PasswordQuestion = user.PasswordQuestion,
                PkId = user.PkId,
                UserId = user.UserId,
                UserName = user.UserName
            };
        }

        /// <summary>
        /// Overwrites every listed field of the loaded entity with the DTO's values, nulls
        /// included, and returns the same instance. A DTO that omits a value therefore clears it in
        /// the database on update.
        /// </summary>
        public static User Build(UserDto user, User userDb)
        {
            userDb.ApplicationName = user.ApplicationName;
            userDb.Created = user.Created;
            userDb.Email = user.Email;
            userDb.FailedPasswordAnswerAttempts = user.FailedPasswordAnswerAttempts;
            userDb.FailedPasswordAnswerWindowStart = user.FailedPasswordAnswerWindowStart;
            userDb.FailedPasswordAttempts = user.FailedPasswordAttempts;
            userDb.FailedPasswordWindowStart = user.FailedPasswordWindowStart;
            userDb.IsAdmin = user.IsAdmin;
            userDb.IsApproved = user.IsApproved;
            userDb.Language = user.Language;
            userDb.LastActivity = user.LastActivity;
            userDb.LastLockout = user.LastLockout;
            userDb.LastLogin = user.LastLogin;
            userDb.LastPasswordChanged = user.LastPasswordChanged;
            userDb.LockedOut = user.LockedOut;
            userDb.LoggedIn = user.LoggedIn;
            userDb.Options = user.Options;
            userDb.Password = user.Password;
            userDb.PasswordAnswer = user.PasswordAnswer;
            userDb.PasswordQuestion = user.PasswordQuestion;
            // Assigned here, but UserMap marks PKID as not updatable, so the stored PkId of an
            // existing user stays as inserted.
            userDb.PkId = user.PkId;
            // AddUpdateHandler retrieves userDb by this same UserId before calling, so in that
            // path the key value is rewritten unchanged.
            userDb.UserId = user.UserId;
            userDb.UserName = user.UserName;
            return userDb;
        }
    }
}
