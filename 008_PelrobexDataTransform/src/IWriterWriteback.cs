/*
 * Rewrites values in data of type T for a transform, either from one transaction with optional
 * configuration services or from a transaction iterator.
 */
namespace Pelrobex.Data.Transform;

using Pelrobex.JobDefinition;
using Pelrobex.Utils.Services;

public interface IWriterWriteback<T>
{
    void RewriteValues(TransformDefinition tfmDef, T data, Transaction transaction,
        ConfigurationServices configurationServices = null);

    void RewriteValues(TransformDefinition tfmDef, T data, TransactionIterator iterator);
}
