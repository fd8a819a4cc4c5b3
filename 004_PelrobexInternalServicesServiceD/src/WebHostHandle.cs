/*
 * Wraps an ASP.NET Core web host behind IHostHandle. Start, stop and dispose each pass straight to
 * the wrapped host, so disposing the handle also disposes the host.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    /// <summary>
    /// Adapts an IWebHost to IHostHandle, so disposing the handle disposes the web host.
    /// </summary>
    public sealed class WebHostHandle : IHostHandle
    {
        private readonly IWebHost _host;

        public WebHostHandle(IWebHost host)
        {
            // A null host fails here, at construction, and not later on the first start or stop.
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
