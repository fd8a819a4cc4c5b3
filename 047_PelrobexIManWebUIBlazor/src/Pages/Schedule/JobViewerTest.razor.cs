using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Pelrobex.Log.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule
{
    /// <summary>
    /// TEST HARNESS - Quick test for JobViewerManager entry processing
    /// </summary>
    [Route("/job-viewer-test")]
    public partial class JobViewerTest : ComponentBase
    {
        [Inject]
        private IJobViewerManager JobViewerManager { get; set; }

        private HubConnection? hubConnection;
        private int detailEntryCount = 0;   // counter for generated detail entries
        private int summaryEntryCount = 0;  // counter for generated summary entries
        private string? currentTransformId = null; // links detail entries to parent summary

        private async Task AddAddSummaryAndDetail()
        {
            // Clearing the transform id first means the detail entry gets a fresh TransformId of
            // its own and is not linked to any earlier summary.
            currentTransformId = null;
            await AddDetailEntry();
        }

        /// <summary>
        /// Resetting the counters lets numbering start again at 1 once the viewer is emptied.
        /// </summary>
        private async Task Clear()
        {
            JobViewerManager.ClearEntries();
            detailEntryCount = 0;
            summaryEntryCount = 0;
            currentTransformId = null;
        }

        /// <summary>
        /// The connection is disposed but the field keeps the reference, so it is only reset by
        /// calling ConnectSlave again.
        /// </summary>
        private async ValueTask CloseConnection()
        {
            if (hubConnection != null)
            {
                await hubConnection.DisposeAsync();
            }
        }

        /// <summary>
        /// Must run before any Add method, because those send over hubConnection without a null
        /// check.
        /// </summary>
        private async Task ConnectSlave()
        {
            hubConnection = new HubConnectionBuilder()
                .WithUrl("https://localhost:7262/testhub")
                .WithAutomaticReconnect()
                .Build();

            await hubConnection.StartAsync();
        }

        private async Task AddDetailEntry()
        {
            // Generate unique test detail entry
            detailEntryCount++;

            // Each detail entry draws its ProcessId, ResultCode, InstanceId and client id from the
            // counter, so the third entry gets "TEST-0003", "RC-3" and InstanceId 3.
            ErrorEntry testEntry = new ErrorEntry
            {
                LogType = LogEntryType.Detail,
                ErrorReason = $"Test Detail Entry #{detailEntryCount}",
                ProcessId = $"TEST-{detailEntryCount:D4}",
                ResultCode = $"RC-{detailEntryCount}",
                Source = "Test",
                // Use the parent summary's TransformId, or generate a new one if no parent
                TransformId = currentTransformId ?? $"TRANSFORM-TEST-{Guid.NewGuid()}",
                ProcessDate = DateTime.Now,
                InstanceId = detailEntryCount,
                UniqueClientId = $"TEST-CLIENT-{detailEntryCount}",
                TenantId = 1
            };

            // Send via SignalR
            await hubConnection!.SendAsync("SendErrorEntry", testEntry);
        }

        /// <summary>
        /// Sends one summary and then ten detail entries that share its TransformId, then clears
        /// the id so later detail entries are not linked to it.
        /// </summary>
        private async Task AddSummaryEntry()
        {
            // Generate unique test summary entry
            summaryEntryCount++;

            // Store the TransformId so we can use it for the 10 detail entries
            currentTransformId = $"TRANSFORM-TEST-{Guid.NewGuid()}";

            ErrorEntry testEntry = new ErrorEntry
            {
                LogType = LogEntryType.Summary,
                ErrorReason = $"<p class=\"header\">Test Import #{summaryEntryCount}</p>" +
                              $"<p class=\"body\">10 Items Processed 9 Updated 1 Error</p>" +
                              $"<p class=\"body\">Test Item {summaryEntryCount} - Test Error</p>",
                ProcessDate = DateTime.Now,
                InstanceId = summaryEntryCount,
                TransformId = currentTransformId,
                TenantId = 1
            };

            // Send via SignalR
            await hubConnection!.SendAsync("SendErrorEntry", testEntry);

            // Simulate 10 detail entries after the summary
            for (int i = 0; i < 10; i++)
            {
                // These detail entries all share currentTransformId, so they are grouped under the
                // summary sent just above.
                await AddDetailEntry();
            }

            // Close the transformation
            currentTransformId = null;
        }
    }
}
