/*
 * Maps multi-key lookups with FluentNHibernate to the LOOKUPMULTIKEY table. The mapping covers an
 * identity Id, a tenant column, the description, a one-to-many set of values, and a timestamp
 * version for optimistic locking.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupMultiKeyMap : ClassMap<LookupMultiKey>
    {
        public const string TABLE_ID = "LOOKUPMULTIKEY";
        public const string FIELD_ID = "ID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public LookupMultiKeyMap()
        {
            Table(TABLE_ID);

            // Identity generation lets the database assign the Id on insert. That is why a new
            // lookup can arrive with Id 0.
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            // The column is not nullable, so every row needs a tenant id by the time it is saved.
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();

            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60);
            
            // 1toM mappings
            HasMany(x => x.InternalValues).AsSet()
                .KeyColumn(TABLE_ID).Table(LookupMultiKeyValueMap.TABLE_ID).Inverse().Cascade.AllDeleteOrphan();

            // Optimistic locking
            Version(x => x.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            // DynamicUpdate writes only changed columns. OptimisticLock.Version makes the
            // database-generated VERSION the concurrency check, so an update against a stale
            // version fails.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
