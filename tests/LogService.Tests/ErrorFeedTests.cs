/*
 * Hosts the log service Startup in a TestServer and drives its errorEntries hub over long polling.
 * One client joins the job1 group, then two /Home requests queue entries for other and job1. Only
 * the job1 entry may reach the client, and it must carry tenant 1. TokenUser adds middleware that
 * gives any request with an Authorization header a principal holding DataKey "1.". A second client
 * without a token is therefore refused JoinJob with a HubException.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Pelrobex.Log.Model;
using Pelrobex.LogService.Dequeue;
using Pelrobex.LogService.Dequeue.Model;
using Xunit;

namespace LogService.Tests
{
    // 080's live error feed: entries put on the log view queue reach the SignalR clients that
    // joined that integration, and no others. Development start, as 080 runs without the authorization server; a request
    // with a token carries tenant 1's DataKey claim, as the validated token would, and one without a token has no tenant.
    public class ErrorFeedTests
    {
        [Fact]
        public async Task QueuedErrorEntryReachesOnlyTheJoinedIntegrationsGroup()
        {
            // The queues live in a fresh temporary folder set before the host starts, so queue
            // contents from other runs stay separate.
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(Path.GetTempPath(), "msmq-logservice-" + Guid.NewGuid().ToString("N")));
            using IHost host = await new HostBuilder()
                .ConfigureWebHost(web => web.UseTestServer().UseEnvironment(Environments.Development).UseStartup<Startup>()
                    .ConfigureServices(services => services.AddTransient<IStartupFilter, TokenUser>()))
                .StartAsync();
            TestServer server = host.GetTestServer();

            HubConnection connection = new HubConnectionBuilder()
                .WithUrl(new Uri(server.BaseAddress, "hubs/errorEntries"), HttpTransportType.LongPolling,
                    options => { options.HttpMessageHandlerFactory = _ => server.CreateHandler(); options.AccessTokenProvider = () => Task.FromResult("token"); })
                .Build();
            // RunContinuationsAsynchronously keeps the awaiting test from continuing inside the
            // SignalR receive callback.
            var received = new TaskCompletionSource<ErrorEntry>(TaskCreationOptions.RunContinuationsAsynchronously);
            connection.On<ErrorEntry>("ReceiveErrorEntries", entry => received.TrySetResult(entry));
            await connection.StartAsync();
            // Joining before the /Home requests means the client is already in the job1 group when
            // that entry is published.
            await connection.InvokeAsync("JoinJob", new SignalRGroup { JobId = "job1" });

            var client = server.CreateClient();
            // The entry for "other" is sent first. TrySetResult keeps only the first value, so
            // receiving job1 below shows the "other" entry never reached this client.
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/Home?integrationId=other")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/Home?integrationId=job1")).StatusCode);

            ErrorEntry first = await received.Task.WaitAsync(TimeSpan.FromSeconds(20));
            Assert.Equal("job1", first.ProcessId);
            // Tenant 1 comes from the DataKey claim value "1." that TokenUser sets.
            Assert.Equal(1, first.TenantId);
            Assert.StartsWith("Error Reason for test SignalR receive", first.ErrorReason);
            await connection.DisposeAsync();

            HubConnection anonymous = new HubConnectionBuilder()
                .WithUrl(new Uri(server.BaseAddress, "hubs/errorEntries"), HttpTransportType.LongPolling,
                    options => options.HttpMessageHandlerFactory = _ => server.CreateHandler())
                .Build();
            await anonymous.StartAsync();
            // Without a token, TokenUser sets no principal, so the hub finds no tenant and refuses
            // the join.
            await Assert.ThrowsAsync<HubException>(() => anonymous.InvokeAsync("JoinJob", new SignalRGroup { JobId = "job1" }));
            await anonymous.DisposeAsync();
        }

        private sealed class TokenUser : IStartupFilter
        {
            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
            {
                app.Use((context, nextMiddleware) =>
                {
                    // Only the header's presence matters; any token value yields the same
                    // principal.
                    if (context.Request.Headers.Authorization.Count > 0)
                        context.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("DataKey", "1.") }, "Test"));
                    return nextMiddleware(context);
                });
                // Calling next after adding the middleware places it ahead of everything Startup
                // configures.
                next(app);
            };
        }
    }
}
