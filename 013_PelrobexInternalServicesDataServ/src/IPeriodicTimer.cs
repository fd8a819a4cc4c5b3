/*
 * Wait-for-tick abstraction, so tests can drive timer-based polling loops.
 */
namespace Pelrobex.InternalServices.DataService;

public interface IPeriodicTimer
{
    Task<bool> WaitForNextTickAsync(CancellationToken cancellationToken);
}
