/*
 * Maps counters and their per-key next values to two tables with FluentNHibernate. CounterMap
 * describes a counter's formatting settings and owns a dictionary of CounterKey rows, one per key
 * string. CounterKeyMap maps each such row, and its COUNTERID column links the row back to its
 * counter. Both classes use a database-generated timestamp version for optimistic locking, so a
 * write made from a stale copy of a row is rejected instead of overwriting a concurrent change.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class CounterKeyMap : ClassMap<CounterKey>
    {
        public CounterKeyMap()
        {
            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();

            // COUNTERID is the same column the counter's collection names as its key column, and
            // because that collection is inverse, this property is what actually writes the link.
            Map(x => x.CounterId).Column(FIELD_COUNTER_ID)
                                 .Not.Nullable();

            Map(x => x.Key).Column(FIELD_KEY)
                           .Not.Nullable();

            // NEXTNUM holds the next value for this key. The version check rejects stale updates,
            // so two sessions that both read and increment it cannot both commit the same value.
            Map(x => x.NextValue).Column(FIELD_NEXT_VALUE)
                                 .Not.Nullable();

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            // The timestamp version is produced by the database and read back after each insert
            // and update, and a null version marks a row as not yet saved. Updates and deletes
            // include the version in their WHERE clause, so if another session changed the row
            // first, nothing matches and NHibernate raises a stale-object error.
            OptimisticLock.Version();
        }

        public const string TABLE_ID = "CTRKEYS";
        public const string FIELD_ID = "ID";
        public const string FIELD_COUNTER_ID = "COUNTERID";
        public const string FIELD_KEY = "CTRKEY";
        public const string FIELD_NEXT_VALUE = "NEXTNUM";
        public const string FIELD_VERSION = "VERSION";
    }


    public class CounterMap : ClassMap<Counter>
    {
        public CounterMap()
        {
            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.CounterId)
              .Column(FIELD_ID)
              .Unique()
              .GeneratedBy.Assigned().Length(12);

            Map(x => x.Description).Column(FIELD_DESC)
                                   .Not.Nullable()
                                   .Length(60);


            Map(x => x.Prefix).Column(FIELD_PREFIX)
                                    .Not.Nullable()
                                    .Length(30);

            Map(x => x.Suffix).Column(FIELD_SUFFIX)
                              .Not.Nullable()
                              .Length(30);

            Map(x => x.EvaluateKey).Column(FIELD_EVALUATE_KEY)
                                   .Not.Nullable();
            
            Map(x => x.EvaluateFormula).Column(FIELD_EVALUATE_FORMULA)
                                       .Not.Nullable()
                                       .Length(60);


            Map(x => x.Step).Column(FIELD_COUNTER_STEP)
                            .Not.Nullable();

            Map(x => x.StartingValue).Column(FIELD_STARTING_NUMBER)
                                     .Not.Nullable();


            Map(x => x.CounterLength).Column(FIELD_TOTAL_LENGTH)
                                     .Not.Nullable();


            // The collection is a dictionary keyed by each CounterKey row's CTRKEY string. The
            // literals repeat CounterKeyMap.FIELD_KEY and TABLE_ID, so renaming those constants
            // means changing these strings too. Inverse leaves the COUNTERID link to the
            // CounterKey side, so each key's CounterId must be set before saving. AllDeleteOrphan
            // saves and deletes keys along with the counter, and deletes a key row once it is
            // removed from the dictionary.
            HasMany(x => x.InternalCounterKeys)
                .AsMap<string>("CTRKEY")
                .KeyColumn(FIELD_ID)
                .Table("CTRKEYS")
                .Inverse()
                .Cascade.AllDeleteOrphan();

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            OptimisticLock.Version();

        }

        #region Fields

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
        #endregion
    }

}
