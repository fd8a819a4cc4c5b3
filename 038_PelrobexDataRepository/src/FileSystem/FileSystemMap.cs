/*
 * Maps FileSystemEntity to the FILESYSTEMS table using FluentNHibernate. The key is a composite of
 * ID and TENANTID. There is no version column, and updates only include changed columns.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.FileSystem
{
    public class FileSystemMap : ClassMap<FileSystemEntity>
    {
        public const string TABLE_ID = "FILESYSTEMS";

        public const string FIELD_ID = "ID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_TYPE = "TYPE";
        public const string FIELD_CONFIG = "CONFIG";
        public const string FIELD_TENANTID = "TENANTID";

        public FileSystemMap()
        {
            Table(TABLE_ID);
            CompositeId().KeyProperty(x => x.Id, FIELD_ID).KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Not.Nullable().Length(60).Default(string.Empty);
            // A database default of "0" for the type column.
            Map(x => x.Type).Column(FIELD_TYPE).Not.Nullable().Default("0");
            // An unbounded nvarchar column, because the stored value is the encrypted config,
            // which may be long.
            Map(x => x.ConfigInternal).Column(FIELD_CONFIG).Not.Nullable().CustomSqlType("nvarchar(max)").Default(string.Empty);
            DynamicUpdate();
        }
    }
}
