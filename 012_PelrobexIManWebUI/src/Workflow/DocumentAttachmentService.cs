/*
 * Handles a web service call that removes one attachment from the workflow document held in the
 * session and returns the attachment list rendered again for the client. A positive id is matched
 * against the ids of stored attachments, and any other value against an attachment's position in
 * the list.
 */
namespace Pelrobex.IManWebUI.Workflow
{
    using System;
    using System.Web.Security;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Pelrobex.Utils.Entities;
    using System.ServiceModel.Web;
    using Newtonsoft.Json.Linq;

    [AspNetCompatibilityRequirements(RequirementsMode=AspNetCompatibilityRequirementsMode.Required)]
	[ServiceBehavior(IncludeExceptionDetailInFaults=true)]
	public class DocumentAttachmentService : IDocumentAttachmentService
	{
		public string DeleteDocument(string attachmentId)
		{
            // Attachment ID received is the Id of a stored attachment, or the negative list index of an
            // unsaved one (as DocumentAttachmentUploader renders them), which is converted to positive
            int requestedId = Convert.ToInt32(attachmentId);
            int localDocId = Math.Abs(requestedId);
            int tempId = 0;

            WorkflowDocument doc = WorkflowDocumentHelper.CurrentWorkflowDocument;

            WorkflowDocumentAttachment attachmentToDelete = null;


            foreach (WorkflowDocumentAttachment attachment in doc.Attachments)
            {
                // Positive ids compare with attachment.Id, while zero or negative ids compare with
                // the running index tempId. For example "-2" gives localDocId 2 and selects the
                // third attachment in the list.
                if (requestedId > 0 ? attachment.Id == localDocId : tempId == localDocId)
                {
                    attachmentToDelete = attachment;
                    break;
                }

                ++tempId;
            }

            if (attachmentToDelete != null)
            {
                doc.Attachments.Remove(attachmentToDelete);
            }

            // If nothing matched, the list is left unchanged and the current items are still
            // rendered and returned.
            DocumentAttachmentUploader uploader = new DocumentAttachmentUploader(doc, true);
            return uploader.RenderClientItems(true);
		}
	}
}
