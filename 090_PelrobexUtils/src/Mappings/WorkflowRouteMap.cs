using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    /// <summary>
    /// Maps a routing step of a rule; each step is identified naturally by its rule and priority.
    /// </summary>
    public class WorkflowRouteMap : ClassMap<WorkflowRoute>
    {
        public const string TABLE_ID = "WKFLOWROUTE";
        public const string FIELD_ID = "ID";
        public const string FIELD_WORKRULE_ID = "RULEID";
        public const string FIELD_PRIORITY = "PRIORITY";
        public const string FIELD_CONDITION = "CONDITION";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowRouteMap()
        {
            Table(TABLE_ID);

            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
            // A rule cannot have two routes with the same priority, and these values are treated
            // as fixed once saved.
            NaturalId()
                .Reference(x => x.Rule, FIELD_WORKRULE_ID)
                .Property(x => x.Priority, FIELD_PRIORITY);
            // Conditions are limited to 1000 characters.
            Map(x => x.Condition).Column(FIELD_CONDITION).Length(1000);
            // Only 50 characters here, while user ids elsewhere allow 60, so longer ids will not
            // fit.
            Map(x => x.UserId).Column(FIELD_USERID).Length(50);
            //Version Column added to prevent Optimisitic Lock issues on Oracle DB (possibly due to not having a Timestamp field in DB)
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();   //split OCC to only lock on Workflow, not all update cols
        }
    }
}
