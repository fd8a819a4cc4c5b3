/*
 * Maps IntegrationSecurity to the USERAUTH table. Its id is an identity column. The integration
 * instance is referenced through the JOBID and TENANTID column pair. The instance, user id and
 * role id together form one unique key named "uniquekey", so a user can hold a given role on an
 * instance only once.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Integration
{
    public class IntegrationSecurityMap : ClassMap<IntegrationSecurity>
    {
        public const string TABLE_ID = "USERAUTH";
        public const string FIELD_ID = "ID";
        public const string FIELD_APPLICATIONID = "APPLICATIONID";
        public const string FIELD_ROLEID = "ROLEID";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_JOBID = "JOBID";
        private const string UNIQUE_LOOKUP_SET_KEY = "uniquekey";
        public const string FIELD_TENANTID = "TENANTID";

        private string[] FOREIGN_KEYS;

        public IntegrationSecurityMap()
        {
            FOREIGN_KEYS = new string[] { FIELD_JOBID, FIELD_TENANTID };
            Table(TABLE_ID);
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            // The two columns together make up the reference, so their order has to line up with
            // the referenced instance's composite key. No cascade is set, so saving this entity
            // does not save the instance.
            References(x => x.IntegrationInstance).UniqueKey(UNIQUE_LOOKUP_SET_KEY).Columns(FOREIGN_KEYS).Cascade.None();
            Map(x => x.UserId).UniqueKey(UNIQUE_LOOKUP_SET_KEY).Column(FIELD_USERID).Length(60);
            Map(x => x.RoleId).UniqueKey(UNIQUE_LOOKUP_SET_KEY).Column(FIELD_ROLEID).Length(20);
            Map(x => x.ApplicationId).Column(FIELD_APPLICATIONID).Not.Nullable();

            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
