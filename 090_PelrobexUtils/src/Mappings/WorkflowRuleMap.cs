/*
 * Maps WorkflowRule onto WKFLOWRULE with a database identity key and a natural id made of the
 * owning definition plus RULEID. Each rule owns an ordered route list and an attribute map, and
 * both cascade and delete orphans.
 */
using Pelrobex.Utils.Entities;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowRuleMap : ClassMap<WorkflowRule>
    {
        public const string TABLE_ID = "WKFLOWRULE";
        public const string FIELD_ID = "WKFLOWRULEID";
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        public const string FIELD_RULE_ID = "RULEID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_CONDITION = "CONDITION";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowRuleMap()
        {
            Table(TABLE_ID);  
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            NaturalId().Reference(x => x.Definition, FIELD_WORKFLOW_ID).
                Property(x => x.RuleId,FIELD_RULE_ID);
            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60).Not.Nullable();
            Map(x => x.Condition).Column(FIELD_CONDITION).Length(1000);

            // Routes in WKFLOWROUTE join on the RULEID column, and their PRIORITY value gives the
            // list position, so list order follows priority.
            HasMany(x => x.InternalRoutes).AsList(x => x.Column("PRIORITY"))
                .Inverse().KeyColumn(FIELD_RULE_ID).Table("WKFLOWROUTE")
                .Cascade.AllDeleteOrphan();

            // Attributes join on WKFLOWRULEID, the same column WorkflowAttributeMap uses for its
            // rule reference, and they are keyed by ATTRIBID.
            HasMany(x => x.InternalAttributes).AsMap<string>("ATTRIBID")
                .Inverse().KeyColumn(FIELD_ID).Table("WKFLOWATTRIBS")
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
