/*
 * The contract that each Sage 200 import implements. PushDataInterop creates one, reads
 * IsPrintJob, and then calls Initialise followed by CreateTransactions.
 */
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
namespace Pelrobex.Connectors45.Sage200
{
    interface ISage200Import
    {
        bool IsPrintJob { get; }

        void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper);
        void CreateTransactions();
        void Post();
    }
}
