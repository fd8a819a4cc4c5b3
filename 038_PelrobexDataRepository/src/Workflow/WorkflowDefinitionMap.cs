/*
 * Maps WorkflowDefinition onto WKFLOWDEF with a caller-assigned string key. Its rules and
 * attribute definitions are mapped as child collections whose rows are saved and deleted through
 * the definition.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowDefinitionMap : ClassMap<WorkflowDefinition>
    {
        /// <summary>
        /// Workflow table - stores the various steps that may apply 
        /// to a particular document depending on the type of the document, 
        /// </summary>
        public const string TABLE_ID = "WKFLOWDEF";
        public const string FIELD_ID = "WKFLOWDEFID";
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        public const string FIELD_RULE_SECURITY = "RULESECURITY";
        public const string FIELD_RULE_SELECT_NAME = "RULESELECTNAME";
        public const string FIELD_VERSION = "VERSION";
        public const string FIELD_TENANTID = "TENANTID";

        public WorkflowDefinitionMap()
        {
            Table( TABLE_ID );

            // Assigned means NHibernate never generates Id, so the caller must set it, up to 60
            // characters, before the first save.
            Id(x => x.Id)
                .Column(FIELD_ID)
                .GeneratedBy.Assigned()
                .Length(60);

            Map(x => x.Description)
                .Column(FIELD_DESCRIPTION)
                .Length(60)
                .Not.Nullable();

            Map(x => x.RuleBasedSecurity)
                .Column(FIELD_RULE_SECURITY);

            Map(x=>x.RuleSelectName)
                .Column(FIELD_RULE_SELECT_NAME)
                .Length(60);
            
            // Rules load as a list indexed by the RULEID column, from WKFLOWRULE rows matched on
            // WKFLOWDEFID. Inverse leaves the foreign key to the rule side, so each rule's
            // Definition must point here. Saving or deleting the definition cascades to its rules,
            // and a rule removed from the list is deleted.
            HasMany(x => x.InternalRules)
                        .AsList(x => x.Column("RULEID"))
                        .KeyColumn(FIELD_ID)
                        .Table("WKFLOWRULE")
                    .Inverse()
                    .Cascade.AllDeleteOrphan();


            // Attribute definitions load into a dictionary keyed by each row's ATTRIBID, with the
            // same inverse ownership and orphan deletion.
            HasMany<WorkflowAttributeDefinition>(x => x.InternalAttributeDefinitions)
                        .AsMap<string>("ATTRIBID")
                        .KeyColumn(FIELD_ID)
                        .Table("WKFLOWATTRIBDEF")
                        .Inverse()
                        .Cascade.AllDeleteOrphan();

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
