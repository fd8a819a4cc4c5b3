using System.Collections.Generic;

namespace Pelrobex.Data.Transform;

/// <summary>
/// Contract for extending the transaction infrastructure during transaction initialisation.
/// </summary>
public interface ITransactionFactoryExtender
{
    /// <summary>
    /// Called while a transaction is initialised; the shared context dictionary can be read or
    /// extended.
    /// </summary>
    void CreateTransaction(Transaction transaction, IDictionary<string, object> context);
}
