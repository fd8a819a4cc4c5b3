using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web.Script.Serialization;
using Pelrobex.Workflow;

namespace Pelrobex.IManWebUI.Workflow
{
    /// <summary>
    /// Provides a mechanism to receive a stream (observable collection) of post progress
    /// in order to allow this information to be displayed in real time to the user in
    /// the context of the progress dialog.
    /// This class is squarely here to facilitate real-time feedback from the system.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirementsAttribute(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class InlineTransactionResultsService : IInlineTransactionResultsService
    {
        /// <summary>
        /// Returns a JSON array indicating the location of the transaction results within
        /// the transaction manager along with whether the process is complete.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetJobResults(string id)
        {
            var postProgress = InlineTransactionManager.GetPostProgress(id);

            // Only a successful completion replaces the session document with a new one from the
            // current instance. Every poll that sees success replaces it again.
            if (postProgress.PostingProgress == InlineTransactionSuccess.CompletedSuccessfully)
            {
                //set document to reset state if the operation was a success
                WorkflowDocumentHelper.CurrentWorkflowDocument = WorkflowDocumentHelper.GenerateNewDocument(WorkflowDocumentHelper.CurrentInstance);
            }

            // Returns the whole progress object serialized as a JSON string.
            return new JavaScriptSerializer().Serialize(postProgress);
        }
    }
}
