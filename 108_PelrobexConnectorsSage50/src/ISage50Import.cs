/*
 * Declares the contract for a Sage 50 importer. Initialise hands over the transform id, records,
 * update and error settings and API wrapper, and CreateTransactions uses them to write the
 * records.
 */
namespace Pelrobex.Connectors.Sage50
{
    using Pelrobex.Data.Transform;
    using interop = interop.sage50;

    internal interface ISage50Import
    {
        #region Methods

        void CreateTransactions();

        void Initialise(string transformId, TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage50APIWrapper wrapper);

        void Post();

        #endregion
    }
}
