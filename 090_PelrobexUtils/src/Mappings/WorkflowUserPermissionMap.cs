/*
 * Maps one permission entry per user and workflow definition, optionally tied to a workflow rule,
 * with a timestamp version for optimistic locking.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowUserPermissionMap : ClassMap<WorkflowUserPermission>
    {
        public const string TABLE_ID = "WKFLOWUSRPERM";

        public const string FIELD_ID = "ID";
        public const string FIELD_USERID = "USERID";
        public const string FIELD_WKFLOW_DEFN = "WKFLOWDEFID";
        public const string FIELD_PERMISSION = "PERMISSION";
        public const string FIELD_WKFLOW_RULE = "WKFLOWRULEID";

        public const string FIELD_VERSION = "VERSION";

        /// <summary>
        /// The natural id of User and Definition makes that pair unique in schema generated from
        /// this mapping. By default it is also immutable after saving, so a second row for the same
        /// pair is rejected. Moving a permission to another user or definition means deleting the
        /// entry and adding a new one.
        /// </summary>
        public WorkflowUserPermissionMap()
        {
            //Table
            Table(TABLE_ID);

            //Table ID
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();

            //Natural ID
            NaturalId()
                .Reference(x => x.User, FIELD_USERID)
                .Reference(x => x.Definition, FIELD_WKFLOW_DEFN);


            Map(x => x.Permission).Column(FIELD_PERMISSION);
            // Nullable, so a permission can exist without a rule.
            References(x => x.WorkflowRule)
                        .Column(FIELD_WKFLOW_RULE)
                        .Nullable();

            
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
