/*
 * Fluent NHibernate mapping of LookupAuthorisation to the LOOKUPSEC table. It maps a unique
 * identity-generated Id, a non-null JOBID column, and a LookUpTable reference joined on the
 * composite LOOKUPID and TENANTID columns with no cascading. Dynamic update writes only changed
 * columns, and optimistic locking compares a version.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    public class LookupAuthorisationMap : ClassMap<LookupAuthorisation>
    {
        public const string TABLE_ID = "LOOKUPSEC";
        public const string FIELD_ID = "Id";
        public const string FIELD_LOOKUPID = "LOOKUPID";
        public const string FIELD_JOBID = "JOBID";
        public const string FIELD_TENANTID = "TENANTID";

        private readonly string[] FOREIGN_KEYS;

        public LookupAuthorisationMap()
        {
            FOREIGN_KEYS = new string[]
            {
                FIELD_LOOKUPID,
                FIELD_TENANTID,
            };

            Table(TABLE_ID);

            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            Map(x => x.JobId).Column(FIELD_JOBID).Not.Nullable();
            References(x => x.LookUpTable).Columns(FOREIGN_KEYS).Cascade.None();

            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
