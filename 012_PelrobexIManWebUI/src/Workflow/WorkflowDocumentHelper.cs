/*
 * Static helpers that keep the current workflow document, instance and transform definition in the
 * HTTP session, and build new documents and grid tables from them. Setting CurrentInstance also
 * loads and stores the instance's transform definition. CurrentTransaction is rebuilt on every
 * read from that definition and the document's XML, and writing it stores only the transaction
 * data's owner document back on the current document.
 */
namespace Pelrobex.IManWebUI.Workflow
{
    using Pelrobex.JobDefinition;
    using Pelrobex.Membership;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Entities;

    using Pelrobex.Data.Transform;

    public class WorkflowDocumentHelper
    {
        private const string CURRENT_WORKING_DOC_SESS_VAR = "currentworkingdocument";
        private const string CURRENT_WORKING_TFM_SESS_VAR = "currenttfmdef";
        private const string CURRENT_WORKING_INSTANCE_SESS_VAR = "currentinstance";

        /// <summary>
        /// Each property reads and writes its own session key. A missing entry, or one of another
        /// type, reads back as null through the as cast.
        /// </summary>
        public static WorkflowDocument CurrentWorkflowDocument
        {
            get { return HttpSessionHelper.GetSessionVariable(CURRENT_WORKING_DOC_SESS_VAR) as WorkflowDocument; }
            set { HttpSessionHelper.SetSessionVariable(CURRENT_WORKING_DOC_SESS_VAR, value); }
        }

        public static TransformDefinition CurrentTransformDefinition
        {
            get { return HttpSessionHelper.GetSessionVariable(CURRENT_WORKING_TFM_SESS_VAR) as TransformDefinition; }
            set { HttpSessionHelper.SetSessionVariable(CURRENT_WORKING_TFM_SESS_VAR, value); }
        }

        public static WorkflowInstance CurrentInstance
        {
            get { return HttpSessionHelper.GetSessionVariable(CURRENT_WORKING_INSTANCE_SESS_VAR) as WorkflowInstance; }
            set
            {
                // A null instance is stored without loading anything, so the transform definition
                // from an earlier instance stays in the session.
                if (value != null)
                {
                    CurrentTransformDefinition = LoadTransformDefinition(value);
                }

                HttpSessionHelper.SetSessionVariable(CURRENT_WORKING_INSTANCE_SESS_VAR, value);
            }
        }

        public static Transaction CurrentTransaction
        {
            get
            {
                // A new Transaction is built on each read, so callers that change one must assign
                // it back through the setter to keep the change. A null CurrentWorkflowDocument
                // makes this throw.
                return TransactionFactory.ReconstructTransaction(CurrentTransformDefinition, CurrentWorkflowDocument.Document, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);
            }
            set
            {
                CurrentWorkflowDocument.Document = value.Data.OwnerDocument;
            }
        }

        public static WorkflowDocument GenerateNewDocument(WorkflowInstance instance)
        {
            // This assignment already loads and stores the definition. The next line loads it
            // again so it is available as a local.
            CurrentInstance = instance;

            TransformDefinition definition = LoadTransformDefinition(instance);
            Transaction trx = TransactionFactory.CreateTransaction(definition.TopRecordDefinition, true, Pelrobex.Workflow.WorkflowServices.ConfigurationServices);

            WorkflowDefinition wfDefinition = instance.Definition;
            
            // The new document is returned without being stored in the session or saved. It
            // belongs to the signed-in user and starts in Open status.
            return new WorkflowDocument()
                       {
                           UserId = MembershipHelper.GetCurrentUserId(),
                           Definition = wfDefinition,
                           Instance = instance,
                           Status = WorkflowDocumentStatus.Open,
                           Document = trx.Data.OwnerDocument
                       };
        }

        public static TransformDefinition LoadTransformDefinition(WorkflowInstance instance)
        {
            // The asynchronous job-definition load is run synchronously. The instance's
            // TransformHash then selects one transform definition within that job.
            JobDefinition jobDefinition = Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(() => Pelrobex.Workflow.WorkflowServices.Resolve<JobDefinitionLoader>().OpenJobDefinition(instance.JobId));
            TransformDefinition definition = jobDefinition.TransformDefinitionByHash(instance.TransformHash);

            CurrentTransformDefinition = definition;
            
            return definition;
        }

        /// <summary>
        /// The rows of the workflow document grids (open documents, inquiry): the columns their grids bind.
        /// </summary>
        public static System.Data.DataTable DocumentTable(System.Collections.Generic.IEnumerable<WorkflowDocument> documents)
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("DocumentId", typeof(string));
            table.Columns.Add("Status", typeof(string));
            table.Columns.Add("Created", typeof(System.DateTime));
            table.Columns.Add("CreatedBy", typeof(string));
            table.Columns.Add("Group", typeof(string));
            foreach (WorkflowDocument document in documents)
            {
                // Column order must match the six columns added above. A document without a
                // WorkflowRule gets an empty Group cell.
                table.Rows.Add(document.Id, document.NaturalId, ResourceEnumConverter.ConvertToString(document.Status),
                    document.Created, document.UserId, document.WorkflowRule?.Description);
            }
            return table;
        }
    }
}
