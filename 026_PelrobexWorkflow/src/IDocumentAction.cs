using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Data.Transform;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Interface for instruments operating on workflow documents.
    /// </summary>
    public interface IDocumentAction
    {
        /// <summary>
        /// Process the supplied document and associated transaction.
        /// The transaction may be null for document updates. If the
        /// transaction is not null, and the document has been deemed
        /// invalid or is to be rejected, the transaction status is
        /// set to rejected, otherwise, it's status is accepted.
        /// </summary>
        /// <param name="document">The workflow document for processing.</param>
        /// <param name="transaction">The associated transaction</param>
        /// <param name="comment">Comments given in the xml template's RejectDocument element</param>
        bool Process(WorkflowDocument document, Transaction transaction, string comment);
    }
}
