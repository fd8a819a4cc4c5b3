// The markup written for components whose .razor held only a comment, rendered where 047 places them.
using System.Net;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring;
using Pelrobex.InternalServices.AuditLog.Model;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        [Fact]
        public async Task BrowseDialogExplorerListsTheFolderTheFileOperationsServiceReads()
        {
            // Only the file operations path answers, and every other request gets a 404.
            var proxy = Proxy(path => path == "/entityPersistence/FileSystemOps/FileOperations"
                ? Json("{\"RootPath\":\"/\",\"AllowDownload\":true,\"CWD\":{\"Name\":\"/\",\"IsFile\":false},"
                    + "\"Files\":[{\"Name\":\"orders.csv\",\"IsFile\":true},{\"Name\":\"archive\",\"IsFile\":false}]}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();
            var dialog = _bunit.Render<FileSystemBrowseDialog>();

            // BrowseAsync opens the dialog; the returned task stays pending until a file is
            // picked.
            var browse = _bunit.Services.GetRequiredService<IFileSystemBrowseService>().BrowseAsync("local", null);

            // One entry for the file and one for the archive folder, listed in reply order.
            dialog.WaitForAssertion(() => Assert.Equal(2, dialog.FindAll("li.e-list-item").Count));
            Assert.Contains("orders.csv", dialog.Find("li.e-list-item").TextContent);
            // The listing request names the file system passed to BrowseAsync as a query
            // parameter.
            Assert.Contains("/entityPersistence/FileSystemOps/FileOperations?fileSystemId=local", proxy.Asked);
            // Nothing was picked, so the browse is still pending.
            Assert.False(browse.IsCompleted);
        }
    
        /// <summary>Stands where 052's transform event hub stands behind the proxy: a run of "orders" is what was missed.</summary>
        private sealed class TransformEventHub : Hub
        {
            /// <summary>
            /// Joining groups does nothing on this stub hub.
            /// </summary>
            public Task JoinAll() => Task.CompletedTask;

            /// <summary>
            /// Leaving groups does nothing as well.
            /// </summary>
            public Task UnJoinAll() => Task.CompletedTask;

            /// <summary>
            /// Answers the catch-up request with a fixed run 41 of integration "orders": a start,
            /// one transform end with its counts, and a successful end, with timestamps a few
            /// seconds apart.
            /// </summary>
            public Task RequestMissedEvents(long after) => Clients.Caller.SendAsync("ReceiveEvents", new[]
            {
                new TransformEventDto { Sequence = 1, EventKind = TransformEventKind.RunStarted, IntegrationId = "orders", InstanceId = "41", Timestamp = DateTime.UtcNow.AddSeconds(-3) },
                new TransformEventDto { Sequence = 2, EventKind = TransformEventKind.TransformEnd, IntegrationId = "orders", InstanceId = "41", TransformId = "T002",
                                        Timestamp = DateTime.UtcNow.AddSeconds(-2), Processed = 1234, Inserted = 1200, Errors = 34 },
                new TransformEventDto { Sequence = 3, EventKind = TransformEventKind.RunEnded, RunOutcome = RunOutcome.Success, IntegrationId = "orders", InstanceId = "41", Timestamp = DateTime.UtcNow },
            });
        }

        [Fact]
        public async Task MonitoringPageOpensTheRunDetailOfARunTheHubReported()
        {
            // A real SignalR host is started, so the page makes a genuine hub connection.
            var builder = WebApplication.CreateBuilder();
            // Port 0 makes the operating system pick a free port; the actual address is read back
            // from the server below.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Services.AddSignalR();
            await using var hub = builder.Build();
            // Maps the stub hub at the route the monitoring page connects to under its base
            // address.
            hub.MapHub<TransformEventHub>("/auditLog/hubs/transformevent");
            await hub.StartAsync();
            // The trailing slash lets this address serve as the page's base address.
            string address = hub.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First() + "/";
            Proxy(path => path == "/entityPersistence/IntegrationEssence"
                ? Json("[{\"IntegrationId\":\"orders\",\"Description\":\"Orders to ledger\"}]")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            // HubHost hands the page this server's address as its base address, so the hub
            // connection reaches the local host.
            _bunit.Services.AddSingleton<IWebAssemblyHostEnvironment>(new HubHost(address));
            await StartStore();

            var page = _bunit.Render<MonitoringDashboardPage>();

            // The timeout is widened to ten seconds to allow for the real connection and the
            // catch-up; the run row shows instance 41.
            page.WaitForAssertion(() => Assert.Contains("41", page.Find("div.monitoring-run-row").TextContent), TimeSpan.FromSeconds(10));
            await page.Find("div.monitoring-run-row").ClickAsync(new MouseEventArgs());
            page.WaitForAssertion(() => Assert.Contains("T002", page.Find("table.run-detail-table").TextContent));
            // Processed 1234 is shown with a thousands separator.
            Assert.Contains("1,234", page.Find("table.run-detail-table").TextContent);
            // The dialog title takes the integration's Description from the IntegrationEssence
            // reply.
            Assert.Contains("Orders to ledger", page.Find("span.monitoring-dialog-title").TextContent);
        }

        /// <summary>
        /// A minimal host environment with a fixed Production name and the base address given to
        /// its constructor.
        /// </summary>
        private sealed class HubHost(string address) : IWebAssemblyHostEnvironment
        {
            public string Environment => "Production";
            public string BaseAddress => address;
        }
    }
}
