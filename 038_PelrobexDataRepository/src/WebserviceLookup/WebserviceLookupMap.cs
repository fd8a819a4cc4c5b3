/*
 * Fluent NHibernate mapping of the lookup entity to the WSLOOKUP table. The key is composite: a
 * lookup id plus a tenant id. Headers go into one column through the encrypted HttpTokensInternal
 * property. A database-generated timestamp column provides optimistic locking.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    public class WebserviceLookupMap : ClassMap<WebserviceLookupEntity>
    {
        private string[] FOREIGN_KEYS;

        public const string TABLE_ID = "WSLOOKUP";

        public const string FIELD_ID = "LOOKUPID";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_DESC = "LOOKUPDESC";
        public const string FIELD_WS_BEHAVIOUR_ID = "BEHAVIOURID";
        public const string FIELD_CONTENT_TYPE = "CONTENTTYPE";
        public const string FIELD_QUERY_URL = "QUERYURL";
        public const string FIELD_RETURN_PATH = "RETURNPATH";
        public const string FIELD_CACHE_RESULT = "CACHERESULT";
        public const string FIELD_HDR_TOKENS = "HEADERTOKENS";
        public const string FIELD_VERSION = "VERSION";

        public WebserviceLookupMap()
        {
            FOREIGN_KEYS = new string[] { FIELD_TENANTID, FIELD_WS_BEHAVIOUR_ID };

            Table(TABLE_ID);

            // Because the key includes TenantId, the same LookupId can exist once for each tenant.
            // TenantId comes from the DomainObject base.
            CompositeId()
                .KeyProperty(x => x.LookupId, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // Column lengths are fixed in this mapping: 60 for the description and 12 for the
            // behaviour id.
            Map(x => x.Description)
                .Column(FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);

            Map(x => x.WebserviceBehaviourId)
                .Column(FIELD_WS_BEHAVIOUR_ID).Not.Nullable().Length(12).Default(string.Empty);

            Map(x => x.QueryUrl)
                .Column(FIELD_QUERY_URL).Not.Nullable().Length(2500).Default(string.Empty);

            Map(x => x.ContentType)
                .Column(FIELD_CONTENT_TYPE).Not.Nullable();

            Map(x => x.ReturnPath)
                .Column(FIELD_RETURN_PATH).Not.Nullable().Length(2500).Default(string.Empty);

            // CacheResult has no nullability or default set, unlike the string columns above.
            Map(x => x.CacheLookup)
                .Column(FIELD_CACHE_RESULT);

            // The column holds the encrypted header string, not a readable dictionary.
            Map(x => x.HttpTokensInternal)
                .Column(FIELD_HDR_TOKENS).Not.Nullable().Default(string.Empty);

            // The version is a timestamp regenerated by the database on every write. A null
            // Version marks an unsaved entity.
            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .Generated
                .Always().UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");

            // Dynamic updates write only changed columns. Version-based optimistic locking makes
            // an update fail when the row's timestamp has moved since it was loaded.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
