/*
 * Maps the Lookup entity onto the LOOKUPS table with Fluent NHibernate. The columns are an
 * assigned string key, a description, an internal flag, SQL select, from and where parts, a
 * connection string, an internal lookup table id and two flags. A database timestamp column holds
 * the version, and updates write only changed columns under version-based optimistic locking.
 */
using Pelrobex.Utils.Entities;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Mappings
{
    public class LookupMap : ClassMap<Lookup>
    {
        public const string TABLE_ID = "LOOKUPS";
        public const string FIELD_ID = "LOOKUPID";
        public const string FIELD_DESC = "LOOKUPDESC";
        public const string FIELD_INT_LOOKUP_FLAG = "INTLOOKUP";
        public const string FIELD_SQL_SELECT = "SQLSELECT";
        public const string FIELD_SQL_FROM = "SQLFROM";
        public const string FIELD_SQL_WHERE = "SQLWHERE";
        public const string FIELD_DB_CONNECT = "DBCONNECT";
        public const string FIELD_INTERNAL_LOOKUP_ID = "INTLKUPTABLE";
        public const string FIELD_USE_SAFE = "USESAFE";
        public const string FIELD_CACHE_RESULT = "CACHERESULT";
        public const string FIELD_VERSION = "VERSION";

        public LookupMap()
        {
            Table(TABLE_ID);  
            // Assigned means NHibernate generates no key, so each Lookup needs its Id, up to 12
            // characters, set before it is saved.
            Id(x => x.Id)
                .Column(FIELD_ID)
                .Not.Nullable()
                .GeneratedBy.Assigned()
                .Length(12)
                .Default(string.Empty);
                
            // The Default values feed schema generation as column defaults. They do not fill the
            // entity's properties in memory.
            Map(x => x.Descrption)
                .Column(FIELD_DESC)
                .Not.Nullable()
                .Length(60)
                .Default(string.Empty);  
                
            Map(x => x.IsInternal)
                .Column(FIELD_INT_LOOKUP_FLAG)
                .Not.Nullable()
                .Default("0");  
                
            Map(x => x.SqlSelect)
                .Column(FIELD_SQL_SELECT)
                .Not.Nullable()
                .Length(2500)
                .Default(string.Empty);  
                
            Map(x => x.SqlFrom)
                .Column(FIELD_SQL_FROM)
                .Not.Nullable()
                .Length(1500)
                .Default(string.Empty);  
                
            Map(x => x.SqlWhere)
                .Column(FIELD_SQL_WHERE)
                .Not.Nullable()
                .Length(1500)
                .Default(string.Empty);  
                
            Map(x => x.ConnectionString)
                .Column(FIELD_DB_CONNECT)
                .Not.Nullable()
                .Length(255)
                .Default(string.Empty);  
                
            Map(x => x.InternalLookupTable)
                .Column(FIELD_INTERNAL_LOOKUP_ID)
                .Not.Nullable()
                .Length(12)
                .Default(string.Empty);  
            Map(x => x.UseSafeLookup)
                .Column(FIELD_USE_SAFE);

            Map(x => x.CacheLookup)
                .Column(FIELD_CACHE_RESULT); 
                                 
            // Generated.Always makes NHibernate read the timestamp back from the database after
            // each insert and update. UnsavedValue(null) treats a Lookup whose Version is null as
            // not yet saved.
            Version(X => X.Version)
                 .Column(FIELD_VERSION)
                 .Generated.Always()
                 .UnsavedValue(null)
                 .Access.Property()
                 .CustomSqlType("timestamp");
            DynamicUpdate();
            // Each UPDATE is checked against the stored version. If another writer changed the row
            // since it was loaded, the update fails instead of overwriting it.
            OptimisticLock.Version();
        }
    }
}
