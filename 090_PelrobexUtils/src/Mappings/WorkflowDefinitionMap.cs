/*
 * Maps WorkflowDefinition onto WKFLOWDEF with an assigned id of up to 60 characters. It has two
 * child collections, rules and attribute definitions, whose rows carry WKFLOWDEFID back to the
 * definition.
 */
using Pelrobex.Utils.Entities;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowDefinitionMap : ClassMap<WorkflowDefinition>
    {
        public const string TABLE_ID = "WKFLOWDEF";
        public const string FIELD_ID = "WKFLOWDEFID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_RULE_SECURITY = "RULESECURITY";
        public const string FIELD_RULE_SELECT_NAME = "RULESELECTNAME";
        public const string FIELD_VERSION = "VERSION"; 

        public WorkflowDefinitionMap()
        {
            Table(TABLE_ID);  
            Id(x => x.Id).Column(FIELD_ID).GeneratedBy.Assigned().Length(60);
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60).Not.Nullable();
            Map(x => x.RuleBasedSecurity).Column(FIELD_RULE_SECURITY);
            Map(x => x.RuleSelectName).Column(FIELD_RULE_SELECT_NAME).Length(60);

            // Inverse leaves the foreign key to the rule side, where WorkflowRuleMap references
            // the definition through WKFLOWDEFID. RULEID supplies each rule's list position, and
            // AllDeleteOrphan deletes rules removed from the list.
            HasMany(x => x.InternalRules).AsList(x => x.Column("RULEID"))
                .Inverse().KeyColumn(FIELD_ID).Table("WKFLOWRULE")
                .Cascade.AllDeleteOrphan();

            // Attribute definitions are keyed by their ATTRIBID string, so each attribute id
            // appears once per definition.
            HasMany(x => x.InternalAttributeDefinitions).AsMap<string>("ATTRIBID")
                .Inverse().KeyColumn(FIELD_ID).Table("WKFLOWATTRIBDEF")
                .Cascade.AllDeleteOrphan();

            Version(X => X.Version)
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
