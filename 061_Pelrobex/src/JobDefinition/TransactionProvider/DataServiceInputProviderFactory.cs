/*
 * Builds an input transaction provider for a transform. It pairs the transform with the
 * transform's own job definition and passes the optional transaction result source through
 * unchanged.
 */
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.TransactionProvider
{
    public class DataServiceInputProviderFactory : IInputTransactionProviderFactory
    {
        public IInputTransactionProvider GetTransactionProvider(
            TransformDefinition tfmDef,
            ConfigurationServices configurationServices,
            ITransactionResult transactionResult = null
        )
        {
            return new InputTransactionProvider(tfmDef.JobDefinition, tfmDef, configurationServices, transactionResult);
        }
    }
}
