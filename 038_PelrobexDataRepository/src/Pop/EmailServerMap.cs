/*
 * Fluent NHibernate mapping of EmailServer to the EMAILSERVERS table. Rows are keyed by the pair
 * of Id and TenantId and guarded by a database-generated version column. The column names are
 * public constants, and the map itself uses the same constants.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Pop
{
    public class EmailServerMap : ClassMap<EmailServer>
    {
        /// <summary>
        /// Equals int.MaxValue and is the length given to the access and refresh token columns.
        /// </summary>
        private const int VARCHAR_MAX_FIELD = 2147483647;
        public const string TABLE_ID = "EMAILSERVERS";
        public const string FIELD_ID = "ID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_TYPE = "TYPE";
        public const string FIELD_HOST = "HOST";
        public const string FIELD_PORT = "PORT";
        public const string FIELD_USERNAME = "USERNAME";
        public const string FIELD_PASSWORD = "PASSWORD";
        public const string FIELD_SPA = "SPA";
        public const string FIELD_SSL = "SSL";
        public const string FIELD_TLS = "TLS";
        public const string FIELD_CONNECT_TIMEOUT = "CONNECTTIMEOUT";
        public const string FIELD_READ_TIMEOUT = "READTIMEOUT";
        public const string FIELD_SVR_AUTH_TYPE = "SVRTYPE";
        public const string FIELD_CLIENT_ID = "CLIENTID";
        public const string FIELD_REFRESH_TOKEN = "REFRESHTOKEN";
        public const string FIELD_ACCESS_TOKEN = "ACCESSTOKEN";
        public const string FIELD_TOKEN_EXPIRY = "TOKENEXPIRY";
        public const string FIELD_AZURE_TENANT_ID = "AZURETENANTID";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_VERSION = "VERSION";

        public EmailServerMap()
        {

            Table(TABLE_ID);
            // The key is composite, so a row is identified by Id together with TenantId, and the
            // same Id can exist once per tenant.
            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60);
            Map(x => x.Type).Column(FIELD_TYPE);
            Map(x => x.Host).Column(FIELD_HOST).Length(60);
            Map(x => x.Port).Column(FIELD_PORT);
            Map(x => x.UserName).Column(FIELD_USERNAME).Length(1000);
            Map(x => x.Password).Column(FIELD_PASSWORD).Length(1000);
            Map(x => x.SPA).Column(FIELD_SPA);
            Map(x => x.SSL).Column(FIELD_SSL);
            Map(x => x.TLS).Column(FIELD_TLS);
            Map(x => x.ConnectTimeout).Column(FIELD_CONNECT_TIMEOUT);
            Map(x => x.ReadTimeout).Column(FIELD_READ_TIMEOUT);
            Map(x => x.ServerAuthenticationType).Column(FIELD_SVR_AUTH_TYPE);
            // The OAuth-related columns carry an empty-string default in the generated schema,
            // matching the values the entity's initialiser sets.
            Map(x => x.ClientId).Column(FIELD_CLIENT_ID).Default(string.Empty);
            Map(x => x.AccessToken).Column(FIELD_ACCESS_TOKEN).Length(VARCHAR_MAX_FIELD).Default(string.Empty);
            Map(x => x.RefreshToken).Column(FIELD_REFRESH_TOKEN).Length(VARCHAR_MAX_FIELD).Default(string.Empty);
            Map(x => x.TokenExpiry).Column(FIELD_TOKEN_EXPIRY).Default(string.Empty);
            Map(x => x.AzureTenantId).Column(FIELD_AZURE_TENANT_ID).Default(string.Empty);
            // The database generates the version on every insert and update, and NHibernate reads
            // it back. A null version marks an entity that has not been saved yet.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");

            // Dynamic updates write only changed columns. The version-based optimistic lock adds
            // the version to the UPDATE condition, so a row changed elsewhere since loading makes
            // the update fail instead of being overwritten.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
