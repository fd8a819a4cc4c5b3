/*
 * Maps workflow audit entries to an identity-keyed table; each entry holds a workflow id, a user,
 * a date and a note.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowAuditRecordMap : ClassMap<WorkflowAuditRecord>
    {
        public const string TABLE_ID = "WKFLOWAUDIT";
        public const string FIELD_ID = "ID";
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        public const string FIELD_USER = "USER";
        public const string FIELD_AUDIT_DATE = "AUDITDATE";
        public const string FIELD_AUDIT_DESC = "AUDITDESC";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowAuditRecordMap()
        {
            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();


            Map(x => x.WorkflowId).Column(FIELD_WORKFLOW_ID).Length(50);
            Map(x => x.User).Column(FIELD_USER).Length(50);
            Map(x => x.AuditDate).Column(FIELD_AUDIT_DATE);
            // The note column name is a literal rather than one of the constants above, so a
            // rename has to be made here directly.
            Map(x => x.Note).Column("Note").Length(500);

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            // Optimistic locking by version, with only the changed columns written on update.
            OptimisticLock.Version();

        }
    }
}
