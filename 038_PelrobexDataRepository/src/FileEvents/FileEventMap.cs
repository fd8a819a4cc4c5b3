/*
 * Maps FileEvent to the FILEEVENTS table using FluentNHibernate. The table has a composite key of
 * WATCHID and TENANTID. The version column is generated by the database and drives optimistic
 * locking. The lengths declared here bound what the entity's string properties can store.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.FileEvents
{
    public class FileEventMap : ClassMap<FileEvent>
    {
        public const string TABLE_ID = "FILEEVENTS";

        public const string FIELD_ID = "WATCHID";
        public const string FIELD_DESC = "WATCHDESC";
        public const string FIELD_PATH = "PATH";
        public const string FIELD_FILTER = "FILTER";
        public const string FIELD_JOB_ID = "JOBID";
        public const string FIELD_TYPE = "WATCHTYPE";
        public const string FIELD_LOGON_USER = "LOGONUSER";
        public const string FIELD_PASSWORD = "PASSWORD";
        public const string FIELD_FILESYSTEM_ID = "FILESYSTEMID";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_VERSION = "VERSION";

        public FileEventMap()
        {
            Table(TABLE_ID);
            // Two rows may share a WATCHID if they belong to different tenants.
            CompositeId().KeyProperty(x => x.Id, FIELD_ID).KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);
            Map(x => x.Path).Column(FIELD_PATH).Not.Nullable().Length(255).Default(string.Empty);
            Map(x => x.Filter).Column(FIELD_FILTER).Not.Nullable().Length(255).Default(string.Empty);
            Map(x => x.InstanceId).Column(FIELD_JOB_ID).Not.Nullable().Length(40).Default(string.Empty);
            Map(x => x.WatchType).Column(FIELD_TYPE).Not.Nullable();
            // LogonUser and Password are the only string columns left nullable, and they have no
            // default.
            Map(x => x.LogonUser).Column(FIELD_LOGON_USER).Length(60);
            // Holds the encrypted text produced by FileEventsMapper, not the plain password.
            Map(x => x.Password).Column(FIELD_PASSWORD).Length(512);
            // Its length of 12 matches the largest FileSystem ID that FileSystemValidator accepts.
            Map(x => x.FileSystemId).Column(FIELD_FILESYSTEM_ID).Not.Nullable().Length(12).Default(string.Empty);
            // The database writes the timestamp on every insert and update. A null value tells
            // NHibernate the entity has never been saved.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            // Updates only include changed columns, and they check the version value. A stale
            // version makes the update fail instead of overwriting newer data.
            OptimisticLock.Version();
        }
    }
}
