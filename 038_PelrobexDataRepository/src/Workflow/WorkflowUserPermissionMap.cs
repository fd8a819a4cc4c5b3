using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Fluent NHibernate ORM Mapping for the <see cref="WorkflowUserPermission"></see> entity class.
    /// </summary>
    public class WorkflowUserPermissionMap : ClassMap<WorkflowUserPermission>
    {
        #region Constants
        /// <summary>
        /// The database id of the table
        /// </summary>
        public const string TABLE_ID = "WKFLOWUSRPERM";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.Id"/>
        /// </summary>
        public const string FIELD_ID = "ID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.User"/>
        /// </summary>
        public const string FIELD_USERID = "USERID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.Definition"/>
        /// </summary>
        public const string FIELD_WKFLOW_DEFN = "WKFLOWDEFID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.Permission"/>
        /// </summary>
        public const string FIELD_PERMISSION = "PERMISSION";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.WorkflowRule"/>
        /// </summary>
        public const string FIELD_WKFLOW_RULE = "WKFLOWRULEID";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.Version"/>
        /// </summary>
        public const string FIELD_VERSION = "VERSION";
        /// <summary>
        /// The database id of the table field eqivalent of <see cref="WorkflowUserPermission.TenantId"/>
        /// </summary>
        public const string FIELD_TENANTID = "TENANTID";
        #endregion
        
        /// <summary>
        /// Maps user permissions by a composite key of Id and TenantId, so the same Id may repeat
        /// across tenants.
        /// </summary>
        public WorkflowUserPermissionMap()
        {
            Table(TABLE_ID);

            CompositeId().KeyProperty(x => x.Id, FIELD_ID).KeyProperty(x => x.TenantId, FIELD_TENANTID);
            // The Permission enum is stored in the PERMISSION column.
            Map(x => x.Permission).Column(FIELD_PERMISSION);
            // A null rule means the permission applies whatever the running instance's status is.
            References(x => x.WorkflowRule).Column(FIELD_WKFLOW_RULE).Nullable();

            // The database generates the version timestamp. A null version marks an entity as
            // unsaved.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
