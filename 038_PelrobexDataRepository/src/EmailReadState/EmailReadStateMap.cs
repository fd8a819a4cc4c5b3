/*
 * Maps EmailReadStateEntity to the EMAILREADSTATE table with a three-column composite key and a
 * database-generated timestamp version used for optimistic locking.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.EmailReadState
{
    public class EmailReadStateMap : ClassMap<EmailReadStateEntity>
    {
        public const string TABLE_ID = "EMAILREADSTATE";
        public const string FIELD_JOB_ID = "JOB_ID";
        public const string FIELD_TFM_HASH = "TFM_HASH";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_LAST_UID = "LAST_UID";
        public const string FIELD_UID_VALIDITY = "UID_VALIDITY";
        public const string FIELD_EMAIL_SERVER_ID = "EMAIL_SERVER_ID";
        public const string FIELD_FOLDER = "FOLDER";
        public const string FIELD_LAST_READ = "LAST_READ";
        public const string FIELD_VERSION = "VERSION";

        public EmailReadStateMap()
        {
            Table(TABLE_ID);
            CompositeId()
                .KeyProperty(x => x.JobId, FIELD_JOB_ID)
                .KeyProperty(x => x.TfmHash, FIELD_TFM_HASH)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.LastUid).Column(FIELD_LAST_UID);
            Map(x => x.UidValidity).Column(FIELD_UID_VALIDITY);
            // Column lengths bound EmailServerId to 12 characters and Folder to 255.
            Map(x => x.EmailServerId).Column(FIELD_EMAIL_SERVER_ID).Length(12);
            Map(x => x.Folder).Column(FIELD_FOLDER).Length(255);
            Map(x => x.LastRead).Column(FIELD_LAST_READ).Nullable();
            // The database fills VERSION on every write, and NHibernate reads the new value back
            // afterwards. A null Version marks an entity as not yet saved.
            Version(x => x.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            // UPDATE statements list only changed columns and check VERSION, so a stale version
            // matches no row and NHibernate reports a stale-state failure.
            OptimisticLock.Version();
        }
    }
}
