/*
 * Runs a web host for the lifetime of a cancellation token: RunAsync starts it through
 * StartWithRetryAsync, invokes onStarted, waits until the token is cancelled, then stops and
 * disposes it in a finally block. The delay function is injectable so retries can run without real
 * waiting.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    public sealed class HostedWebServer
    {
        private readonly PortBindRetryPolicy _policy;
        private readonly Func<TimeSpan, CancellationToken, Task> _delay;

        public HostedWebServer(PortBindRetryPolicy policy) : this(policy, Task.Delay)
        { }

        public HostedWebServer(
            PortBindRetryPolicy policy,
            Func<TimeSpan, CancellationToken, Task> delay)
        {
            _policy = policy ?? throw new ArgumentNullException(nameof(policy));
            _delay = delay ?? throw new ArgumentNullException(nameof(delay));
        }

        public async Task RunAsync(
            Func<IHostHandle> build,
            int port,
            TimeSpan stopTimeout,
            Action<PortBindRetryAttempt> onBindRetry,
            Action onStarted,
            CancellationToken stoppingToken)
        {
            if (build == null)
                throw new ArgumentNullException(nameof(build));

            var host = await StartWithRetryAsync(build,
                                                 port,
                                                 onBindRetry,
                                                 stoppingToken);
            try
            {
                onStarted?.Invoke();
                await WaitForShutdownAsync(stoppingToken);
            }
            finally
            {
                await StopAsync(host, stopTimeout);
            }
        }

        private async Task<IHostHandle> StartWithRetryAsync(
            Func<IHostHandle> build,
            int port,
            Action<PortBindRetryAttempt> onBindRetry,
            CancellationToken stoppingToken)
        {
            // Each attempt builds a fresh host because a failed one is disposed. With the default
            // policy of 15 attempts 2 s apart, attempts 1 to 14 failing on an address-in-use error
            // each wait 2 s, and a 15th failure is rethrown after about 28 s of waiting.
            var attempt = 1;
            while (true)
            {
                var host = build();
                try
                {
                    await host.StartAsync(stoppingToken);
                    return host;
                }
                catch (IOException ex) when (IsAddressInUse(ex) && attempt < _policy.MaxAttempts)
                {
                    host.Dispose();
                    onBindRetry?.Invoke(new PortBindRetryAttempt(port, attempt, _policy.MaxAttempts, _policy.Delay));
                    // If stoppingToken is cancelled during this wait, the delay throws and
                    // RunAsync ends without a started host.
                    await _delay(_policy.Delay, stoppingToken);
                    attempt++;
                }
                catch
                {
                    // Any other error, or an address-in-use error on the last attempt, disposes
                    // the host and propagates.
                    host.Dispose();
                    throw;
                }
            }
        }

        private static bool IsAddressInUse(IOException exception)
        {
            // Only a bind conflict surfaced as the inner exception counts; an IOException with
            // another cause is not retried.
            return exception.InnerException is Microsoft.AspNetCore.Connections.AddressInUseException;
        }

        private static async Task WaitForShutdownAsync(CancellationToken stoppingToken)
        {
            try
            {
                await Task.Delay(System.Threading.Timeout.Infinite, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                // Shutdown signal — fall through to a normal stop.
            }
        }

        private static async Task StopAsync(IHostHandle host, TimeSpan stopTimeout)
        {
            // The timeout bounds a graceful stop; if it expires, the cancellation is swallowed and
            // the host is disposed anyway.
            using var stopCts = new CancellationTokenSource(stopTimeout);
            try
            {
                await host.StopAsync(stopCts.Token);
            }
            catch (OperationCanceledException)
            {
            }

            host.Dispose();
        }
    }
}
