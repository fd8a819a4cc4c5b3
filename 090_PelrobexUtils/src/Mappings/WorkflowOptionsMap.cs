/*
 * Maps the workflow settings record: the mail server and admin user it references, a reply address
 * of up to 120 characters, and a flag that turns notifications off.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowOptionsMap : ClassMap<WorkflowOptions>
    {
        public const string TABLE_ID = "WKFLOWOPTIONS";
        public const string FIELD_ID = "ID";
        /// <summary>
        /// MAILSERVER and ADMINUSER hold ids of referenced rows. These references do not use
        /// NotFound.Ignore, so, unlike in WorkflowInstanceMap, an id with no matching row is not
        /// turned into null.
        /// </summary>
        public const string FIELD_MAILSERVER_ID = "MAILSERVER";
        public const string FIELD_REPLY_ADDRESS = "REPLYTOEML";
        public const string FIELD_DISABLE_NOTIFICATIONS = "DISABLENOTIFY";
        public const string FIELD_ADMIN_USER = "ADMINUSER";
        public const string FIELD_VERSION = "VERSION";

        /// <summary>
        /// The Id is assigned by the caller and only has a schema default of 0, so it must be set
        /// before saving.
        /// </summary>
        public WorkflowOptionsMap()
        {
            //Table
            Table(TABLE_ID);

            //Id
            Id(x => x.Id, FIELD_ID).Unique().Default(0).GeneratedBy.Assigned();

            //Mail server
            References(x => x.MailServer).Column(FIELD_MAILSERVER_ID);

            //Reply address
            Map(x => x.ReplyEmail).Column(FIELD_REPLY_ADDRESS).Length(120);

            //Disable notifications
            Map(x => x.DisableNotifications).Column(FIELD_DISABLE_NOTIFICATIONS);

            //Admin user
            References(x => x.AdminUser).Column(FIELD_ADMIN_USER);

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            OptimisticLock.Version();
        }
    }
}
