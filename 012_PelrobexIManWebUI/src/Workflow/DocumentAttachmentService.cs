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
            // Attachment ID received will be an negagive index id which should be converted to positive
            int localDocId = Math.Abs(Convert.ToInt32(attachmentId));
            int tempId = 0;

            WorkflowDocument doc = WorkflowDocumentHelper.CurrentWorkflowDocument;

            WorkflowDocumentAttachment attachmentToDelete = null;


            foreach (WorkflowDocumentAttachment attachment in doc.Attachments)
            {
                if (attachment.Id == localDocId || tempId == localDocId)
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

            DocumentAttachmentUploader uploader = new DocumentAttachmentUploader(doc, true);
            return uploader.RenderClientItems(true);
		}
	}
}
