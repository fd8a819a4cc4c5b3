/*
 * Maps lookup values to the LOOKUPMULTIKEYVALUE table, with an identity Id, a tenant column, a
 * reference to the parent lookup, the value text and a timestamp version.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupMultiKeyValueMap : ClassMap<LookupMultiKeyValue>
    {
        public const string TABLE_ID = "LOOKUPMULTIKEYVALUE";
        public const string FIELD_ID = "ID";
        public const string FIELD_LOOKUP_MULTI_KEY_ID = "LOOKUPMULTIKEY";
        public const string FIELD_KEY_VALUE = "LOOKUPKEYVALUE";
        /// <summary>
        /// Name shared by both columns of one composite unique constraint.
        /// </summary>
        private const string UNIQUE_LOOKUP_SET_KEY = "uniqueKey";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public LookupMultiKeyValueMap()
        {
            Table(TABLE_ID);

            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();

            // The column name equals the key column of the parent map's HasMany. Because that
            // collection is inverse, this reference is what fills the column on save. Together
            // with the value text below, it forms one unique key, so a lookup cannot hold the same
            // text twice.
            References(x=>x.LookupMultiKey).UniqueKey(UNIQUE_LOOKUP_SET_KEY).Column(FIELD_LOOKUP_MULTI_KEY_ID);
            Map(x => x.LookupValue).UniqueKey(UNIQUE_LOOKUP_SET_KEY).Column(FIELD_KEY_VALUE).Length(60);

            // Optimistic locking
            Version(x => x.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // Only changed columns are updated, and the generated timestamp version guards each
            // row against concurrent edits.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
