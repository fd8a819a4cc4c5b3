/*
 * Maps the lookup key definition entity to the LOOKUPKEYDEFINITION table with Fluent NHibernate
 * and exposes each column name as a public constant. Ids come from the table's identity column.
 * Template and Parent are many-to-one references. A database-generated timestamp drives optimistic
 * locking.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyDefinitionMap : ClassMap<LookupKeyDefinition>
    {
        public const string TABLE_ID = "LOOKUPKEYDEFINITION";
        public const string FIELD_ID = "ID";
        public const string FIELD_LOOKUP_ID = "LOOKUPID";
        public const string FIELD_KEY_TYPE = "KEYTYPE";
        public const string FIELD_KEY_VALUE_TYPE = "KEYVALUETYPE";
        public const string FIELD_TEMPLATE_ID = "TEMPLATEID";
        public const string FIELD_KEY_NAME = "KEYNAME";
        public const string FIELD_HAS_CHILD = "HASCHILD";
        public const string FIELD_PARENT_ID = "PARENTID";
        public const string FIELD_VALUE_BASED = "VALUEBASED";
        public const string FIELD_LOOKUP_VALUE = "LOOKUPVALUE";
        public const string FIELD_ALLOW_CATCHALL = "ALLOWCATCHALL";
        public const string FIELD_MATCH_TYPE = "MATCHTYPE";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_VERSION = "VERSION";

        public LookupKeyDefinitionMap()
        {
            Table(TABLE_ID);

            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();

            // LookupId is capped at 12 characters and KeyName and LookupValue at 60. Longer values
            // will not fit these columns.
            Map(x => x.LookupId).Column(FIELD_LOOKUP_ID).Length(12);
            Map(x => x.LookupKeyType).Column(FIELD_KEY_TYPE);
            Map(x => x.LookupKeyValueType).Column(FIELD_KEY_VALUE_TYPE);
            References(x => x.LookupKeyTemplate).Column(FIELD_TEMPLATE_ID).Nullable();
            Map(x => x.KeyName).Column(FIELD_KEY_NAME).Length(60);
            Map(x => x.HasFurtherTier).Column(FIELD_HAS_CHILD);
            // With Cascade.None, saving a definition never saves its parent, so the parent row
            // must already exist. The hierarchical handler meets this by saving ancestors first.
            References(x => x.Parent).Column(FIELD_PARENT_ID).Cascade.None().Nullable();
            Map(x => x.ValueBasedLookup).Column(FIELD_VALUE_BASED);
            Map(x => x.LookupValue).Column(FIELD_LOOKUP_VALUE).Length(60);
            Map(x => x.AllowCatchAll).Column(FIELD_ALLOW_CATCHALL);
            Map(x => x.MatchType).Column(FIELD_MATCH_TYPE);
            // UnsavedValue(null) lets NHibernate treat an entity with a null Version as not yet
            // saved. Generated.Always makes it read the database-written timestamp back after each
            // write.
            Version(x => x.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // DynamicUpdate writes only changed columns. OptimisticLock.Version adds a VERSION
            // match to each update, so an update against an out-of-date row affects nothing and
            // NHibernate reports a stale state instead of overwriting.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
