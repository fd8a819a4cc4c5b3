/*
 * Contract for a transaction kind: Initialise must supply the iterator and settings before
 * CreateTransactions processes the entries.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Cybersource
{
    interface ICybersourceTransaction
    {
        void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ITransformAuditController auditController);

        void CreateTransactions();
    }
}
