/*
 * Maps WorkflowOptions onto WKFLOWOPTIONS keyed by ID plus TENANTID. It persists the reply
 * address, the notification switch and a database timestamp for optimistic locking.
 */
using System;
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowOptionsMap : ClassMap<WorkflowOptions>
    {
        public const String TABLE_ID           = "WKFLOWOPTIONS";
        public const String FIELD_ID           = "ID";
        public const String FIELD_MAILSERVER_ID= "MAILSERVER";
        public const String FIELD_REPLY_ADDRESS = "REPLYTOEML";
        public const String FIELD_DISABLE_NOTIFICATIONS = "DISABLENOTIFY";
        public const String FIELD_ADMIN_USER = "ADMINUSER";
        public const String FIELD_VERSION      = "VERSION";
        public const String FIELD_TENANTID     = "TENANTID";
        private String[] FOREIGN_KEYS_WORKFLOWOPTION = new[] { FIELD_MAILSERVER_ID, FIELD_TENANTID};
        

        public WorkflowOptionsMap()
        {
            this.Table(TABLE_ID);
            // TenantId is not declared on WorkflowOptions, so it comes from its base class.
            // Because new objects always have Id 0, each one is keyed as 0 plus its tenant.
            CompositeId().KeyProperty(x => x.Id, FIELD_ID).KeyProperty(x => x.TenantId, FIELD_TENANTID);
            
            // ReplyEmail is capped at 120 characters.
            Map(             x => x.ReplyEmail,  FIELD_REPLY_ADDRESS).Column(FIELD_REPLY_ADDRESS).Length(120);
            Map(             x => x.DisableNotifications,FIELD_DISABLE_NOTIFICATIONS).Column(FIELD_DISABLE_NOTIFICATIONS);
            
            // The database fills VERSION. DynamicUpdate and the version lock below limit updates
            // to changed columns and reject stale copies.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
