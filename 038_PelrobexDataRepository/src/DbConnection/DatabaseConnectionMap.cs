/*
 * Maps DatabaseConnection onto the DBCONNECT table with a composite key of ID and TENANTID,
 * required description and connection string columns, and a database-generated timestamp version.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.DbConnection
{
    public class DatabaseConnectionMap : ClassMap<DatabaseConnection>
    {
        public const string TABLE_ID = "DBCONNECT";
        public const string FIELD_ID = "ID";
        public const string FIELD_DESC = "CONDESC";
        public const string FIELD_CONNECT_STRING = "CONNECTSTR";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public DatabaseConnectionMap()
        {
            Table(TABLE_ID);
            CompositeId().KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            Map(x => x.Description)
                .Column(FIELD_DESC)
                .Not.Nullable()
                .Length(60);
            // The stored value is the encrypted string produced by the mapper, so the 1000 limit
            // bounds the ciphertext, not the plain connection string.
            Map(x => x.ConnectionString)
                .Column(FIELD_CONNECT_STRING)
                .Not.Nullable()
                .Length(1000);
            // The database always generates this value; a null Version marks an unsaved entity.
            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");
            OptimisticLock.Version();
        }
    }
}
