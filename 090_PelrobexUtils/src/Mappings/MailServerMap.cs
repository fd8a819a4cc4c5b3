/*
 * Maps MailServer entities to the MAILSERVERS table through FluentNHibernate, tying each property
 * to a column named by the FIELD_ constants and setting lengths and schema defaults. The key is
 * assigned by the application, the two token columns take the largest length, and a
 * database-generated VERSION timestamp is checked on every update.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class MailServerMap : ClassMap<MailServer>
    {
        private const int VARCHAR_MAX_FIELD = 2147483647; //For Database purposes, can only use these set lengths MSSQL limit
        public string TABLE_ID;
        public const string FIELD_ID = "MAILID";
        public const string FIELD_DESCRIPTION = "MAILDESC";
        public const string FIELD_HOST_ADDRESS = "SERVERADDRESS";
        public const string FIELD_USERNAME = "USERNAME";
        public const string FIELD_PASSWORD = "PASSWORD";
        public const string FIELD_PORT = "PORT";
        public const string FIELD_SSL = "SSL";
        public const string FIELD_TLS = "TLS";
        public const string FIELD_TYPE = "TYPE";
        public const string FIELD_CLIENT_ID = "CLIENTID";
        public const string FIELD_REFRESH_TOKEN = "REFRESHTOKEN";
        public const string FIELD_ACCESS_TOKEN = "ACCESSTOKEN";
        public const string FIELD_TOKEN_EXPIRY = "TOKENEXPIRY";
        public const string FIELD_TEANNANT_ID = "TENNANTID";
        public const string FIELD_VERSION = "VERSION";

        public MailServerMap()
        {
            // TABLE_ID is an instance field, so it holds MAILSERVERS only once this constructor
            // has run.
            TABLE_ID = "MAILSERVERS";

            Table(TABLE_ID);

            // With Assigned, NHibernate never creates this key, so EmailId (up to 12 characters)
            // must be set before saving.
            Id(x => x.EmailId, FIELD_ID).Unique().Length(12).GeneratedBy.Assigned();
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60);
            Map(x => x.Type).Column(FIELD_TYPE);
            Map(x => x.Host).Column(FIELD_HOST_ADDRESS).Length(60);
            Map(x => x.UserName).Column(FIELD_USERNAME).Length(1000);
            Map(x => x.Password).Column(FIELD_PASSWORD).Length(1000);
            Map(x => x.SSL).Column(FIELD_SSL);
            Map(x => x.TLS).Column(FIELD_TLS);
            Map(x => x.Port).Column(FIELD_PORT);
            Map(x => x.ClientId).Column(FIELD_CLIENT_ID).Default("");
            // VARCHAR_MAX_FIELD equals int.MaxValue, so generated schema gives the access and
            // refresh token columns the largest length instead of a fixed size.
            Map(x => x.AccessToken).Column(FIELD_ACCESS_TOKEN).Length(VARCHAR_MAX_FIELD).Default("");
            Map(x => x.RefreshToken).Column(FIELD_REFRESH_TOKEN).Length(VARCHAR_MAX_FIELD).Default("");
            Map(x => x.TokenExpiry).Column(FIELD_TOKEN_EXPIRY).Default("");
            Map(x => x.TennantId).Column(FIELD_TEANNANT_ID).Default("");
            //Version Column added to prevent Optimisitic Lock issues on Oracle DB (possibly due to not having a Timestamp field in DB)
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // Each UPDATE sets only changed columns, and it is also filtered on the VERSION value
            // that was loaded. If another session changed the row in between, the update matches
            // no rows and NHibernate raises a stale-state error.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
