/*
 * Maps Counter onto the COUNTERS table with a composite key of COUNTERID and TENANTID.
 * InternalCounterKeys is a map collection stored in CTRKEYS and indexed by the CTRKEY column. A
 * database-generated timestamp version drives optimistic locking with dynamic updates.
 */
using System;

using FluentNHibernate.Mapping;

 
namespace Pelrobex.Data.Repository.Counters
{
    public class CounterMap : ClassMap<Counter> {
        
        public const string TABLE_ID = "COUNTERS";
        public const string FIELD_ID = "COUNTERID";
        public const string FIELD_DESC = "COUNTERDESC";
        public const string FIELD_PREFIX = "PREFIX";
        public const string FIELD_SUFFIX = "SUFFIX";
        public const string FIELD_EVALUATE_KEY = "EVALKEY";
        public const string FIELD_EVALUATE_FORMULA = "EVALFORMULA";
        public const string FIELD_COUNTER_STEP = "STEP";
        public const string FIELD_STARTING_NUMBER = "STARTNUM";
        public const string FIELD_TOTAL_LENGTH = "LENGTH";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID  = "TENANTID";

        private string[] FOREIGN_KEYS;

        public CounterMap() {
            // The key column list must be built before HasMany reads it. Its order must match the
            // composite key properties, COUNTERID then TENANTID, so that the CTRKEYS foreign key
            // lines up with the Counter identifier.
            FOREIGN_KEYS = new string[]{ FIELD_ID, FIELD_TENANTID };
            Table(TABLE_ID);

            CompositeId()
                .KeyProperty(x => x.CounterId, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60);
            Map(x => x.Prefix).Column(FIELD_PREFIX).Not.Nullable().Length(30);
            Map(x => x.Suffix).Column(FIELD_SUFFIX).Not.Nullable().Length(30);
            Map(x => x.EvaluateKey).Column(FIELD_EVALUATE_KEY).Not.Nullable();
            Map(x => x.EvaluateFormula).Column(FIELD_EVALUATE_FORMULA).Not.Nullable().Length(60);
            Map(x => x.Step).Column(FIELD_COUNTER_STEP).Not.Nullable();
            Map(x => x.StartingValue).Column(FIELD_STARTING_NUMBER).Not.Nullable();
            Map(x => x.CounterLength).Column(FIELD_TOTAL_LENGTH).Not.Nullable();
            
            // With Inverse, the key rows' side writes the foreign key. AllDeleteOrphan saves and
            // deletes keys together with their counter, and deletes any key removed from the map.
            this.HasMany(x => x.InternalCounterKeys)
                .AsMap<string>("CTRKEY")
                .KeyColumns.Add(FOREIGN_KEYS)
                .Table("CTRKEYS")
                .Inverse()
                .Cascade.AllDeleteOrphan();
            // The database generates the timestamp on every write and NHibernate reads it back; a
            // null Version marks an unsaved counter.
            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");

            DynamicUpdate();

            OptimisticLock.Version();
        }

    }
}
