using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Fluent NHibernate ORM Mapping for the <see cref="WorkflowUserPreferences"></see> entity class.
    /// </summary>
    public class WorkflowUserPreferencesMap : ClassMap<WorkflowUserPreferences>
    {
        #region Constants
        /// <summary>
        /// The database id of the table
        /// </summary>
        public const string TABLE_ID = "WKFLOWUSROPT";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.UserId"/>
        /// </summary>
        public const string FIELD_ID = "USERID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.WorkflowOnlyUser"/>
        /// </summary>
        public const string FIELD_WORKFLOW_ONLY_USER = "WKFLOWONLY";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.NotificationInterval"/>
        /// </summary>
        public const string FIELD_NOTIFY = "NOTIFY";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.ReassignAuthorisationsTo"/>
        /// </summary>
        public const string FIELD_REASSIGN = "REASSIGN";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.ReassignStart"/>
        /// </summary>
        public const string FIELD_REASSIGN_START = "REASSIGNSTART";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.ReassignEnd"/>
        /// </summary>
        public const string FIELD_REASSIGN_END = "REASSIGNEND";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.WorkflowAdmin"/>
        /// </summary>
        public const string FIELD_WORKFLOW_ADMIN = "WKFLOWADMIN";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.Version"/>
        /// </summary>
        public const string FIELD_VERSION = "VERSION";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPreferences.TenantId"/>
        /// </summary>
        public const string FIELD_TENANTID = "TENANTID";
        #endregion
        
        /// <summary>
        /// Maps preferences one-to-one onto the user table.
        /// </summary>
        public WorkflowUserPreferencesMap()
        {
            Table(TABLE_ID);
            
            // The Foreign generator takes the key from the User reference, so User must be set
            // before the first save or no id is produced. The key is at most 60 characters.
            Id(x => x.UserId, FIELD_ID).Length(60).GeneratedBy.Foreign("User");
            
            Map(x => x.WorkflowOnlyUser, FIELD_WORKFLOW_ONLY_USER);
            Map(x => x.NotificationInterval).Column(FIELD_NOTIFY);
            // The reassign target must fit in 60 characters, the same length as a user id.
            Map(x => x.ReassignAuthorisationsTo).Length(60).Column(FIELD_REASSIGN);
            // The start and end columns are mapped as plain date-times, and no rule in this code
            // orders them.
            Map(x => x.ReassignStart).Column(FIELD_REASSIGN_START);
            Map(x => x.ReassignEnd).Column(FIELD_REASSIGN_END);
            Map(x => x.WorkflowAdmin).Column(FIELD_WORKFLOW_ADMIN);
            
            // The database generates the version timestamp. A null version marks the row as
            // unsaved.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");            
            // Only changed columns are written, with the version guarding against concurrent
            // edits.
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
