/*
 * Coordinates transforms asynchronously. ProcessAsync takes only a token, while
 * ExecuteTransformAsync works on one input definition with a given transaction factory.
 */
namespace Pelrobex.Data.Transform;

using System.Threading;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;

public interface ITransformCoordinator
{
    Task ProcessAsync(CancellationToken cancellationToken);

    Task ExecuteTransformAsync(TransactionFactory factory, TransformDefinition inputDefinition,
        CancellationToken cancellationToken);
}
