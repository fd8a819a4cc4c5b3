/*
 * Maps WorkflowPendingMessage onto WKFLOWPENDMSG with a key of ID plus TENANTID. It stores
 * length-bounded user and message text, the status in STATUSTYPE, and a link to the workflow
 * instance that tolerates a missing row.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Resources;
using System;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowPendingMessageMap : ClassMap<WorkflowPendingMessage>
    {
        public const String TABLE_ID           = "WKFLOWPENDMSG";
        public const String FIELD_ID           = "ID";
        public const String FIELD_USERID       = "USERID";
        public const String FIELD_STATUS       = "STATUSTYPE";
        public const String FIELD_MESSAGE      = "MESSAGE";
        public const String FIELD_INSTANCE_ID  = "INSTANCEID";
        public const String FIELD_VERSION      = "VERSION";
        public const String FIELD_TENANTID     = "TENANTID";
        
        public WorkflowPendingMessageMap()
        {
            Table(TABLE_ID);
            // Composite keys get no generator from NHibernate, so the caller must set both Id and
            // TenantId before saving.
            CompositeId().KeyProperty(x => x.Id, FIELD_ID).KeyProperty(x => x.TenantId, FIELD_TENANTID);
            
            Map(             x => x.UserId,      FIELD_USERID     ).Column(FIELD_USERID).Length(60);
            Map(             x => x.Status,      FIELD_STATUS     ).Column(FIELD_STATUS);
            // Message is capped at 250 characters and UserId at 60.
            Map(             x => x.Message,     FIELD_MESSAGE    ).Column(FIELD_MESSAGE).Length(250);
            // If the referenced instance row is missing, WorkflowInstance loads as null instead of
            // throwing.
            References(      x => x.WorkflowInstance, FIELD_INSTANCE_ID).NotFound.Ignore();
            
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
