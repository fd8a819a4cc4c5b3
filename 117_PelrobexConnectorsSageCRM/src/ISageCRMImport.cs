/*
 * Import contract: one setup call taking a transform id, iterator, update mode, error action and
 * audit controller, plus transaction creation and posting.
 */
namespace Pelrobex.Connectors.SageCRM
{
    using Pelrobex.Data.Transform;
    using Pelrobex.Resources;

    internal interface ISageCRMImport
    {
        void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ITransformAuditController auditController);

        void CreateTransactions();

        void Post();
    }
}
