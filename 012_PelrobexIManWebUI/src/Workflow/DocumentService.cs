/*
 * Acts on the current workflow document and transaction held by WorkflowDocumentHelper, the same
 * state the workflow pages use; the ASP.NET compatibility requirement is what lets the service run
 * inside that pipeline. Saving and posting first merge the caller's context values into the
 * transaction's header fields, then hand the document, transaction and note to a save or post
 * action. Accepting and rejecting look up the document's Posted workflow action and pass it to the
 * matching response action. ClearCurrentDocument swaps in a freshly generated document for the
 * current instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Security;
using Pelrobex.Data.Transform;
using Pelrobex.IManWebUI.Workflow.WorkflowControls;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI.Workflow
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class DocumentService : IDocumentService
    {
        public void SaveDocument(bool post, string note, IDictionary<string, string> context, bool createNew)
        {
            var cdoc = WorkflowDocumentHelper.CurrentWorkflowDocument;
                
            var status = cdoc.Status;
            // Only Open, Saved or Deleted documents are processed; for any other status the call
            // does nothing at all, not even the createNew reset.
            if (status == WorkflowDocumentStatus.Open ||
                status == WorkflowDocumentStatus.Saved ||
                status == WorkflowDocumentStatus.Deleted)
            {
                // Header fields are merged before the action runs so the saved or posted document
                // carries the values just typed.
                this.SetContextToDocumentHeader(context);

                if (cdoc != null)
                {
                    IDocumentAction actor = null;

                    // Both actions get the same document, transaction and note; only the class
                    // chosen differs.
                    if (post)
                    {
                        actor = new PostDocument();
                    }
                    else
                    {
                        actor = new SaveDocument();
                    }

                    actor.Process(cdoc, WorkflowDocumentHelper.CurrentTransaction, note);
                }

                // The new document replaces the current one only after the action has run, so the
                // processed document is the old one.
                if (createNew)
                {
                    ClearCurrentDocument();
                }
            }

        }

        public string PostInlineDocument(string note, IDictionary<string, string> context)
        {
            var cdoc = WorkflowDocumentHelper.CurrentWorkflowDocument;

            var status = cdoc.Status;
            
            // No status check here, unlike SaveDocument; the returned string is whatever
            // InlineTransactionManager.ProcessTransaction produces.
            this.SetContextToDocumentHeader(context);
            return InlineTransactionManager.ProcessTransaction(cdoc, WorkflowDocumentHelper.CurrentTransaction, note);
        }

        /// <summary>
        /// First takes the first action in Posted status for the current document and throws when
        /// there is none.
        /// </summary>
        public void AcceptDocument(string note)
        {
            var currentDoc = WorkflowDocumentHelper.CurrentWorkflowDocument;
            // Seek a pending authorisation request
            var request = HibernateQuery.Query<WorkflowAction>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.Document.Id == currentDoc.Id && t.Status == WorkflowDocumentStatus.Posted).First();

            var actor = new AcceptResponse();
            actor.Process(request, note);
        }

        /// <summary>
        /// Same lookup as AcceptDocument, so it also throws when the document has no Posted action.
        /// </summary>
        public void RejectDocument(string note)
        {
            var currentDoc = WorkflowDocumentHelper.CurrentWorkflowDocument;
            // Seek a pending authorisation request
            var request = HibernateQuery.Query<WorkflowAction>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.Document.Id == currentDoc.Id && t.Status == WorkflowDocumentStatus.Posted).First();

            var actor = new RejectAuthorisation();
            actor.Process(request, note);
        }

        public void ClearCurrentDocument()
        {
            // Builds the new document from the current instance, so the instance must be set
            // before this is called.
            WorkflowDocumentHelper.CurrentWorkflowDocument = WorkflowDocumentHelper.GenerateNewDocument(WorkflowDocumentHelper.CurrentInstance);
        }

        /// <summary>
        /// Merge single field values to transaction to generate document refererence etc.
        /// </summary>
        /// <param name="context"></param>
        private void SetContextToDocumentHeader(IDictionary<string,string> context)
        {
            // Keys are the root record id and field name joined by a dot: root record "HDR" and
            // field "Ref" are read from context key "HDR.Ref". Fields with no key keep their
            // current values.
            var transaction = WorkflowDocumentHelper.CurrentTransaction;
            var def = transaction.Definition;
            var rootId = def.RecordId;

            // for each field
            foreach (var field in def)
            {
                string fldName = field.Name;
                string docContext = GetFieldValueFromContext(rootId, fldName, context);
                if (docContext != null)
                {
                    transaction.SetFieldValue(fldName, docContext, true);
                }
            }
        }

        /// <summary>
        /// A null return means the key is absent, which the caller treats as not supplied; context
        /// itself must not be null or ContainsKey throws.
        /// </summary>
        private string GetFieldValueFromContext(string recordId, string fieldId, IDictionary<string,string> context)
        {
            var key = recordId + "." + fieldId;
            if (context.ContainsKey(key))
            {
                return context[key];
            }
            return null;
        }
    }
}
