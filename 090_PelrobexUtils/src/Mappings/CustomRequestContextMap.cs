/*
 * Maps a stored request context to CUSTOMREQUESTCONTEXT. It extends the lifetime base map, so the
 * created, updated and deleted date columns are mapped with it.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public sealed class CustomRequestContextMap : LifetimeBaseMap<CustomRequestContext>
    {
        private const string TABLE_NAME = "CUSTOMREQUESTCONTEXT";
        private const string FIELD_CUSTOM_REQUEST_CONTEXT_ID = "CUSTOMREQUESTCONTEXTID";

        private const string FIELD_CUSTOM_REQUEST_CONTEXT = "CUSTOMREQUESTCONTEXT";
        private const string FIELD_HTTP_LISTENER_ENDPOINT_ID = "HTTPLISTENERENDPOINTID";
        private const string FIELD_WEB_USER_ID = "WEBUSERID";

        public CustomRequestContextMap()
        {
            Table(TABLE_NAME);
            Id(x => x.RequestContextId).Column(FIELD_CUSTOM_REQUEST_CONTEXT_ID).Not.Nullable().GeneratedBy.Identity();
            Map(x => x.RequestContext).Column(FIELD_CUSTOM_REQUEST_CONTEXT).Nullable();
            // Neither reference is marked not-nullable, so a context may have no endpoint or no
            // web user. Without a cascade, both must be saved separately.
            References(x => x.HttpListenerEndpoint).Column(FIELD_HTTP_LISTENER_ENDPOINT_ID).Cascade.None();
            References(x => x.WebUser).Column(FIELD_WEB_USER_ID).Cascade.None();
        }
    }
}
