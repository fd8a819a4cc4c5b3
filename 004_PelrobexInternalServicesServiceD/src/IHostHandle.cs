using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    /// <summary>
    /// An abstraction over the pieces of a generic-host host that the hosted-web-server lifecycle uses,
    /// so the bind-retry and shutdown lifecycle can be exercised without binding a real Kestrel socket.
    /// </summary>
    public interface IHostHandle : IDisposable
    {
        /// <summary>
        /// StartAsync may throw IOException wrapping AddressInUseException, which HostedWebServer
        /// treats as a signal to retry.
        /// </summary>
        Task StartAsync(CancellationToken cancellationToken);
        Task StopAsync(CancellationToken cancellationToken);
    }
}
