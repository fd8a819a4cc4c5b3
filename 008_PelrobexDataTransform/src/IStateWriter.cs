/*
 * Commits a transaction together with its iterator state, with optional configuration services.
 */
namespace Pelrobex.Data.Transform;

using Pelrobex.Utils.Services;

public interface IStateWriter
{
    void Commit(Transaction beingComitted, TransactionIterator.IteratorState state,
        ConfigurationServices configurationServices = null);
}
