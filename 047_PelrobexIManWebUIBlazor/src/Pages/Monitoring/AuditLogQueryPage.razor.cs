/*
 * Runs a streaming audit-log query through the injected query client, with the page itself
 * subscribed as the receiver of result batches and end-of-run callbacks, each matched to the
 * current run by a Guid. StartQuery resets state, subscribes and starts the run. Batches collect
 * in a shared list capped at 8000 rows, and a 500 ms timer renders them. Completion or error stops
 * the timer, sets the final status and unsubscribes. CancelQuery raises a flag that drops late
 * batches before it asks the server to stop, and DisposeAsync cancels an active run. A separate
 * dialog loads the entries of one instance and shows them as generated HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Blazor.BroadcastChannel;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.Data.Model.JobDefinitions;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Helper;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.InternalServices.AuditLog.Model;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Layouts;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    [Route("/AuditLogQuery")]
    public partial class AuditLogQueryPage : ComponentBase, IAsyncDisposable, IAuditLogQuerySubscriber
    {
        /// <summary>
        /// Injected by the framework before the page runs, so the null! initialisers are never
        /// read.
        /// </summary>
        [Inject] protected IAuditLogQueryClient QueryClient { get; set; } = null!;
        [Inject] protected AuditLogReportDataManager ReportDataManager { get; set; } = null!;
        [Inject] protected IUserOptionsService UserOptionsService { get; set; } = null!;

        [Parameter] public string? pageRoute { get; set; }
        [Parameter] public EventCallback<Exception> OnError { get; set; }

        // State
        private AuditLogResultsGrid? _resultsGrid;
        /// <summary>
        /// Appended to by OnResultsReceived and replaced with a copy in OnAuditLogQueryComplete;
        /// the grid renders from it.
        /// </summary>
        private List<AuditLogDto> _results = new();
        private string? _selectedIntegrationId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private string? _searchTerm;
        private int? _maxResults;
        private bool _isQuerying;
        /// <summary>
        /// Once set, OnResultsReceived discards every incoming batch; only StartQuery clears it
        /// again.
        /// </summary>
        private bool _isCancelled;
        private bool _hasSearched;
        private bool _hasError;
        private string _statusMessage = string.Empty;

        // Track current query ID for cancellation
        private Guid _currentQueryId = Guid.Empty;

        // Throttled rendering state
        private const int RENDER_THROTTLE_MS = 500;
        /// <summary>
        /// Created lazily on the first batch and torn down by StopRenderThrottle; its callback runs
        /// off the render thread, so it goes through InvokeAsync.
        /// </summary>
        private System.Threading.Timer? _renderThrottleTimer;
        /// <summary>
        /// Dirty flag set by each batch and cleared by the next throttled render, so idle ticks do
        /// no work.
        /// </summary>
        private bool _gridNeedsRefresh = false;

        // Hard result limit
        private const int HARD_RESULT_LIMIT = 8000;

        // Public property for test access (to get the current query ID for cancellation testing)
        public Guid QueryId => _currentQueryId;

        // Splitter state
        private const double PANE_MIN_PERCENT = 25.0;
        private const double PANE_MAX_PERCENT = 45.0;
        private const double PANE_DEFAULT_PERCENT = 40.0;
        private Services.SplitterPaneSizeBinder _paneSizeBinder = null!;

        // Report dialog state
        private bool _showReportDialog;
        private bool _isLoadingReport = false;
        private string _reportDialogHeader = "Audit Report";
        private string _reportHtml = string.Empty;
        private string _reportErrorMessage = string.Empty;

        protected virtual async Task StartQuery()
        {
            // Clearing and rendering before any await removes the previous run's rows and shows
            // "Starting query..." at once.
            _results.Clear();
            _hasSearched = true;
            _hasError = false;
            _isCancelled = false;
            _isQuerying = true;
            _statusMessage = "Starting query...";
            StateHasChanged();

            try
            {
                // Generate a new query ID for this request
                _currentQueryId = Guid.NewGuid();

                // Subscribe to the queryClient to receive messages
                await QueryClient.SubscribeAsync(this);

                _statusMessage = "Querying...";
                StateHasChanged();

                // Filter values are sent as they stand; unset fields stay null.
                var request = new AuditLogQueryRequest
                {
                    StartDate = _startDate,
                    EndDate = _endDate,
                    ProcessId = _selectedIntegrationId,
                    SearchTerm = _searchTerm,
                    MaxResults = _maxResults
                };

                // Use query ID for cancellation tracking
                await QueryClient.StartQueryAsync(request, _currentQueryId);
            }
            catch (Exception ex)
            {
                // Reached when subscribing or starting throws; the error status is rendered before
                // the parent's OnError callback runs.
                _isQuerying = false;
                _hasError = true;
                _statusMessage = $"Error: {ex.Message}";
                StateHasChanged();

                await OnError.InvokeAsync(ex);
            }
        }
        
        protected virtual async Task CancelQuery()
        {
            try
            {
                // Set before any await so that batches arriving while the cancel request is in
                // flight are already dropped.
                _isCancelled = true;
                // Stops periodic grid refreshes while the run winds down.
                StopRenderThrottle();
                _statusMessage = "Cancelling...";
                StateHasChanged();

                // Send cancellation request to server
                await QueryClient.CancelQueryAsync(_currentQueryId);

                // Unsubscribe from SignalR
                await QueryClient.UnsubscribeAsync(this);
            }
            catch (Exception ex)
            {
                _hasError = true;
                _statusMessage = $"Cancel failed: {ex.Message}";
                await OnError.InvokeAsync(ex);
            }
            finally
            {
                // Clears the querying state whether cancel and unsubscribe succeeded or threw.
                _isQuerying = false;
                StateHasChanged();
            }
        }

        // IAsyncDisposable implementation
        public async ValueTask DisposeAsync()
        {
            // Disposed first so no timer tick queues a render into a component being torn down.
            StopRenderThrottle();

            try
            {
                // The server is only asked to stop a run that is still active; a finished or
                // cancelled run has nothing to stop.
                if (_isQuerying)
                {
                    // Send cancellation request to server
                    await QueryClient.CancelQueryAsync(_currentQueryId);
                }
            }
            catch
            {
                // Suppress all errors during disposal
            }
            finally
            {
                // Unsubscribe from SignalR to prevent memory leak: on every dispose, since a run that
                // failed to start or ended without its callback leaves the page subscribed.
                _ = QueryClient.UnsubscribeAsync(this);
            }
        }

        protected virtual async Task OnResizeStop(ResizingEventArgs args)
        {
            // The binder applies the new pane size; the grid then recomputes its columns for the
            // new width.
            _paneSizeBinder.OnResizeStop(args);
            if (_resultsGrid != null) await _resultsGrid.RefreshColumns();
        }

        // Audit Report methods
        protected virtual async Task LoadAuditReportAsync(long instanceId, string? processId)
        {
            // Reset state
            _reportErrorMessage = string.Empty;
            _reportHtml = string.Empty;
            _isLoadingReport = true;

            // Set dialog header
            _reportDialogHeader = $"Audit Report - Instance {instanceId}";
            // The process ID is added when present, e.g. processId "P1" with instance 42 gives
            // "Audit Report - P1 (Instance 42)".
            if (!string.IsNullOrEmpty(processId))
            {
                _reportDialogHeader = $"Audit Report - {processId} (Instance {instanceId})";
            }

            // Open dialog with loading state
            _showReportDialog = true;
            // Renders the open dialog in its loading state before the fetch starts.
            StateHasChanged();

            try
            {
                // Check for empty processId
                if (string.IsNullOrWhiteSpace(processId))
                {
                    // A blank processId gets the same message as an empty result; the return still
                    // runs finally, which clears the loading flag.
                    _reportErrorMessage = "No audit entries found for this instance.";
                    return;
                }

                // Query for audit entries using Data Manager
                var auditEntries = (await ReportDataManager.GetByInstanceId(instanceId, processId)).ToList();

                if (auditEntries.Count == 0)
                {
                    _reportErrorMessage = "No audit entries found for this instance.";
                    return;
                }

                // Generate HTML report
                _reportHtml = AuditReportHtmlGenerator.GenerateHtml(auditEntries);
            }
            catch (Exception ex)
            {
                // Failures stay inside the dialog and are not passed to OnError.
                _reportErrorMessage = $"Failed to load audit report: {ex.Message}";
            }
            finally
            {
                _isLoadingReport = false;
                StateHasChanged();
            }
        }

        protected virtual async Task HandleShowReport(AuditLogDto selectedLog)
        {
            await LoadAuditReportAsync(selectedLog.InstanceId, selectedLog.ProcessId);
        }

        // IAuditLogQuerySubscriber implementation: batches stream in and are rendered at most once per
        // RENDER_THROTTLE_MS; the end of the run (complete or error) goes through OnAuditLogQueryComplete.
        public void OnResultsReceived(AuditLogDto[] results)
        {
            // Null batches and batches after cancellation are ignored.
            if (_isCancelled || results == null) return;

            // Only as many rows as fit under the cap are taken: with 7900 held and a batch of 250,
            // room is 100 and the list reaches 8000. Later batches add nothing, but the status and
            // refresh flag still update.
            var room = HARD_RESULT_LIMIT - _results.Count;
            if (room > 0)
            {
                _results.AddRange(results.Take(room));
            }
            _statusMessage = $"Querying... {_results.Count:N0} records";
            _gridNeedsRefresh = true;
            // ??= creates a single timer on the first batch; it first fires after 500 ms and then
            // every 500 ms, each tick queuing RenderThrottledAsync on the renderer.
            _renderThrottleTimer ??= new System.Threading.Timer(_ => _ = InvokeAsync(RenderThrottledAsync), null, RENDER_THROTTLE_MS, RENDER_THROTTLE_MS);
        }

        public void OnQueryComplete(Guid queryId)
        {
            // Callbacks carrying another run's ID, such as a run replaced by a new StartQuery, are
            // ignored.
            if (queryId != _currentQueryId) return;
            // Fire-and-forget; _results itself is passed in, so OnAuditLogQueryComplete replaces
            // the list with a copy of its own contents.
            _ = OnAuditLogQueryComplete(queryId, _results, null);
            _ = QueryClient.UnsubscribeAsync(this);
        }

        public void OnQueryCancelled(Guid queryId)
        {
            // Stops the timer and sets the final status on the renderer; unsubscribing is left to
            // CancelQuery.
            if (queryId != _currentQueryId) return;
            StopRenderThrottle();
            _ = InvokeAsync(() =>
            {
                _isQuerying = false;
                _statusMessage = $"Cancelled - {_results.Count:N0} records";
                StateHasChanged();
            });
        }

        public void OnQueryError(Guid queryId, string errorMessage)
        {
            if (queryId != _currentQueryId) return;
            // An empty message is replaced because OnAuditLogQueryComplete treats a null or empty
            // message as success.
            _ = OnAuditLogQueryComplete(queryId, _results, string.IsNullOrEmpty(errorMessage) ? "The query failed." : errorMessage);
            _ = QueryClient.UnsubscribeAsync(this);
        }

        private async Task RenderThrottledAsync()
        {
            // Skips ticks with no new batch since the last render.
            if (!_gridNeedsRefresh) return;
            _gridNeedsRefresh = false;
            StateHasChanged();
            if (_resultsGrid != null)
            {
                await _resultsGrid.Refresh();
            }
        }

        private void StopRenderThrottle()
        {
            // Can run repeatedly; after the first call the null timer makes the dispose a no-op.
            _renderThrottleTimer?.Dispose();
            _renderThrottleTimer = null;
            _gridNeedsRefresh = false;
        }

        /// <summary>
        /// Shared end-of-run path: a null or empty errorMessage means success, any other value
        /// means failure. The UI updates are marshalled through InvokeAsync because callers may run
        /// off the render thread.
        /// </summary>
        public Task OnAuditLogQueryComplete(Guid queryId, IReadOnlyList<AuditLogDto> results, string? errorMessage)
        {
            StopRenderThrottle();

            if (string.IsNullOrEmpty(errorMessage))
            {
                _results = results.ToList();

                return InvokeAsync(async () =>
                {
                    _isQuerying = false;
                    _hasError = false;

                    // Check if hard limit was reached
                    if (_results.Count >= HARD_RESULT_LIMIT)
                    {
                        // Because OnResultsReceived caps the list at 8000, reaching the limit
                        // means later rows may have been left out.
                        _statusMessage = $"Results limited to {HARD_RESULT_LIMIT:N0} records. Narrow your search criteria for complete results.";
                    }
                    else
                    {
                        _statusMessage = $"Complete - {_results.Count:N0} records";
                    }

                    StateHasChanged();

                    if (_resultsGrid != null)
                    {
                        await _resultsGrid.Refresh();
                    }
                });
            }

            // The error path keeps whatever rows were collected, shows the message and then wraps
            // it in an Exception for OnError.
            return InvokeAsync(async () =>
            {
                _isQuerying = false;
                _hasError = true;
                _statusMessage = $"Error: {errorMessage}";
                StateHasChanged();

                await OnError.InvokeAsync(new Exception(errorMessage));
            });
        }
    }
}
