/*
 * Fluent NHibernate mapping of MonitorEntity onto the MONITOR table. MonitorId is an identity key
 * assigned by the database. TenantId is a required column. VERSION is a database-generated
 * timestamp used for optimistic locking. DynamicUpdate restricts each UPDATE to the columns that
 * changed.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using FluentNHibernate.Mapping;

    public class MonitorMap : ClassMap<MonitorEntity>
    {
        public const string TABLE_ID = "MONITOR";
        public const string FIELD_ID = "MONITOR_ID";
        public const string FIELD_JOB_ID = "JOB_ID";
        public const string FIELD_TFM_HASH = "TFM_HASH";
        public const string FIELD_TYPE = "TYPE";
        public const string FIELD_ENABLED = "ENABLED";       
        public const string FIELD_LAST_STATUS = "LAST_STATUS";    
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";     

        public MonitorMap()
        {
            Table(TABLE_ID);
            // Identity generation: the database produces MonitorId on insert, and NHibernate reads
            // the new value back into the entity.
            Id(x => x.MonitorId, FIELD_ID).Unique().Length(12).GeneratedBy.Identity();
            Map(x => x.TenantId).Column(FIELD_TENANTID).Not.Nullable();
            Map(x => x.Enabled).Column(FIELD_ENABLED);
            Map(x => x.JobId).Column(FIELD_JOB_ID).Length(40);            
            Map(x => x.LastStatus).Column(FIELD_LAST_STATUS).Length(250);
            Map(x => x.TfmHash).Column(FIELD_TFM_HASH).Length(20);
            Map(x => x.Type).Column(FIELD_TYPE);
            // The database rewrites VERSION on each change; a null Version marks an entity that
            // has not been saved.
            Version(x => x.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();       
            // Updates compare the VERSION column, so an update based on a stale row version fails
            // instead of silently overwriting.
            OptimisticLock.Version();
        }               
    }
}
