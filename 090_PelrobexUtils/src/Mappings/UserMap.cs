/*
 * Maps User entities to the USERS table, holding membership-style account data: credentials,
 * password question and answer, failed-attempt counters with their window starts, lockout and
 * activity dates, and free-form Options text. UserId is the assigned key and PKID is written only
 * on insert. A read-only many-to-one reuses the USERID column to load the matching
 * WorkflowUserPreferences row, and leaves WorkflowPreferences null when no row exists. A
 * database-generated VERSION timestamp is read back after each write and checked on update.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class UserMap : ClassMap<User>
    {
        private const int VARCHAR_MAX_FIELD = 2147483647; //For Database purposes, can only use these set lengths MSSQL limit
        public const string TABLE_ID = "USERS";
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

        public UserMap()
        {
            Table(TABLE_ID);

            // UserId is assigned by the application, up to 60 characters.
            // WorkflowUserPreferencesMap takes the same value as its own key through its foreign
            // generator, so both tables share it.
            Id(x => x.UserId, FIELD_USERID).GeneratedBy.Assigned().Length(60).Unique();
            // Not.Update leaves PKID out of every UPDATE statement, so its value stays as it was
            // at insert.
            Map(x => x.PkId, FIELD_PKID).Not.Update();
            Map(x => x.IsAdmin, FIELD_ADMIN);
            Map(x => x.UserName, FIELD_USERNAME).Nullable().Length(255);
            Map(x => x.ApplicationName, FIELD_APPNAME).Nullable().Length(60);
            Map(x => x.Created, FIELD_CREATED).Nullable();
            Map(x => x.Email, FIELD_EMAIL).Length(128);
            Map(x => x.PasswordAnswer, FIELD_ANSWER).Nullable().Length(255);
            Map(x => x.PasswordQuestion, FIELD_QUESTION).Nullable().Length(255);
            // The failed-attempt counts and their window starts are each nullable, so code reading
            // them must handle a missing value as well as zero.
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
            // Password is capped at 60 characters. Options, mapped next, is declared not nullable
            // with an empty-string schema default, so callers should give it a non-null value when
            // saving.
            Map(x => x.Password, FIELD_PASSWORD).Length(60);
            Map(x => x.Options)
                .Column(FIELD_OPTIONS)
                .Length(VARCHAR_MAX_FIELD)
                .Not.Nullable()
                .Default(string.Empty);

            //Include Join for Optional WorkflowUserPrefs as we are running a Left Join
            References(x => x.WorkflowPreferences).Column(FIELD_USERID).Not.Update().Not.Insert().NotFound.Ignore();

            //Version Column added to prevent Optimisitic Lock issues on Oracle DB (possibly due to not having a Timestamp field in DB)
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // With DynamicUpdate each UPDATE sets only changed columns. Because the key is
            // assigned, the null unsaved value on Version is what tells NHibernate a User not yet
            // stored from one already saved.
            DynamicUpdate();
        }
    }
}
