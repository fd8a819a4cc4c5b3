/*
 * Declares the calls a Sage 50 import exposes; StockItem stores the settings passed to Initialise
 * and needs them before CreateTransactions runs.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage50
{
    internal interface ISage50Import
    {
        void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper);

        void CreateTransactions();

        void Post();
    }
}
