/*
 * Declares an import contract set up through Initialise with iterator, update operation, error
 * action and audit controller, then creating and posting transactions.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SageCRM
{
    internal interface ISageCRMImport
    {
        void Initialise(string transformId, TransactionIterator iterator,
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction,
            ITransformAuditController auditController);
        void CreateTransactions();
        void Post();
    }
}
