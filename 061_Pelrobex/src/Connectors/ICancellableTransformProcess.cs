using System.Threading;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors;

/// <summary>
/// Because this extends ITransformProcess, implementers must still provide the Process overload
/// without a token.
/// </summary>
public interface ICancellableTransformProcess : ITransformProcess
{
    /// <summary>
    /// This version is used when the process should be cancellable
    /// </summary>
    /// <param name="iterator">The transaction.</param>
    /// <param name="auditController">The audit controller.</param>
    /// <param name="cancellationToken">Cancellation Token.</param>
    void Process(TransactionIterator iterator, ITransformAuditController auditController, CancellationToken cancellationToken);
}
