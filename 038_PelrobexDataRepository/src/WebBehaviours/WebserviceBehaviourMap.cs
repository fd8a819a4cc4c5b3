/*
 * Fluent NHibernate mapping that stores WebserviceBehaviour in the WSBEHAVIOUR table, keyed by
 * behaviour id plus tenant id. Most text columns are not nullable, and the text columns among
 * them, apart from AuthenticationId, default to an empty string. Like the connector mapping, it
 * uses a database-generated timestamp version with optimistic locking and updates only the columns
 * that changed.
 */
using System;
using System.Linq.Expressions;
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    public class WebserviceBehaviourMap : ClassMap<WebserviceBehaviour>
    {
        public const string TABLE_ID = "WSBEHAVIOUR";
        public const string FIELD_ID = "BEHAVIOURID";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_DESC = "DESCRIPTION";
        public const string FIELD_URL = "URL";
        public const string FIELD_AUTH_TYPE = "AUTHTYPE";
        public const string FIELD_AUTH_ID = "AUTHID";
        public const string FIELD_THROTTLE_TYPE = "THROTTLETYPE";
        public const string FIELD_THROTTLE_SETTINGS = "THROTTLESETTINGS";
        public const string FIELD_PAGE_TYPE = "PAGETYPE";
        public const string FIELD_PAGE_SETTINGS = "PAGESETTINGS";
        public const string FIELD_ERROR_ID_PATH = "ERRORIDPATH";
        public const string FIELD_ERROR_MSG_PATH = "ERRORMSGPATH";
        public const string FIELD_TRACE = "TRACE";
        public const string FIELD_HDR_TOKENS = "HEADERTOKENS";
        public const string FIELD_TEST_URL = "TESTURL";
        public const string FIELD_VERSION = "VERSION";

        public WebserviceBehaviourMap()
        {
            Table(TABLE_ID);

            // A behaviour id is unique only within its tenant, since the tenant column is part of
            // the key.
            CompositeId()
                .KeyProperty(x => x.BehaviourId, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            Map(x => x.Description)
                .Column(FIELD_DESC)
                .Not.Nullable()
                .Length(60)
                .Default(string.Empty);
            Map(x => x.BaseUrl)
                .Column(FIELD_URL)
                .Not.Nullable()
                .Length(1000)
                .Default(string.Empty);
            Map(x => x.AuthenticationType)
                .Column(FIELD_AUTH_TYPE)
                .Not.Nullable();
            // AuthenticationId is not nullable, is capped at 12 characters and has no Default, so
            // the entity must supply a value on insert.
            Map(x => x.AuthenticationId)
                .Column(FIELD_AUTH_ID)
                .Not.Nullable()
                .Length(12);
            Map(x => x.HttpThrottleType)
                .Column(FIELD_THROTTLE_TYPE)
                .Not.Nullable();
            Map(x => x.HttpThrottleSettings)
                .Column(FIELD_THROTTLE_SETTINGS)
                .Not.Nullable()
                .Length(2000)
                .Default(string.Empty);
            Map(x => x.ErrorIDPath)
                .Column(FIELD_ERROR_ID_PATH)
                .Not.Nullable()
                .Length(1000)
                .Default(string.Empty); ;
            Map(x => x.ErrorMessagePath)
                .Column(FIELD_ERROR_MSG_PATH)
                .Not.Nullable()
                .Length(1000)
                .Default(string.Empty);
            Map(x => x.PagingType)
                .Column(FIELD_PAGE_TYPE)
                .Not.Nullable();
            // PageSettings, HttpTokensInternal and TestUrl set no Length, so NHibernate's default
            // string length applies to them.
            Map(x => x.PageSettings)
                .Column(FIELD_PAGE_SETTINGS)
                .Not.Nullable()
                .Default(string.Empty);
            Map(x => x.HttpTokensInternal)
                .Column(FIELD_HDR_TOKENS)
                .Not.Nullable()
                .Default(string.Empty);
            // Trace is the only column in this mapping with no not-null constraint.
            Map(x => x.Trace)
                .Column(FIELD_TRACE);
            Map(x => x.TestUrl)
                .Column(FIELD_TEST_URL)
                .Not.Nullable()
                .Default(string.Empty);

            // Versioning matches the connector mapping: the database sets the timestamp on each
            // write, and NHibernate reads it back. With OptimisticLock.Version, an update against
            // a stale Version changes no row.
            Version(X => X.Version)
                .Column(FIELD_VERSION).Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
