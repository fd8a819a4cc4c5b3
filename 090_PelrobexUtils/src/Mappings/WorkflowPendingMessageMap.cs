using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    /// <summary>
    /// Maps a pending workflow message for a user, with status text and an instance reference.
    /// </summary>
    public class WorkflowPendingMessageMap : ClassMap<WorkflowPendingMessage>
    {
        public const string TABLE_ID = "WKFLOWPENDMSG";
        public const string FIELD_ID = "ID";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_STATUS = "STATUSTYPE";
        public const string FIELD_MESSAGE = "MESSAGE";
        public const string FIELD_INSTANCE_ID = "INSTANCEID";
        public const string FIELD_VERSION = "VERSION";

        /// <summary>
        /// The user id is stored as plain text up to 60 characters, not as a reference to a user
        /// row.
        /// </summary>
        public WorkflowPendingMessageMap()
        {
            //Table
            Table(TABLE_ID);

            //Id
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();

            Map(x => x.UserId).Column(FIELD_USERID).Length(60);
            Map(x => x.Status).Column(FIELD_STATUS);
            // The message text is limited to 250 characters.
            Map(x => x.Message).Column(FIELD_MESSAGE).Length(250);
            //Because we use this table as a determining factor whether there are pending messages or not
            // it is easier to allow records to be orphaned.
            
            References(x => x.WorkflowInstance)
               .Column(FIELD_INSTANCE_ID)
               .NotFound.Ignore();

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
