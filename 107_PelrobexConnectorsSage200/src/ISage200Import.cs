using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Process reads IsPrintJob before Initialise, then calls Initialise once, then
    /// CreateTransactions.
    /// </summary>
    interface ISage200Import
    {
        bool IsPrintJob
        {
            get;
        }

        /// <summary>
        /// Initialises the object with the magic parameters
        /// </summary>
        void Initialise(
            string                transformId, 
            TransactionIterator   iterator,
            eERPUpdateOperation   updateOperation, 
            eTransformErrorAction errorAction,
            Sage200APIWrapper     wrapper);

        /// <summary>
        /// iterate the transformation data and create the ERP objects.
        /// </summary>
        void CreateTransactions();

        void Post();
    }
}
