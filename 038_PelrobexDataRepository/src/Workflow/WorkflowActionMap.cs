/*
 * FluentNHibernate mapping of WorkflowAction onto the WKFLOWACTION table, with the column names
 * kept as public constants. Rows are keyed by Id and TenantId together and link to their document
 * and definition by foreign key. Updates run under optimistic locking on a database-generated
 * timestamp.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowActionMap : ClassMap<WorkflowAction>
    {
        /// <summary>
        /// Workflow table - stores the various steps that may apply 
        /// to a particular document depending on the type of the document, 
        /// </summary>
        public const string TABLE_ID = "WKFLOWACTION";
        public const string FIELD_ID = "ID";
        public const string FIELD_DOC_ID = "DOCID";
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_STATUS = "STATUS";
        public const string FIELD_CREATED = "CREATED";
        public const string FIELD_CLOSED = "CLOSED";
        public const string FIELD_REMINDER = "REMINDER";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public WorkflowActionMap()
        {
            Table(TABLE_ID);

            // WorkflowAction does not declare TenantId itself, so it comes from the base type, and
            // two tenants may use the same Id.
            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            References(x => x.Document)
                .Column(FIELD_DOC_ID);

            References(x => x.Definition)
                .Column(FIELD_WORKFLOW_ID);

            Map(x => x.UserId)
                .Column(FIELD_USERID)
                .Length(50);

            Map(x => x.Status)
                .Column(FIELD_STATUS);

            Map(x => x.Created)
                .Column(FIELD_CREATED);

            Map(x => x.Closed)
                .Column(FIELD_CLOSED);

            Map(x => x.LastReminder)
                .Column(FIELD_REMINDER);

            // The database writes this timestamp on every insert and update, and NHibernate reads
            // it back. A null Version marks the entity as not yet saved.
            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .CustomSqlType("timestamp")
                .Generated.Always()
                .UnsavedValue(null)
            .Access.Property()
                ;

            // Only changed columns go into the UPDATE. The version column is added to its WHERE
            // clause, so a stale copy updates no row and the save fails.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
