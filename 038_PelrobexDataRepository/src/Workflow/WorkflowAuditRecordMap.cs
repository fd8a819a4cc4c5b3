/*
 * Maps WorkflowAuditRecord onto WKFLOWAUDIT with an Id plus TenantId key, length-limited text
 * columns and a database timestamp for optimistic locking.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAuditRecordMap : ClassMap<WorkflowAuditRecord>
    {
        /// <summary>
        /// Audit table - stores multiple audit records for various facets of the system
        /// </summary>
        public const string TABLE_ID = "WKFLOWAUDIT";
        public const string FIELD_ID = "ID";
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        public const string FIELD_USER = "USER";
        public const string FIELD_AUDIT_DATE = "AUDITDATE";
        public const string FIELD_AUDIT_DESC = "AUDITDESC";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public WorkflowAuditRecordMap()
        {
            Table(TABLE_ID);

            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // NHibernate treats WorkflowId as a plain string in the WKFLOWDEFID column, not as a
            // WorkflowDefinition reference.
            Map(x => x.WorkflowId)
                .Column(FIELD_WORKFLOW_ID)
                .Length(50);

            Map(x => x.User)
                .Column(FIELD_USER)
                .Length(50);

            Map(x => x.AuditDate)
                .Column(FIELD_AUDIT_DATE);

            // Note is written to a column literally named Note, up to 500 characters.
            Map(x => x.Note)
                .Column("Note")
                .Length(500);

            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .CustomSqlType("timestamp")
                .Generated.Always()
                .UnsavedValue(null)
            .Access.Property()
                ;

            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
