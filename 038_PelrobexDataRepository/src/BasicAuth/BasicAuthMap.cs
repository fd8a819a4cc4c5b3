/*
 * Maps BasicHttpAuthEntity to the BASICAUTH table, keyed by BasicAuthId and TenantId. Headers are
 * stored through the string property HttpTokensInternal, and a database-generated timestamp
 * VERSION column drives optimistic locking.
 */
using FluentNHibernate.Mapping;


namespace Pelrobex.Data.Repository.BasicAuth
{
    // ReSharper disable once UnusedType.Global
    public class BasicAuthMap : ClassMap<BasicHttpAuthEntity>
    {
        public const string TABLE_ID = "BASICAUTH";
        public const string FIELD_ID = "BASAUTHID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_HDR_TOKENS = "HEADERTOKENS";
        public const string FIELD_URL = "URL";
        public const string FIELD_TENANTID = "TENANTID";
        public const string FIELD_VERSION = "VERSION"; 

        public BasicAuthMap()
        {
            Table(TABLE_ID);
            CompositeId().KeyProperty(x => x.BasicAuthId, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            Map(x => x.Description).Column(FIELD_DESCRIPTION).Not.Nullable().Length(60).Default(string.Empty);
            Map(x => x.HttpTokensInternal).Column(FIELD_HDR_TOKENS).Not.Nullable().Default(string.Empty);
            Map(x => x.TestUrl).Column(FIELD_URL).Not.Nullable().Length(2000).Default(string.Empty);
            // Generated.Always makes NHibernate read the version back from the database after each
            // write. UnsavedValue(null) treats an entity with a null Version as not yet saved.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property()
                .CustomSqlType("timestamp");
            
            // DynamicUpdate writes only the changed columns. OptimisticLock.Version checks the
            // version column, so an update based on stale data does not silently overwrite a newer
            // row.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
