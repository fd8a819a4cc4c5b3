/*
 * Maps WorkflowAttribute rows in WKFLOWATTRIBS: a database identity key, a natural id made of the
 * owning rule plus the attribute id, a value, a description, and a timestamp version with
 * optimistic locking.
 */
using Pelrobex.Utils.Entities;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowAttributeMap : ClassMap<WorkflowAttribute>
    {
        public const string TABLE_ID = "WKFLOWATTRIBS";
        public const string FIELD_ID = "ID";
        public const string FIELD_RULE_ID = "WKFLOWRULEID";
        public const string FIELD_ATTRIBUTE_ID = "ATTRIBID";
        public const string FIELD_VALUE = "VALUE";
        public const string FIELD_DESC = "DESCNOTE";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowAttributeMap()
        {
            Table(TABLE_ID);  
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            // WKFLOWRULEID and ATTRIBID together form the natural id, so one rule holds each
            // attribute id once. WorkflowRuleMap keys its attribute map on the same WKFLOWRULEID
            // column.
            NaturalId().Reference(x => x.WorkflowRule, FIELD_RULE_ID).Property(x => x.AttributeId,FIELD_ATTRIBUTE_ID);
            Map(x => x.Value).Column(FIELD_VALUE).Length(250);
            Map(x => x.Description).Column(FIELD_DESC).Length(60);

            Version(x => x.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");

            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
