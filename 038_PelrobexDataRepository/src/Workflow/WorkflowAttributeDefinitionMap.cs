/*
 * Maps WorkflowAttributeDefinition onto WKFLOWATTRIBDEF, keyed by Id and TenantId. It adds a
 * natural key of owning definition plus attribute id, length limits on the text columns and
 * timestamp-based optimistic locking.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAttributeDefinitionMap : ClassMap<WorkflowAttributeDefinition>
    {
        public const string TABLE_ID = "WKFLOWATTRIBDEF";
        public const string FIELD_ID = "ID";
        public const string FIELD_DEF_ID = "WKFLOWDEFID";
        public const string FIELD_ATTRIBUTE_ID = "ATTRIBID";
        public const string FIELD_DESC = "DESCNOTE";
        public const string FIELD_VALUE = "VALUE";
        public const string FIELD_TYPE = "TYPE";
        public const string FIELD_DEFN = "DEFINITION";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public WorkflowAttributeDefinitionMap()
        {
            Table(TABLE_ID);

            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

            // The pair WKFLOWDEFID plus ATTRIBID identifies an attribute within its definition and
            // must be unique per definition. It matches the ATTRIBID key under which
            // WorkflowDefinitionMap loads these rows into a dictionary.
            NaturalId()
                .Reference(x => x.WorkflowDefinition, FIELD_DEF_ID)
                .Property(x => x.AttributeId, FIELD_ATTRIBUTE_ID);

            Map(x => x.Description)
                .Column(FIELD_DESC)
                .Length(60);

            // DefaultValue is stored in the VALUE column, limited to 120 characters.
            Map(x => x.DefaultValue)
                .Column(FIELD_VALUE)
                .Length(120);

            Map(x => x.Type)
                .Column(FIELD_TYPE);

            Map(x => x.Definition)
                .Column(FIELD_DEFN)
                .Length(120);

            Version(X => X.Version)
                .Column(FIELD_VERSION)
                .CustomSqlType("timestamp")
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property();

            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
