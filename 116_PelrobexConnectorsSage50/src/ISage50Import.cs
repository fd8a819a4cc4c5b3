/*
 * Contract for one Sage 50 import: the connector calls Initialise with the iterator and wrapper,
 * then CreateTransactions to write records.
 */
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage50
{
    interface ISage50Import
    {
        void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, 
            eTransformErrorAction errorAction, Sage50APIWrapper wrapper);

        void CreateTransactions();
        void Post();
    }
}
