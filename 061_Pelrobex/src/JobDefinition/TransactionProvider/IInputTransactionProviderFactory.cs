/*
 * Creates an input transaction provider from a transform definition, configuration services and a
 * transaction result source.
 */
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.TransactionProvider;

public interface IInputTransactionProviderFactory
{
    IInputTransactionProvider GetTransactionProvider(TransformDefinition tfmDef, ConfigurationServices configurationServices, ITransactionResult transactionResult);
}
