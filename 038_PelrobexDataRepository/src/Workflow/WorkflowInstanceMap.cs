/*
 * Maps WorkflowInstance onto WKFLOWINSTANCE with a database identity key, length-bounded text
 * columns, a reference to its definition and timestamp-based optimistic locking.
 */
using FluentNHibernate.Mapping;
using System;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowInstanceMap : ClassMap<WorkflowInstance>
    {
        public const String TABLE_ID           = "WKFLOWINSTANCE";
        public const String FIELD_ID           = "INSTANCEID";
        public const String FIELD_JOBID        = "JOBID";
        public const String FIELD_TFM_HASH     = "TFMHASH";
        public const String FIELD_INSTANCE_DESC= "DESCRIPTION";
        public const String FIELD_WORKFLOW_ID  = "WKFLOWDEFID";
        public const String FIELD_POST         = "POST";
        public const String FIELD_PRINT_DOCS   = "SWPRINT";
        public const String FIELD_RPT_NAME     = "FORMNAME";
        public const String FIELD_ALLOW_AFTER_PRINT = "SWALOWED";
        public const String FIELD_REDIRECT_USER = "REDIRECTUSER";
        public const String FIELD_KEEP_HISTORY = "KEEPHISTORY";
        public const String FIELD_VERSION      = "VERSION";
        public const String FIELD_TENANTID     = "TENANTID";


        public WorkflowInstanceMap()
        {
            Table(TABLE_ID);

            // The identity column fills Id on insert, which suits the protected setter on
            // WorkflowInstance.
            Id(              x => x.Id,               FIELD_ID).Unique().GeneratedBy.Identity();
            // The lengths here bound the strings: JobId 40, TransformHash 20, and Description and
            // FormName 60 characters each.
            Map(             x => x.JobId,            FIELD_JOBID    ).Column(FIELD_JOBID).Length(40);
            Map(             x => x.TransformHash,    FIELD_TFM_HASH ).Column(FIELD_TFM_HASH).Length(20);
            Map(             x => x.Description,      FIELD_INSTANCE_DESC).Column(FIELD_INSTANCE_DESC).Length(60);
            // Loads the WorkflowDefinition whose key is stored in WKFLOWDEFID.
            References(      x => x.Definition,       FIELD_WORKFLOW_ID);
            Map(             x => x.PostInterval,     FIELD_POST     ).Column(FIELD_POST);
            Map(             x => x.FormPrinting,     FIELD_PRINT_DOCS).Column(FIELD_PRINT_DOCS);
            Map(             x => x.FormName,         FIELD_RPT_NAME ).Column(FIELD_RPT_NAME).Length(60);
            Map(             x => x.AllowEditAfterPrint, FIELD_ALLOW_AFTER_PRINT ).Column(FIELD_ALLOW_AFTER_PRINT);
            Map(             x => x.KeepHistory,      FIELD_KEEP_HISTORY).Column(FIELD_KEEP_HISTORY);
            
            // Generated.Always makes NHibernate reread VERSION after every insert and update. This
            // keeps the in-memory byte array equal to the row for the next optimistic check.
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            // An UPDATE or DELETE carrying an outdated VERSION matches no row, and NHibernate
            // reports that as a stale-object conflict.
            OptimisticLock.Version();
        }
    }
}
