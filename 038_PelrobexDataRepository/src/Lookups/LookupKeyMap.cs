/*
 * Maps the lookup key entity to the LOOKUPKEY table with Fluent NHibernate, naming each column
 * through a public constant. A lookup key holds a lookup id, six key slots, and a result id and
 * value. Each slot has a min and max string plus a reference to a multi-key row. Ids come from the
 * identity column. A database-generated timestamp in VERSION provides optimistic locking, set up
 * the same way as in the definition mapping.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyMap : ClassMap<LookupKey>
    {
        public const string TABLE_ID = "LOOKUPKEY";
        public const string FIELD_ID = "ID";
        public const string FIELD_LOOKUP_ID = "LOOKUPID";
        public const string FIELD_KEY_1_MIN = "KEY1MIN";
        public const string FIELD_KEY_1_MAX = "KEY1MAX";
        public const string FIELD_KEY_1_MULTI_KEY = "KEY1MULTKEY";
        public const string FIELD_KEY_2_MIN = "KEY2MIN";
        public const string FIELD_KEY_2_MAX = "KEY2MAX";
        public const string FIELD_KEY_2_MULTI_KEY = "KEY2MULTKEY";
        public const string FIELD_KEY_3_MIN = "KEY3MIN";
        public const string FIELD_KEY_3_MAX = "KEY3MAX";
        public const string FIELD_KEY_3_MULTI_KEY = "KEY3MULTKEY";
        public const string FIELD_KEY_4_MIN = "KEY4MIN";
        public const string FIELD_KEY_4_MAX = "KEY4MAX";
        public const string FIELD_KEY_4_MULTI_KEY = "KEY4MULTKEY";
        public const string FIELD_KEY_5_MIN = "KEY5MIN";
        public const string FIELD_KEY_5_MAX = "KEY5MAX";
        public const string FIELD_KEY_5_MULTI_KEY = "KEY5MULTKEY";
        public const string FIELD_KEY_6_MIN = "KEY6MIN";
        public const string FIELD_KEY_6_MAX = "KEY6MAX";
        public const string FIELD_KEY_6_MULTI_KEY = "KEY6MULTKEY";
        public const string FIELD_RESULT_ID = "RESULTID";
        public const string FIELD_RESULT_VALUE = "RESULTVALUE";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_VERSION = "VERSION";

        public LookupKeyMap()
        {
            Table(TABLE_ID);

            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();

            // LOOKUPID has the same 12-character length as in the definition table.
            Map(x => x.LookupId).Column(FIELD_LOOKUP_ID).Length(12);
            // Every slot's min and max bounds are strings capped at 60 characters.
            Map(x => x.Key1Min).Column(FIELD_KEY_1_MIN).Length(60);
            Map(x => x.Key1Max).Column(FIELD_KEY_1_MAX).Length(60);
            // NotFound.Ignore loads a multi-key column with no matching row as a null reference
            // instead of raising an error. All six slots are set up this way.
            References(x => x.Key1MultiKey).Column(FIELD_KEY_1_MULTI_KEY).NotFound.Ignore();
            Map(x => x.Key2Min).Column(FIELD_KEY_2_MIN).Length(60);
            Map(x => x.Key2Max).Column(FIELD_KEY_2_MAX).Length(60);
            References(x => x.Key2MultiKey).Column(FIELD_KEY_2_MULTI_KEY).NotFound.Ignore();
            Map(x => x.Key3Min).Column(FIELD_KEY_3_MIN).Length(60);
            Map(x => x.Key3Max).Column(FIELD_KEY_3_MAX).Length(60);
            References(x => x.Key3MultiKey).Column(FIELD_KEY_3_MULTI_KEY).NotFound.Ignore();
            Map(x => x.Key4Min).Column(FIELD_KEY_4_MIN).Length(60);
            Map(x => x.Key4Max).Column(FIELD_KEY_4_MAX).Length(60);
            References(x => x.Key4MultiKey).Column(FIELD_KEY_4_MULTI_KEY).NotFound.Ignore();
            Map(x => x.Key5Min).Column(FIELD_KEY_5_MIN).Length(60);
            Map(x => x.Key5Max).Column(FIELD_KEY_5_MAX).Length(60);
            References(x => x.Key5MultiKey).Column(FIELD_KEY_5_MULTI_KEY).NotFound.Ignore();
            Map(x => x.Key6Min).Column(FIELD_KEY_6_MIN).Length(60);
            Map(x => x.Key6Max).Column(FIELD_KEY_6_MAX).Length(60);
            References(x => x.Key6MultiKey).Column(FIELD_KEY_6_MULTI_KEY).NotFound.Ignore();
            // ResultId has no length set here, while ResultValue is capped at 60 characters.
            Map(x => x.ResultId).Column(FIELD_RESULT_ID);
            Map(x => x.ResultValue).Column(FIELD_RESULT_VALUE).Length(60);
            // VERSION is written by the database on every write. Together with DynamicUpdate and
            // version locking, an update against an out-of-date row changes nothing and NHibernate
            // reports a stale state.
            Version(x => x.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
