/*
 * Runs one transform asynchronously, taking a cancellation token.
 */
namespace Pelrobex.Data.Transform;

using System.Threading;
using System.Threading.Tasks;

public interface ITransformController
{
    Task ProcessAsync(CancellationToken cancellationToken);
}
