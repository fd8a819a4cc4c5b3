/*
 * Fluent NHibernate mapping for CustomRequestContext onto the CUSTOMREQUESTCONTEXT table. It has a
 * database-generated identity key, a nullable request context column and two many-to-one
 * references whose foreign keys both include TENANTID.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Repository.CustomRequestContext
{
    public sealed class CustomRequestContextMap : ClassMap<CustomRequestContext>
    {
        private const string TABLE_NAME = "CUSTOMREQUESTCONTEXT";
        private const string FIELD_CUSTOM_REQUEST_CONTEXT_ID = "CUSTOMREQUESTCONTEXTID";
        private const string FIELD_CUSTOM_REQUEST_CONTEXT = "CUSTOMREQUESTCONTEXT";
        private const string FIELD_HTTP_LISTENER_ENDPOINT_ID = "HTTPLISTENERENDPOINTID";
        private const string FIELD_WEB_USER_ID = "WEBUSERID";
        public const string FIELD_TENANTID = "TENANTID";
        
        /// <summary>
        /// The two columns go to References in this order, so they pair with the referenced
        /// entity's key columns in that same order.
        /// </summary>
        private string[] FOREIGN_KEYS = new[]
            {
                FIELD_WEB_USER_ID, 
                FIELD_TENANTID
            };
        
        private string[] FOREIGN_KEYS_HTTP_LISTENER_ENDPOINT = new[]
            {
                FIELD_HTTP_LISTENER_ENDPOINT_ID, 
                FIELD_TENANTID
            };

        public CustomRequestContextMap()
        {
            Table(TABLE_NAME);

            Id(x => x.RequestContextId)
                .Column(FIELD_CUSTOM_REQUEST_CONTEXT_ID)
                .Not.Nullable()
                .GeneratedBy.Identity();

            Map(x => x.RequestContext)
                .Column(FIELD_CUSTOM_REQUEST_CONTEXT)
                .Nullable();

            References(x => x.HttpListenerEndpoint)
                .Columns(FOREIGN_KEYS_HTTP_LISTENER_ENDPOINT)
                .Cascade.None();
            
            // TENANTID already belongs to the endpoint reference, so this reference is neither
            // inserted nor updated. Assigning WebUser therefore never writes WEBUSERID, and the
            // link is read only through this mapping.
            References(x => x.WebUser)
                .Columns(FOREIGN_KEYS)
                .Not.Update()
                .Not.Insert()
                .Cascade.None();
        }
    }
}
