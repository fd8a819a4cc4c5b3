/*
 * Maps a named database connection string, keyed by a caller-assigned identifier of up to 12
 * characters, to a single table.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class DatabaseConnectionMap : ClassMap<DatabaseConnection>
    {
        public DatabaseConnectionMap()
        {
            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.Id)
              .Column(FIELD_ID)
              .Not.Nullable()
              .GeneratedBy.Assigned()
              .Length(12);

            //Connection Description
            Map(x => x.Description)
              .Column(FIELD_DESC)
              .Not.Nullable()
              .Length(60);

            //Connection String
            Map(x => x.ConnectionString)
              .Column(FIELD_CONNECT_STRING)
              .Not.Nullable()
              .Length(1000);

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            // No DynamicUpdate is declared here, so each update writes every column. The
            // database-generated timestamp is still compared on update and delete. A null version
            // marks an unsaved entity, which matters because an assigned Id cannot show whether a
            // row already exists.
            OptimisticLock.Version();
        }

        public const string TABLE_ID = "DBCONNECT";
        public const string FIELD_ID = "ID";
        public const string FIELD_DESC = "CONDESC";
        public const string FIELD_CONNECT_STRING = "CONNECTSTR";

        public const string FIELD_VERSION = "VERSION";
    }
}
