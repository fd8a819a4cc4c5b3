/*
 * Fluent NHibernate mapping of ScheduleOpts to the SCHEDOPTS table, keyed by Id together with
 * TenantId.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    public class ScheduleOptsMap : ClassMap<ScheduleOpts>
    {
        public const string TABLE_ID = "SCHEDOPTS";
        public const string FIELD_ID = "ID";
        public const string FIELD_PAUSE = "PAUSESCHED";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_ACTIVEGRID = "ACTIVEGRID";
        public const string FIELD_RUNNOWBLACKOUT = "RUNNOWBLACKOUT";
        public const string FIELD_AUDITRETAINDAYS = "AUDITRETAINDAYS";

        public ScheduleOptsMap()
        {
            Table(TABLE_ID);
            // With a composite key, each tenant can hold its own row under the same Id.
            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            Map(x => x.PauseSchedules).Column(FIELD_PAUSE).Not.Nullable();
            // ActiveGrid is the only nullable column and is sized for 672 characters; the other
            // three columns are required.
            Map(x => x.ActiveGrid).Column(FIELD_ACTIVEGRID).Length(672).Nullable();
            Map(x => x.AllowRunNowInBlackout).Column(FIELD_RUNNOWBLACKOUT).Not.Nullable();
            Map(x => x.AuditRetainedDays).Column(FIELD_AUDITRETAINDAYS).Not.Nullable();
           
        }
    }
}
