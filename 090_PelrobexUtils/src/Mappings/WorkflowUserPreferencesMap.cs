/*
 * Maps WorkflowUserPreferences to WKFLOWUSROPT, one optional row per user, keyed by the same
 * USERID as the USERS table. It stores the workflow-only and admin flags, the notify interval, and
 * a reassignment target with its start and end dates, plus a generated VERSION for optimistic
 * locking.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;
using System;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowUserPreferencesMap : ClassMap<WorkflowUserPreferences>
    {
        public const string TABLE_ID = "WKFLOWUSROPT";
        public const string FIELD_ID = "USERID";
        public const string FIELD_WORKFLOW_ONLY_USER = "WKFLOWONLY";
        public const string FIELD_NOTIFY = "NOTIFY";
        public const string FIELD_REASSIGN = "REASSIGN";
        public const string FIELD_REASSIGN_START = "REASSIGNSTART";
        public const string FIELD_REASSIGN_END = "REASSIGNEND";
        public const string FIELD_WORKFLOW_ADMIN = "WKFLOWADMIN";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowUserPreferencesMap()
        {
            Table(TABLE_ID);
            // Foreign("User") copies the key from the User property's id at save, so User must be
            // set before the preferences are saved.
            Id(x => x.UserId, FIELD_ID).Length(60).GeneratedBy.Foreign("User");
            Map(x => x.WorkflowOnlyUser, FIELD_WORKFLOW_ONLY_USER);
            Map(x => x.NotificationInterval).Column(FIELD_NOTIFY);
            Map(x => x.ReassignAuthorisationsTo).Length(60).Column(FIELD_REASSIGN);
            Map(x => x.ReassignStart).Column(FIELD_REASSIGN_START);
            Map(x => x.ReassignEnd).Column(FIELD_REASSIGN_END);
            Map(x => x.WorkflowAdmin).Column(FIELD_WORKFLOW_ADMIN);
            // The same USERID column backs both the key and this reference, so the reference is
            // kept out of INSERT and UPDATE and the column is written once, through the Id.
            References(x => x.User, FIELD_ID).Not.Update().Not.Insert();
            //Version Column added to prevent Optimisitic Lock issues on Oracle DB (possibly due to not having a Timestamp field in DB)
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();   //split OCC to only lock on Workflow, not all update cols
        }
    }
}
