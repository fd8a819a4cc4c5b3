// 047's schedule, scheduling options and audit log pages, rendered as PageTests renders the
// other pages; the calls through the proxy's routes are answered by the test.
using System.Net;
using Bunit;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Xunit;

namespace BlazorUI.Tests
{
    public sealed partial class PageTests
    {
        /// <summary>
        /// The page loads the options and the integrations; once one is chosen, it fetches that
        /// integration's schedules with the IntegrationId in the path.
        /// </summary>
        [Fact]
        public async Task ManageSchedulesListsTheChosenIntegrationsSchedulesAndAddsOneForIt()
        {
            // PauseSchedules true in the options drives the paused notice; the bare "/Schedules"
            // path answers the new schedule's save with Id 5.
            var proxy = Proxy(path => path switch
            {
                "/entityPersistence/SchedulingOptions" => Json("{\"Id\":1,\"PauseSchedules\":true,\"AuditRetainedDays\":30}"),
                "/entityPersistence/IntegrationEssence" => Json("[{\"IntegrationId\":\"orders\",\"Description\":\"Orders to ledger\"}]"),
                "/entityPersistence/Schedules/GetIntegrationSchedules/orders" => Json("[{\"Id\":4,\"JobId\":\"orders\",\"Description\":\"Nightly orders\",\"Frequency\":4}]"),
                "/entityPersistence/Schedules" => Json("{\"Id\":5}"),
                _ => new HttpResponseMessage(HttpStatusCode.NotFound)
            });
            await StartStore();

            var page = _bunit.Render<ManageSchedules>();

            page.WaitForAssertion(() => Assert.Contains("All scheduling is paused.", page.Markup));
            page.WaitForAssertion(() => Assert.Contains("Orders to ledger", page.Find("span.e-ddl select").TextContent));
            // ChangeAsync on the dropdown's select raises the change a user's pick would, with the
            // IntegrationId as the value.
            await page.Find("span.e-ddl select").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "orders" });
            page.WaitForAssertion(() => Assert.Contains("Nightly orders", page.Find("table.manage-schedules-table").TextContent));

