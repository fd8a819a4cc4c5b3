/*
 * Maps WorkflowRoute onto WKFLOWROUTE keyed by ID plus TENANTID. RULEID and PRIORITY are declared
 * as its natural key, and the usual timestamp locking applies.
 */
using FluentNHibernate.Conventions.AcceptanceCriteria;
using FluentNHibernate.Mapping;
using System;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowRouteMap : ClassMap<WorkflowRoute>
    {
        public const String TABLE_ID = "WKFLOWROUTE";
        public const String FIELD_ID = "ID";
        public const String FIELD_WORKRULE_ID = "RULEID";
        public const String FIELD_PRIORITY = "PRIORITY";
        public const String FIELD_CONDITION = "CONDITION";
        public const String FIELD_USERID = "USERID";
        public const String FIELD_VERSION = "VERSION";
        public const String FIELD_TENANTID = "TENANTID";
        
        public WorkflowRouteMap()
        {
            Table(TABLE_ID);

            // Composite keys have no generator, so Id and TenantId must be set before a route is
            // saved.
            CompositeId().KeyProperty(x => x.Id, FIELD_ID).KeyProperty(x => x.TenantId, FIELD_TENANTID);
            
            // Declare the natural key
            NaturalId().Reference(x => x.Rule, FIELD_WORKRULE_ID).Property(x => x.Priority, FIELD_PRIORITY);

            // Condition may hold up to 1000 characters, and UserId up to 50.
            Map(x => x.Condition, FIELD_CONDITION).Length(1000);
            Map(x => x.UserId, FIELD_USERID).Column(FIELD_USERID).Length(50);
            
            // The database rewrites VERSION on every change, so a save from a stale copy fails its
            // version check.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
