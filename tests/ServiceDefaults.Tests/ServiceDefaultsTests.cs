/*
 * Checks the start-up path of the service hosts in two parts. BuildOuterHost wires the readiness
 * state, a validator, the startup retry and the hosted service that runs the database check. Inner
 * code waits on the state's WaitUntilReadyAsync before it builds and runs its web host.
 * HostedWebServer.RunAsync takes a host factory, a port, a retry callback and a started callback.
 * When the port is taken, it calls the retry callback and binds again with a new host from the
 * factory, until its policy's attempts run out. Whether a port is listening is read from a plain
 * TCP connect to the loopback address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.InternalServices.ServiceDefaults;
using Pelrobex.Utils.Data;
using Xunit;

namespace ServiceDefaults.Tests
{
    /// <summary>
    /// The start-up rules of the Windows-service hosts: the database readiness gate that every inner
    /// web host waits on before binding its port, and the port-bind retry of HostedWebServer.
    /// </summary>
    public class ServiceDefaultsTests
    {
        /// <summary>
        /// Upper bound on each awaited signal, so a gate that never opens fails the test with a
        /// timeout instead of hanging it.
        /// </summary>
        private static readonly TimeSpan WAIT = TimeSpan.FromSeconds(20);

        [Fact]
        public async Task InnerWebHostBindsItsPortOnlyAfterTheDatabaseCheckPasses()
        {
            var validator = new SwitchableValidator();
            var port = FreePort();
            using var outer = BuildOuterHost(validator);
            await outer.StartAsync();
            var started = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            using var stop = new CancellationTokenSource();
            // The inner host starts waiting before the database is up and is not awaited here, so
            // the test can switch the validator in the meantime.
            var inner = RunInnerWebHostAsync(outer.Services.GetRequiredService<IDatabaseReadinessState>(), port, started, stop.Token);

            // The first failed check shows the gate was tried while closed, and at that point the
            // port must still be free.
            await validator.FirstFailure.Task.WaitAsync(WAIT);
            Assert.False(IsListening(port));
            validator.Ready = true;

            // Setting Ready lets only a later check pass, so started is signalled only if the
            // hosted service checks again.
            await started.Task.WaitAsync(WAIT);
            Assert.True(IsListening(port));
            stop.Cancel();
            await inner;
            await outer.StopAsync();
        }

        [Fact]
        public async Task UnreachableDatabaseKeepsTheGateClosed()
        {
            // Port 1 on this machine has no server, whatever the stored string decrypts to.
            var validator = new SqlDatabaseReadinessValidator(new AppHostWindowsConfigurationProvider("Data Source=127.0.0.1,1;Initial Catalog=IMAN;User ID=sa;Password=x;Connect Timeout=1"));
            // Nothing listens on port 1 and the connect timeout is one second, so EnsureReady
            // fails quickly with the not-ready message.
            Assert.StartsWith("Database is not ready.", Assert.Throws<InvalidOperationException>(validator.EnsureReady).Message);

            using var outer = BuildOuterHost(validator);
            await outer.StartAsync();
            using var wait = new CancellationTokenSource(TimeSpan.FromSeconds(2));
            // While the checks fail the gate stays shut, and the two-second token ends the wait
            // with a cancellation.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => outer.Services.GetRequiredService<IDatabaseReadinessState>().WaitUntilReadyAsync(wait.Token));
            await outer.StopAsync();
        }

        [Fact]
        public async Task AWaiterThatGivesUpLeavesTheGateToTheOthers()
        {
            var validator = new SwitchableValidator();
            using var outer = BuildOuterHost(validator);
            await outer.StartAsync();
            var state = outer.Services.GetRequiredService<IDatabaseReadinessState>();
            using var givenUp = new CancellationTokenSource();
            var wait = state.WaitUntilReadyAsync(givenUp.Token);

            await validator.FirstFailure.Task.WaitAsync(WAIT);
            // Cancelling ends only this waiter's task; the gate itself stays usable.
            givenUp.Cancel();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => wait);
            validator.Ready = true;

            // A second waiter, started after the first gave up, still completes once the check
            // passes.
            await state.WaitUntilReadyAsync(CancellationToken.None).WaitAsync(WAIT);
            await outer.StopAsync();
        }

        [Fact]
        public async Task PortInUseIsRetriedWithAFreshHostUntilItIsFreed()
        {
            // Port 0 lets the system pick a free port, which this listener then holds, so the web
            // host's first bind fails.
            var blocker = new TcpListener(IPAddress.Loopback, 0);
            blocker.Start();
            var port = ((IPEndPoint)blocker.LocalEndpoint).Port;
            var retries = new List<PortBindRetryAttempt>();
            var started = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            using var stop = new CancellationTokenSource();
            var server = new HostedWebServer(new PortBindRetryPolicy(5, TimeSpan.FromMilliseconds(100)));

            // The retry callback frees the port, so there is exactly one retry, numbered 1 and
            // carrying this port, and the second bind succeeds.
            var run = server.RunAsync(() => new GenericHostHandle(BuildInnerHost(port)), port, TimeSpan.FromSeconds(5),
                attempt => { retries.Add(attempt); blocker.Stop(); }, () => started.TrySetResult(), stop.Token);

            await started.Task.WaitAsync(WAIT);
            Assert.Equal(new[] { 1 }, retries.Select(r => r.Attempt));
            Assert.Equal(port, retries[0].Port);
            Assert.True(IsListening(port));
            stop.Cancel();
            await run;
            // After cancellation RunAsync returns with the host stopped and the port released.
            Assert.False(IsListening(port));
        }

        [Fact]
        public async Task PortStillInUseAfterTheLastAttemptFailsTheStart()
        {
            var blocker = new TcpListener(IPAddress.Loopback, 0);
            blocker.Start();
            try
            {
                var port = ((IPEndPoint)blocker.LocalEndpoint).Port;
                var retries = new List<int>();
                var startedCalled = false;
                // Three attempts with no delay, against a port that is never freed: the callback
                // sees attempts 1 and 2, and RunAsync throws after the third bind fails.
                var server = new HostedWebServer(new PortBindRetryPolicy(3, TimeSpan.Zero));

                var ex = await Assert.ThrowsAsync<IOException>(() => server.RunAsync(() => new GenericHostHandle(BuildInnerHost(port)), port,
                    TimeSpan.FromSeconds(5), attempt => retries.Add(attempt.Attempt), () => startedCalled = true, CancellationToken.None));

                // The bind failure surfaces as an IOException wrapping AddressInUseException.
                Assert.IsType<AddressInUseException>(ex.InnerException);
                Assert.Equal(new[] { 1, 2 }, retries);
                Assert.False(startedCalled);
            }
            finally
            {
                blocker.Stop();
            }
        }

        /// <summary>The service host as the Windows-service programs register it.</summary>
        private static IHost BuildOuterHost(IDatabaseReadinessValidator validator)
        {
            // AddSingleton(validator) registers the instance under IDatabaseReadinessValidator,
            // because that is the parameter's declared type.
            return Host.CreateDefaultBuilder()
                .ConfigureServices(services =>
                {
                    services.AddSingleton<IDatabaseReadinessState, DatabaseReadinessState>();
                    services.AddSingleton(validator);
                    services.AddSingleton<IStartupRetry, StartupRetry>();
                    services.AddHostedService<DatabaseStartupHostedService>();
                })
                .Build();
        }

        /// <summary>What an inner web service does: wait for the database, then run its web host.</summary>
        private static async Task RunInnerWebHostAsync(IDatabaseReadinessState state, int port, TaskCompletionSource started, CancellationToken stoppingToken)
        {
            // If stoppingToken is cancelled during this wait, the exception ends the method before
            // any web host is built.
            await state.WaitUntilReadyAsync(stoppingToken);
            var webHost = WebHost.CreateDefaultBuilder()
                .UseUrls($"http://127.0.0.1:{port}")
                .Configure(app => app.Run(context => context.Response.WriteAsync("up")));
            // Uses the default policy and no retry callback; started is signalled through the last
            // callback once the host is up.
            await new HostedWebServer(PortBindRetryPolicy.Default).RunAsync(() => new WebHostHandle(webHost.Build()), port,
                TimeSpan.FromSeconds(5), null, () => started.TrySetResult(), stoppingToken);
        }

        /// <summary>
        /// Each call builds a new host on the same port, so RunAsync's factory can hand out a fresh
        /// host for every attempt.
        /// </summary>
        private static IHost BuildInnerHost(int port)
        {
            return Host.CreateDefaultBuilder()
                .ConfigureWebHostDefaults(web => web
                    .UseUrls($"http://127.0.0.1:{port}")
                    .Configure(app => app.Run(context => context.Response.WriteAsync("up"))))
                .Build();
        }

        /// <summary>
        /// Binds port 0 so the system picks a free port, then releases it and returns the number
        /// for the inner host.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// True when a TCP connect to the loopback port succeeds; a refused connection raises
        /// SocketException and gives false.
        /// </summary>
        private static bool IsListening(int port)
        {
            using var client = new TcpClient();
            try
            {
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>A database that is down until the test brings it up.</summary>
        private sealed class SwitchableValidator : IDatabaseReadinessValidator
        {
            /// <summary>
            /// Volatile because the test sets it on its own thread while the hosted service reads
            /// it during its checks.
            /// </summary>
            public volatile bool Ready;
            /// <summary>
            /// RunContinuationsAsynchronously keeps awaiting test code from running inline inside
            /// EnsureReady, and TrySetResult lets the failures after the first pass without
            /// throwing.
            /// </summary>
            public readonly TaskCompletionSource FirstFailure = new(TaskCreationOptions.RunContinuationsAsynchronously);

            public void EnsureReady()
            {
                if (!Ready)
                {
                    FirstFailure.TrySetResult();
                    throw new InvalidOperationException("Database is not ready.");
                }
            }
        }
    }
}
