/*
 * Adapts a real IHost to IHostHandle by forwarding start, stop and dispose unchanged, so
 * HostedWebServer can drive an actual generic host; a null host is rejected at construction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    public sealed class GenericHostHandle : IHostHandle
    {
        private readonly IHost _host;

        public GenericHostHandle(IHost host)
        {
            _host = host ?? throw new ArgumentNullException(nameof(host));
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            return _host.StartAsync(cancellationToken);
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            return _host.StopAsync(cancellationToken);
        }

        public void Dispose()
        {
            _host.Dispose();
        }
    }
}
