using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Fluent NHibernate ORM Mapping for the <see cref="WorkflowRule"></see> entity class.
    /// </summary>
    public class WorkflowRuleMap : ClassMap<WorkflowRule>
    {
        #region Constants
        /// <summary>
        /// The database id of the table
        /// </summary>
        public const string TABLE_ID = "WKFLOWRULE";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.Id"/>
        /// </summary>
        public const string FIELD_ID = "WKFLOWRULEID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.Definition"/>
        /// </summary>
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.RuleId"/>
        /// </summary>
        public const string FIELD_RULE_ID = "RULEID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.Description"/>
        /// </summary>
        public const string FIELD_DESCRIPTION = "DESCRIPTION";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.Condition"/>
        /// </summary>
        public const string FIELD_CONDITION = "CONDITION";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.Version"/>
        /// </summary>
        public const string FIELD_VERSION = "VERSION";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowRule.TenantId"/>
        /// </summary>
        public const string FIELD_TENANTID = "TENANTID";
        #endregion
        
        /// <summary>
        /// Maps the rule table: an identity surrogate key, with the pair of workflow definition and
        /// rule id as the natural key.
        /// </summary>
        public WorkflowRuleMap()
        {
            Table(TABLE_ID);
            
            // The identity generator means the database assigns the id on insert, so a new rule
            // has no usable Id until it is flushed.
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            // A natural id is treated as immutable, so a rule's definition and RuleId must not
            // change after it is saved.
            NaturalId().Reference(x => x.Definition, FIELD_WORKFLOW_ID).Property(x => x.RuleId, FIELD_RULE_ID);

            Map(x => x.Description).Column(FIELD_DESCRIPTION).Length(60).Not.Nullable();
            Map(x => x.Condition).Column(FIELD_CONDITION).Length(1000);
            // Routes are kept in PRIORITY order. Inverse means the route side owns the key column,
            // and removing a route from the list deletes its row.
            HasMany(x => x.InternalRoutes).AsList(x => x.Column("PRIORITY")).KeyColumn(FIELD_RULE_ID)
                .Table("WKFLOWROUTE").Inverse().Cascade.AllDeleteOrphan();
            // Attributes are keyed by ATTRIBID, so at most one attribute exists per id. Removing
            // an entry from the map deletes its row.
            HasMany(x => x.InternalAttributes).AsMap<string>("ATTRIBID").KeyColumn(FIELD_ID)
                .Table("WKFLOWATTRIBS").Inverse().Cascade.AllDeleteOrphan();
            // The database generates the timestamp version, and NHibernate re-reads it after every
            // write. A null version marks an unsaved entity.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");

            // With DynamicUpdate only changed columns are written, and the version check stops
            // concurrent overwrites.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
