/*
 * Maps WorkflowAttribute onto WKFLOWATTRIBS with a database identity key, a natural key of rule
 * plus attribute id, bounded text columns and version-checked updates.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowAttributeMap : ClassMap<WorkflowAttribute>
    {
        /// <summary>
        /// Workflow table - stores template and variable data for a particular workflow rule, 
        /// </summary>
        public const string TABLE_ID = "WKFLOWATTRIBS";
        public const string FIELD_ID = "ID";
        public const string FIELD_RULE_ID = "WKFLOWRULEID";
        public const string FIELD_ATTRIBUTE_ID = "ATTRIBID";
        public const string FIELD_VALUE = "VALUE";
        public const string FIELD_DESC = "DESCNOTE";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public WorkflowAttributeMap()
        {
            Table(TABLE_ID);

            // Id comes from an identity column, so it is known only after the insert runs. This
            // map declares no TenantId column.
            Id(x => x.Id, FIELD_ID)
                .Unique()
                .GeneratedBy.Identity();

            // Each rule holds at most one attribute per AttributeId.
            NaturalId()
                .Reference(x => x.WorkflowRule, FIELD_RULE_ID)
                .Property(x => x.AttributeId, FIELD_ATTRIBUTE_ID);

            // Values may be up to 250 characters, longer than the 120 allowed for a definition's
            // default value.
            Map(x => x.Value)
                .Column(FIELD_VALUE)
                .Length(250);

            Map(x => x.Description)
                .Column(FIELD_DESC)
                .Length(60);

            Version(x => x.Version)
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
