/*
 * Contract for an import step. Initialise supplies the transform, iterator, update operation,
 * error action, helper, client and system, and CreateTransactions then produces transactions.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Salesforce
{
    public interface IImportProcess
    {
        void Initialise(TransformDefinition transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, ImportHelper wrapper, ForceClient forceClient, SystemConnectorDTO system);
        void CreateTransactions();
    }
}
