/*
 * Fluent NHibernate mapping of User onto the USERS table. The row is keyed by the pair of UserId
 * and TenantId rather than by PkId. PkId is written only on insert. Options is a non-null text
 * column defaulting to empty. The VERSION column is a database-generated timestamp that NHibernate
 * reads back. DynamicUpdate limits each UPDATE to the columns that changed. The public constants
 * name each column so other code can refer to them.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using FluentNHibernate.Mapping;

    public class UserMap : ClassMap<User>
    {
        /// <summary>
        /// Equals int.MaxValue (2147483647, which is 2^31 − 1), used as the length for the Options
        /// column so it is mapped as an unbounded text column.
        /// </summary>
        private const int VARCHAR_MAX_FIELD = 2147483647;

        #region Constants

        /// <summary>
        /// Table name; the FIELD_ constants that follow are the column names used by the mapping
        /// below.
        /// </summary>
        public const string TABLE_ID = "USERS";

        //FieldsID
        public const string FIELD_PKID = "PKID";

        public const string FIELD_ADMIN = "ADMIN";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_USERNAME = "USERNAME";
        public const string FIELD_LANGUAGE = "LANGUAGE";
        public const string FIELD_PASSWORD = "PASSWORD";
        public const string FIELD_EMAIL = "EMAIL";
        public const string FIELD_QUESTION = "PASSWORDQUESTION";
        public const string FIELD_ANSWER = "PASSWORDANSWER";
        public const string FIELD_ISAPPROVED = "ISAPPROVED";
        public const string FIELD_LASTACTIVITY = "LASTACTIVITYDATE";
        public const string FIELD_LASTLOGIN = "LASTLOGINDATE";
        public const string FIELD_LASTPASSWORDCHANGED = "LASTPASSWORDCHANGEDDATE";
        public const string FIELD_CREATED = "CREATIONDATE";
        public const string FIELD_LOGGEDIN = "LOGGEDIN";
        public const string FIELD_LOCKEDOUT = "LOCKEDOUT";
        public const string FIELD_LASTLOCKEDOUT = "LASTLOCKEDOUTDATE";
        public const string FIELD_PASSWORDATTEMPTCOUNT = "FAILEDPASSWORDATTEMPTCOUNT";
        public const string FIELD_PASSWORDWINDOWSTART = "FAILEDPASSWORDATTEMPTWINDOWSTART";
        public const string FIELD_PASSWORDANSWERCOUNT = "FAILEDPASSWORDANSWERATTEMPTCOUNT";
        public const string FIELD_PASSWORDANSWERATTEMPTSTART = "FAILEDPASSWORDANSWERATTEMPTWINDOWSTART";
        public const string FIELD_APPNAME = "APPLICATIONNAME";
        public const string FIELD_OPTIONS = "OPTIONS";
        public const string FIELD_VERSION = "VERSION";
        /// <summary>
        /// Column for TenantId, which User inherits from its base class because User declares no
        /// such property itself.
        /// </summary>
        public const string FIELD_TENANTID = "TENANTID";

        #endregion Constants

        public UserMap()
        {
            Table(TABLE_ID);

            // Composite key: the same UserId can exist once per TenantId, and Retrieve by UserId
            // alone relies on the repository supplying the tenant part.
            CompositeId()
                .KeyProperty(x => x.UserId, FIELD_USERID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // Excluded from UPDATE statements, so changing PkId on a loaded user, as UserMapper's
            // copy does, is never written back.
            Map(x => x.PkId, FIELD_PKID).Not.Update();
            Map(x => x.IsAdmin, FIELD_ADMIN);
            Map(x => x.UserName, FIELD_USERNAME).Nullable().Length(255);
            Map(x => x.ApplicationName, FIELD_APPNAME).Nullable().Length(60);
            Map(x => x.Created, FIELD_CREATED).Nullable();
            // Email and Password carry no Nullable() call, unlike most of the columns around them.
            Map(x => x.Email, FIELD_EMAIL).Length(128);
            Map(x => x.PasswordAnswer, FIELD_ANSWER).Nullable().Length(255);
            Map(x => x.PasswordQuestion, FIELD_QUESTION).Nullable().Length(255);
            Map(x => x.FailedPasswordAnswerAttempts, FIELD_PASSWORDANSWERCOUNT).Nullable();
            Map(x => x.FailedPasswordAnswerWindowStart, FIELD_PASSWORDANSWERATTEMPTSTART).Nullable();
            Map(x => x.FailedPasswordAttempts, FIELD_PASSWORDATTEMPTCOUNT).Nullable();
            Map(x => x.FailedPasswordWindowStart, FIELD_PASSWORDWINDOWSTART).Nullable();
            Map(x => x.IsApproved, FIELD_ISAPPROVED).Nullable();
            Map(x => x.Language, FIELD_LANGUAGE).Nullable().Length(10);
            Map(x => x.LastActivity, FIELD_LASTACTIVITY).Nullable();
            Map(x => x.LastLockout, FIELD_LASTLOCKEDOUT).Nullable();
            Map(x => x.LastLogin, FIELD_LASTLOGIN).Nullable();
            Map(x => x.LastPasswordChanged, FIELD_LASTPASSWORDCHANGED).Nullable();
            Map(x => x.LoggedIn, FIELD_LOGGEDIN).Nullable();
            Map(x => x.LockedOut, FIELD_LOCKEDOUT).Nullable();
            Map(x => x.Password, FIELD_PASSWORD).Length(60);
            // Not nullable with an empty-string default, so a user whose Options is null depends
            // on the default being applied.
            Map(x => x.Options).Column(FIELD_OPTIONS).Length(VARCHAR_MAX_FIELD).Not.Nullable().Default(string.Empty);
            // The database fills VERSION on every insert and update and NHibernate reads it back.
            // UnsavedValue(null) means a null Version marks the entity as not yet saved.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // Each UPDATE includes only the columns whose values changed since load, which is why
            // refreshing before copying DTO values matters in AddUpdateHandler.
            DynamicUpdate();
        }
    }
}