            // a new schedule starts daily from the form's manager and is stored as the chosen integration's
            await page.FindAll("button").Single(b => b.TextContent == "Add schedule").ClickAsync(new MouseEventArgs());
            page.Find("input.schedule-description").Change("Hourly orders");
            await page.Find("button.save").ClickAsync(new MouseEventArgs());
            // The sent body must pair the typed description with jobId "orders", the integration
            // chosen above.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"description\":\"Hourly orders\"") && body.Contains("\"jobId\":\"orders\"")));
        }

        [Fact]
        public async Task SchedulingOptionsLoadTheActiveTimesGridAndSaveACellTurnedToBlackout()
        {
            // Starts from TOTAL_CELLS '1' characters, all active, and clears one cell; the options
            // carry the grid as one string of that length.
            var grid = new string('1', SchedulerActiveGrid.TOTAL_CELLS).ToCharArray();
            grid[SchedulerActiveGrid.SLOTS_PER_DAY + 8] = '0'; // Tuesday 02:00
            var proxy = Proxy(path => path == "/entityPersistence/SchedulingOptions"
                ? Json("{\"Id\":1,\"AuditRetainedDays\":30,\"activeGrid\":\"" + new string(grid) + "\"}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();

            var page = _bunit.Render<SchedulingOptionsPage>();

            // The single '0' in the loaded string renders as the only blackout cell.
            page.WaitForAssertion(() => Assert.Equal(1, page.FindAll("table.active-grid td.blackout").Count));
            Assert.True(page.Find("button.save-grid").HasAttribute("disabled"));   // nothing changed yet

            await page.FindAll("table.active-grid tr")[0].QuerySelectorAll("td")[0].ClickAsync(new MouseEventArgs()); // Monday 00:00
            await page.Find("button.save-grid").ClickAsync(new MouseEventArgs());

            // The click turned cell 0 to blackout, so the expected grid now has two '0' cells:
            // index 0 and the one cleared before loading.
            grid[0] = '0';
            // The whole grid string is compared, so any other cell that changed would fail the
            // match.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"activeGrid\":\"" + new string(grid) + "\"")));
        }

        /// <summary>
        /// When the options cannot be loaded, the page hands the exception to its OnError callback.
        /// </summary>
        [Fact]
        public async Task SchedulingOptionsThatFailToLoadAreReportedToTheHostPage()
        {
            // Every path answers 500 with the body "database unavailable".
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent("database unavailable") });
            await StartStore();
            Exception reported = null;

            // The callback only stores the exception, so the assertions can look at it after
            // Render returns.
            _bunit.Render<SchedulingOptionsPage>(p => p.Add(x => x.OnError, (Exception e) => reported = e));

            // the host page shows the failure rather than the defaults a later toggle would save
            Assert.NotNull(reported);
            // The text of the failed response reaches the exception's message.
            Assert.Contains("database unavailable", reported.Message);
        }

        /// <summary>
        /// A toggle is saved as soon as it changes, with no save button, and the grid goes with it
        /// as it was loaded.
        /// </summary>
        [Fact]
        public async Task SchedulingOptionsSaveTheToggleAsItChangesAndKeepTheGridAsLoaded()
        {
            var proxy = Proxy(path => path == "/entityPersistence/SchedulingOptions"
                ? Json("{\"Id\":1,\"AuditRetainedDays\":30}")
                : new HttpResponseMessage(HttpStatusCode.NotFound));
            await StartStore();

            var page = _bunit.Render<SchedulingOptionsPage>();
            // Options without activeGrid render every cell active: TOTAL_CELLS of them.
            page.WaitForAssertion(() => Assert.Equal(SchedulerActiveGrid.TOTAL_CELLS, page.FindAll("table.active-grid td.active").Count));

            // an all-active grid is stored as none ("null when every hour is active")
            await page.FindAll("input[type=checkbox]")[0].ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = true });
            // Ticking the first checkbox sends pauseSchedules true, and the untouched all-active
            // grid is sent as null.
            page.WaitForAssertion(() => Assert.Contains(proxy.Sent, body => body.Contains("\"pauseSchedules\":true") && body.Contains("\"activeGrid\":null")));
        }

        [Fact]
        public async Task AuditLogQuerySaysWhyTheQueryCouldNotStartAndLeavesTheClientWhenClosed()
        {
            Proxy(_ => new HttpResponseMessage(HttpStatusCode.NotFound));
            // The test keeps the subscriber collection it hands to the client, so it can check
            // after disposal that the page took itself out of it.
            var subscribers = new AuditLogQuerySubscribers();
            // Registers the query client over the test's own services, using the HTTP client named
            // "authorizedClient".
            _bunit.Services.AddScoped<IAuditLogQueryClient>(sp => new AuditLogQueryClient(sp.GetRequiredService<IHttpClientFactory>(),
                sp.GetRequiredService<IAuditLogUrlProvider>(), sp.GetRequiredService<IAuditLogHubConnectionFactory>(), subscribers, "authorizedClient"));
            await StartStore();

            var page = _bunit.Render<AuditLogQueryPage>();

            // Before any search, the page shows its prompt.
            Assert.Contains("Choose the criteria and search.", page.Markup);
            await page.Find("button.audit-search-button").ClickAsync(new MouseEventArgs());

            // the audit log service's query hub (auditLog/ on the proxy) cannot be reached here: the page says so
            page.WaitForAssertion(() => Assert.StartsWith("Error:", page.Find("p.audit-status").TextContent));
            // After the failure the search button is still shown, so a new search can be started,
            // and no result rows were rendered.
            Assert.NotNull(page.Find("button.audit-search-button"));
            Assert.Empty(page.FindAll("table.e-table tbody tr"));

            // the page closed after the failed run is no longer called by the query client
            await _bunit.DisposeComponentsAsync();
            // Disposing the rendered components must leave no subscriber in the collection.
            Assert.Empty(subscribers);
        }
    }
}
