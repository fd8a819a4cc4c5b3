/*
 * Declares a COM-visible, dual-interface contract for exchanging workflow documents: retrieving
 * data for a job id with a transform definition, and posting transaction data against an instance
 * id with separate begin and finish calls. It also defines a numbered enum of inline transaction
 * outcomes.
 */
using System;
using System.Runtime.InteropServices;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Workflow
{
    [Guid("2722A57D-56B0-44e9-8218-D3A725720206")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWorkflowDocumentInterchange
    {
        String RetrieveData(String jobId, String transformDefinition, bool testMode, String uniqueClientId);

        void BeginPost(int instanceId);

        int PostTransaction(int instanceId, String transactionData, String uniqueClientId, String comment);

        void FinishPost(int instanceId);
    }

    public enum InlineTransactionSuccess
    {
        Processing = 1,
        CompletedSuccessfully = 2,
        CompletedWithErrors = 3
    }
}
