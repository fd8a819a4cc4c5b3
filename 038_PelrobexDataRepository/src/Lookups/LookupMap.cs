/*
 * Fluent NHibernate mapping of Lookup onto the LOOKUPS table, keyed by lookup id plus tenant id.
 * Most text columns are not-null with fixed lengths and an empty default. A database-generated
 * timestamp version backs optimistic locking, and updates write only the changed columns.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupMap : ClassMap<Lookup>
    {
        public const string TABLE_ID = "LOOKUPS";
        public const string FIELD_ID = "LOOKUPID";
        public const string FIELD_DESC = "LOOKUPDESC";
        public const string FIELD_INT_LOOKUP_FLAG = "INTLOOKUP";
        public const string FIELD_SQL_SELECT = "SQLSELECT";
        public const string FIELD_SQL_FROM = "SQLFROM";
        public const string FIELD_SQL_WHERE = "SQLWHERE";
        public const string FIELD_DB_CONNECT = "DBCONNECT";
        public const string FIELD_INTERNAL_LOOKUP_ID = "INTLKUPTABLE";
        public const string FIELD_USE_SAFE = "USESAFE";
        public const string FIELD_CACHE_RESULT = "CACHERESULT";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public LookupMap()
        {
            Table(TABLE_ID);
            // Composite key: the same lookup id can exist once per tenant.
            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // Descrption matches the entity's own property name. The length and not-null rules
            // here are why LookupMapper replaces null text with empty strings.
            Map(x => x.Descrption).Column(FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);
            Map(x => x.IsInternal).Column(FIELD_INT_LOOKUP_FLAG).Not.Nullable().Default("0");
            Map(x => x.SqlSelect).Column(FIELD_SQL_SELECT).Not.Nullable().Length(2500).Default(string.Empty);
            Map(x => x.SqlFrom).Column(FIELD_SQL_FROM).Not.Nullable().Length(1500).Default(string.Empty);
            Map(x => x.SqlWhere).Column(FIELD_SQL_WHERE).Not.Nullable().Length(1500).Default(string.Empty);
            Map(x => x.ConnectionString).Column(FIELD_DB_CONNECT).Not.Nullable().Length(255).Default(string.Empty);
            Map(x => x.InternalLookupTable).Column(FIELD_INTERNAL_LOOKUP_ID).Not.Nullable().Length(12).Default(string.Empty);
            // These two flags have no length, nullability or default set.
            Map(x => x.UseSafeLookup).Column(FIELD_USE_SAFE);
            Map(x => x.CacheLookup).Column(FIELD_CACHE_RESULT);
            // The database generates the version on every write and NHibernate reads it back. A
            // null version marks an unsaved entity, and the column is read and written through the
            // property.
            Version(x => x.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");
            // UPDATE statements include only the columns that changed.
            DynamicUpdate();
            // Concurrent updates are detected through the version column.
            OptimisticLock.Version();
        }
    }
}
