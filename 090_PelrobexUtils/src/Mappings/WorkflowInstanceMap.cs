/*
 * Maps running workflow instances. Each row records its job, a transform hash, a description, and
 * print and posting settings. It also links by id to a workflow definition and, optionally, to a
 * redirect user. Both links are many-to-one references, which NHibernate resolves through the
 * WKFLOWDEFID and REDIRECTUSER foreign key columns.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowInstanceMap : ClassMap<WorkflowInstance>
    {
        #region Fields

        public const string TABLE_ID = "WKFLOWINSTANCE";
        public const string FIELD_ID = "INSTANCEID";
        public const string FIELD_JOBID = "JOBID";
        public const string FIELD_TFM_HASH = "TFMHASH";
        public const string FIELD_INSTANCE_DESC = "DESCRIPTION";
        /// <summary>
        /// The same WKFLOWDEFID column name links the audit and user-permission tables to a
        /// workflow definition.
        /// </summary>
        public const string FIELD_WORKFLOW_ID = "WKFLOWDEFID";
        public const string FIELD_POST = "POST";
        public const string FIELD_PRINT_DOCS = "SWPRINT";
        public const string FIELD_RPT_NAME = "FORMNAME";
        public const string FIELD_ALLOW_AFTER_PRINT = "SWALOWED";
        /// <summary>
        /// With NotFound.Ignore on this reference, a REDIRECTUSER value that matches no user loads
        /// as a null RedirectUser instead of throwing.
        /// </summary>
        public const string FIELD_REDIRECT_USER = "REDIRECTUSER";
        public const string FIELD_KEEP_HISTORY = "KEEPHISTORY";
        public const string FIELD_VERSION = "VERSION";

        #endregion

        public WorkflowInstanceMap()
        {
            //Table
            Table(TABLE_ID);

            //Id Column
            Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();


            //Job ID
            Map(x => x.JobId).Column(FIELD_JOBID).Length(40);

            //Transform Hash
            Map(x => x.TransformHash).Column(FIELD_TFM_HASH).Length(20);

            //Description
            Map(x => x.Description).Column(FIELD_INSTANCE_DESC).Length(60);

            //Related Workflow Definition
            References(x => x.Definition).Column(FIELD_WORKFLOW_ID);

            //Post
            Map(x => x.PostInterval).Column(FIELD_POST);

            //Print Reports
            Map(x => x.FormPrinting).Column(FIELD_PRINT_DOCS);

            //Print Reports
            Map(x => x.FormName).Column(FIELD_RPT_NAME).Length(60);

            //Allow Data Edit
            Map(x => x.AllowEditAfterPrint).Column(FIELD_ALLOW_AFTER_PRINT);
            
            //Redirelct User
            // Expectation try load nullable user if not found ignore.
            // https://stackoverflow.com/questions/26754723/referenced-object-with-id-can-not-be-found-when-accessing-it
            References(x => x.RedirectUser)
                .Column(FIELD_REDIRECT_USER)
                .NotFound.Ignore();
            
            //Keep History
            Map(x => x.KeepHistory).Column(FIELD_KEEP_HISTORY);

            //Version Column for record locking
            Version(X => X.Version)
              .Column(FIELD_VERSION)
              .Generated.Always()
              .UnsavedValue(null)
              .Access.Property()
              .CustomSqlType("timestamp");

            //Add dynamic update
            DynamicUpdate();

            // Version check plus dynamic update: each update sends only changed columns and fails
            // if another session saved the row since it was read.
            OptimisticLock.Version();
        }
    }
}
