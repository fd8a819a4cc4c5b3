/*
 * Maps external image system records to one table, where the identity column supplies the Id on
 * insert. Each record holds a description, a system type and a settings text of up to 2500
 * characters.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class ExternalImageSystemsMap : ClassMap<ExternalImageSystems>
    {
        public ExternalImageSystemsMap()
        {
            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.Id)
              .Column(FIELD_ID)
              .Not.Nullable()
              .GeneratedBy.Identity();

            //System Description
            Map(x => x.Descrption)
              .Column(FIELD_DESC)
              .Not.Nullable()
              .Length(60);

            Map(X => X.SystemType)
              .Column(FIELD_SYS_TYPE)
              .Not.Nullable();

            Map(X => X.Settings)
              .Column(FIELD_CONFIG)
              .Not.Nullable()
              .Length(2500);

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            // With DynamicUpdate, an update sends only the changed columns plus the version check,
            // so editing the description does not rewrite the settings text. An update from a
            // stale copy matches no row and fails.
            OptimisticLock.Version();

        }

        public const string TABLE_ID = "WKFLOWEXTIMG";
        public const string FIELD_ID = "ID";
        public const string FIELD_DESC = "SYSDESC";
        public const string FIELD_SYS_TYPE = "SYSTYPE";
        public const string FIELD_CONFIG = "CONFIG";
        public const string FIELD_VERSION = "VERSION";
    }
}
