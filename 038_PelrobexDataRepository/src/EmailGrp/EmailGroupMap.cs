/*
 * Maps EmailGroup onto the EMAILGROUP table with a composite key of EMAILID and TENANTID. Every
 * other column is required. Lengths run from 12 for the mail server id up to 1000 for each of the
 * To, CC and BCC lists.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.EmailGrp
{
    public class EmailGroupMap : ClassMap<EmailGroup>
    {
        public const string TABLE_ID = "EMAILGROUP";
        public const string FIELD_ID = "EMAILID";
        public const string FIELD_DESC = "EMLDESC";
        public const string FIELD_MAIL_SERVER = "MAILSERVID";
        public const string FIELD_FROM_ADDRESS = "EMLFROM";
        public const string FIELD_TO_ADDRESS = "EMLTO";
        public const string FIELD_CC_ADDRESS = "EMLCC";
        public const string FIELD_BCC_ADDRESS = "EMLBCC";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public EmailGroupMap()
        {
            Table(TABLE_ID);
            CompositeId().KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            Map(x => x.Description)
                .Column(FIELD_DESC)
                .Not.Nullable()
                .Length(60);
            Map(x => x.MailServerId)
                .Column(FIELD_MAIL_SERVER)
                .Not.Nullable()
                .Length(12);
            Map(x => x.FromAddress)
                .Column(FIELD_FROM_ADDRESS)
                .Not.Nullable()
                .Length(120);
            Map(x => x.ToAddress)
                .Column(FIELD_TO_ADDRESS)
                .Not.Nullable()
                .Length(1000);
            Map(x => x.CCAddress)
                .Column(FIELD_CC_ADDRESS)
                .Not.Nullable()
                .Length(1000);
            Map(x => x.BCCAddress)
                .Column(FIELD_BCC_ADDRESS)
                .Not.Nullable()
                .Length(1000);
            // The database generates this timestamp on every write; a null Version marks an entity
            // that has never been saved.
            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");
            // DynamicUpdate makes each UPDATE list only the changed columns.
            // OptimisticLock.Version adds the version check, so an update against a stale version
            // fails instead of overwriting.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
