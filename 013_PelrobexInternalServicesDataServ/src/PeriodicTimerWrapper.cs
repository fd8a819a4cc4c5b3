/*
 * Adapts a System.Threading.PeriodicTimer to IPeriodicTimer by forwarding WaitForNextTickAsync, so
 * callers can depend on the interface instead of the sealed timer class.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.DataService
{
    public class PeriodicTimerWrapper : IPeriodicTimer
    {
        readonly PeriodicTimer _periodicTimer;

        public PeriodicTimerWrapper(PeriodicTimer periodicTimer)
        {
            _periodicTimer = periodicTimer;
        }
              
        public async Task<bool> WaitForNextTickAsync(CancellationToken cancellationToken)
        {
            return await _periodicTimer.WaitForNextTickAsync(cancellationToken);
        }
    }
}
