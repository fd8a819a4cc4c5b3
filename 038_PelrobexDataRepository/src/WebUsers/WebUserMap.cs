/*
 * Maps the web user entity to the WEBUSERS table with a composite key of user id and tenant. It
 * also maps scalar columns for the settings and the encrypted credentials, a many-to-many link to
 * HTTP listener endpoints through a join table, and a one-to-many link to custom property values.
 * Each key-column array pairs an id column with a tenant column, so every foreign key carries the
 * tenant.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.CustomProperties;

namespace Pelrobex.Data.Repository.WebUsers
{
    /// <summary>
    /// Fluent NHibernate ORM Mapping for the <see cref="WebUser"/> entity class.
    /// </summary>
    public sealed class WebUserMap : ClassMap<WebUser>
    {
        #region Constants

        private const string TABLE_NAME = "WEBUSERS";
        private const string FIELD_WEB_USER_ID = "WEBUSERID";
        private const string FIELD_USER_TOKEN = "USERTOKEN";
        private const string FIELD_HTTP_AUTHENTICATION_TYPE = "HTTPAUTHENTICATIONTYPE";
        private const string FIELD_HTTP_THROTTLE_TYPE = "HTTPTHROTTLETYPE";
        private const string FIELD_REQUEST_PER_SECOND = "REQUESTPERSECOND";
        private const string FIELD_IS_ENABLED = "ISENABLED";
        private const string FIELD_CREDENTIALS = "CREDENTIALS";
        public const string FIELD_WEB_TENANTID = "WEBTENANTID";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_ENDPOINT_TENANTID = "ENDPOINTTENANTID";

        /// <summary>
        /// These instance initialisers run before the constructor body and read compile-time
        /// constants, so FIELD_HTTP_LISTENER_ENDPOINT_ID is already available although it is
        /// declared below.
        /// </summary>
        private readonly string[] CHILD_FOREIGN_KEYS = { FIELD_HTTP_LISTENER_ENDPOINT_ID, FIELD_ENDPOINT_TENANTID };
        private readonly string[] PARENT_FOREIGN_KEYS = { FIELD_WEB_USER_ID, FIELD_WEB_TENANTID };
        private readonly string[] CUSTOMPROPERTY_FOREIGN_KEYS = { FIELD_WEB_USER_ID, FIELD_TENANTID };

        private const string FIELD_HTTP_LISTENER_ENDPOINT_ID = "HTTPLISTENERENDPOINTID";
        private const string JOINT_TABLE_NAME = "HTTPLISTENERENDPOINTSWEBUSERS";

        #endregion

        public WebUserMap()
        {
            Table(TABLE_NAME);
            CompositeId()
                .KeyProperty(x => x.WebUserId, FIELD_WEB_USER_ID)
                .KeyProperty(x => x.TenantId, FIELD_WEB_TENANTID);
            // Generated.Never means the token value comes from the application; WebUserMapper
            // supplies either a parsed Guid or a new one.
            Map(x => x.UserToken).Column(FIELD_USER_TOKEN).Generated.Never().Not.Nullable();
            Map(x => x.HttpAuthenticationType).Column(FIELD_HTTP_AUTHENTICATION_TYPE).Not.Nullable();
            Map(x => x.HttpThrottleType).Column(FIELD_HTTP_THROTTLE_TYPE).Not.Nullable();
            Map(x => x.RequestPerSecond).Column(FIELD_REQUEST_PER_SECOND).Nullable();
            Map(x => x.IsEnabled).Column(FIELD_IS_ENABLED).Not.Nullable();
            // An empty-string column default backs rows that are inserted without credentials
            // text.
            Map(x => x.CredentialsInternal).Column(FIELD_CREDENTIALS).Not.Nullable().Default(string.Empty);
            // Inverse leaves the join-table rows to the endpoint side of the association, while
            // SaveUpdate still cascades saves and updates to the linked endpoints.
            HasManyToMany(x => x.HttpListenerEndpoints)
                .ParentKeyColumns.Add(PARENT_FOREIGN_KEYS)
                .ChildKeyColumns.Add(CHILD_FOREIGN_KEYS)
                .Cascade.SaveUpdate()
                .Inverse()
                .Table(JOINT_TABLE_NAME);
            HasMany(x => x.CustomPropertyValues)
                .Cascade.AllDeleteOrphan().Inverse().KeyColumns.Add(CUSTOMPROPERTY_FOREIGN_KEYS);
            
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
