/*
 * Maps an HTTP listener endpoint to HTTPLISTENERENDPOINTS: its two routes, HTTP method, throttling
 * settings, timeout, flags, an optional job id and property set, and its linked web users. It
 * extends the lifetime base map, so the three date columns are mapped too. The property set is
 * only referenced, and the web users are linked through a join table.
 */
using Pelrobex.Utils.Entities;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Mappings
{
    public sealed class HttpListenerEndpointMap : LifetimeBaseMap<HttpListenerEndpoint>
    {
        private const string TABLE_NAME = "HTTPLISTENERENDPOINTS";
        private const string FIELD_HTTP_LISTENER_ENDPOINT_ID = "HTTPLISTENERENDPOINTID";

        private const string FIELD_DESCRIPTION = "DESCRIPTION";
        private const string FIELD_HTTP_METHOD = "HTTPMETHOD";
        private const string FIELD_ROUTE = "ROUTE";
        private const string FIELD_SECONDROUTE = "SECONDROUTE";
        private const string FIELD_ERROR_MESSAGE_PATH = "ERRORMESSAGEPATH";
        private const string FIELD_HTTP_THROTTLE_TYPE = "HTTPTHROTTLETYPE";
        private const string FIELD_REQUEST_PER_SECOND = "REQUESTPERSECOND";
        private const string FIELD_RESULT_HTTP_STATUS_CODE = "RESULTHTTPSTATUSCODE";
        private const string FIELD_REQUEST_TIMEOUT = "REQUESTTIMEOUT";
        private const string FIELD_ALLOW_ANONYMOUS = "ALLOWANONYMOUS";
        private const string FIELD_TRACE = "TRACE";
        private const string FIELD_CUSTOM_PROPERTY_SET_ID = "CUSTOMPROPERTYSETID";
        private const string FIELD_JOB_ID = "JOBID";
        private const string JOINT_TABLE_NAME = "HTTPLISTENERENDPOINTSWEBUSERS";

        public HttpListenerEndpointMap()
        {
            Table(TABLE_NAME);
            // The id is assigned, so code must set a string of up to 12 characters before saving,
            // since the database generates none.
            Id(x => x.HttpListenerEndpointId).Column(FIELD_HTTP_LISTENER_ENDPOINT_ID).Not.Nullable().GeneratedBy.Assigned().Length(12).Default(string.Empty);
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Not.Nullable().Length(60).Default(string.Empty);
            Map(x => x.HttpMethod).Column(FIELD_HTTP_METHOD).Not.Nullable();
            Map(x => x.Route).Column(FIELD_ROUTE).Not.Nullable().Length(300).Default(string.Empty);
            Map(x => x.SecondRoute).Column(FIELD_SECONDROUTE).Not.Nullable().Length(300).Default(string.Empty);
            Map(x => x.ErrorMessagePath).Column(FIELD_ERROR_MESSAGE_PATH).Not.Nullable().Length(1000).Default(string.Empty);
            Map(x => x.HttpThrottleType).Column(FIELD_HTTP_THROTTLE_TYPE).Not.Nullable();
            // Of the throttling and timeout columns, only RequestPerSecond and
            // ResultHttpStatusCode accept null.
            Map(x => x.RequestPerSecond).Column(FIELD_REQUEST_PER_SECOND).Nullable();
            Map(x => x.ResultHttpStatusCode).Column(FIELD_RESULT_HTTP_STATUS_CODE).Nullable();
            Map(x => x.RequestTimeout).Column(FIELD_REQUEST_TIMEOUT).Not.Nullable();
            Map(x => x.AllowAnonymous).Column(FIELD_ALLOW_ANONYMOUS);
            Map(x => x.Trace).Column(FIELD_TRACE);
            // JobId may be null, but the column defaults to an empty string.
            Map(x => x.JobId).Column(FIELD_JOB_ID).Length(40).Nullable().Default(string.Empty);
            References(x => x.CustomPropertySet).Column(FIELD_CUSTOM_PROPERTY_SET_ID).Cascade.None();
            // Saving or updating an endpoint also saves or updates its linked web users and writes
            // the HTTPLISTENERENDPOINTSWEBUSERS rows. The cascade does not include delete, so
            // removing an endpoint leaves the users themselves in place.
            HasManyToMany(x => x.WebUsers).Cascade.SaveUpdate().Table(JOINT_TABLE_NAME);

            // Only changed columns are written. The dirty check compares the changed columns' old
            // values, so a stale concurrent update of them fails instead of overwriting.
            DynamicUpdate();
            OptimisticLock.Dirty();
        }
    }
}
