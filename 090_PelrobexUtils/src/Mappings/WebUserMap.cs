#region Using Directives

using Pelrobex.Utils.Entities;

using FluentNHibernate.Mapping;

#endregion

namespace Pelrobex.Utils.Mappings
{
    /// <summary>
    /// NHibernate ORM mapping class for <see cref="WebUser"/>.
    /// </summary>
    public sealed class WebUserMap : LifetimeBaseMap<WebUser>
    {
        #region Tables

        /// <summary>
        /// Table name.
        /// </summary>
        private const string TABLE_NAME = "WEBUSERS";

        #endregion

        #region Columns

        /// <summary>
        /// Column name for web user identification.
        /// </summary>
        private const string FIELD_WEB_USER_ID = "WEBUSERID";

        /// <summary>
        /// Column name for user token.
        /// </summary>
        private const string FIELD_USER_TOKEN = "USERTOKEN";

        /// <summary>
        /// Column name for HTTP authentication type.
        /// </summary>
        private const string FIELD_HTTP_AUTHENTICATION_TYPE = "HTTPAUTHENTICATIONTYPE";

        /// <summary>
        /// Column name for HTTP throttle type.
        /// </summary>
        private const string FIELD_HTTP_THROTTLE_TYPE = "HTTPTHROTTLETYPE";

        /// <summary>
        /// Column name for request per second.
        /// </summary>
        private const string FIELD_REQUEST_PER_SECOND = "REQUESTPERSECOND";

        /// <summary>
        /// Column name for enabled flag.
        /// </summary>
        private const string FIELD_IS_ENABLED = "ISENABLED";

        /// <summary>
        /// Column name for credentials.
        /// </summary>
        private const string FIELD_CREDENTIALS = "CREDENTIALS";

        /// <summary>
        /// Join table name linking HTTP listener endpoints and web users.
        /// </summary>
        private const string JOINT_TABLE_NAME = "HTTPLISTENERENDPOINTSWEBUSERS";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WebUserMap"/> class.
        /// </summary>
        public WebUserMap()
        {
            this.Table(TABLE_NAME);

            // The web user identifier is assigned by the caller and limited to 12 characters, so
            // it must be set before the first save and stay within that length.
            this.Id(x => x.WebUserId).Column(FIELD_WEB_USER_ID).Not.Nullable().GeneratedBy.Assigned().Length(12).Default(string.Empty);
            this.Map(x => x.UserToken).Column(FIELD_USER_TOKEN).Generated.Never().Not.Nullable();
            this.Map(x => x.HttpAuthenticationType).Column(FIELD_HTTP_AUTHENTICATION_TYPE).Not.Nullable();
            this.Map(x => x.HttpThrottleType).Column(FIELD_HTTP_THROTTLE_TYPE).Not.Nullable();
            this.Map(x => x.RequestPerSecond).Column(FIELD_REQUEST_PER_SECOND).Nullable();
            this.Map(x => x.IsEnabled).Column(FIELD_IS_ENABLED).Not.Nullable();
            // Stored credentials may not be null and default to an empty string, so a user created
            // without credentials still gets a valid row.
            this.Map(x => x.CredentialsInternal).Column(FIELD_CREDENTIALS).Not.Nullable().Default(string.Empty);
            // Inverse marks the other side as the owner of the join-table rows. Adding an endpoint
            // only to this collection therefore writes no link, while save-update cascades still
            // persist the endpoints themselves.
            this.HasManyToMany(x => x.HttpListenerEndpoints).Table(JOINT_TABLE_NAME).Cascade.SaveUpdate().Inverse();
            // Custom property values are keyed by the web user identifier and owned by the user.
            // Delete-orphan removes a value once it is dropped from the collection, and deleting
            // the user deletes all of its values.
            this.HasMany(x => x.CustomPropertyValues).Inverse().KeyColumn(FIELD_WEB_USER_ID).Cascade.AllDeleteOrphan();

            // Only changed columns are written on update, and a version check rejects a write made
            // from stale data.
            this.DynamicUpdate();
            this.OptimisticLock.Version();
        }

        #endregion
    }
}
