/*
 * Shows live integration run groups from the monitoring manager and opens two dialogs: a
 * drill-down over one run's buffered transform events, and an audit report rendered as HTML.
 * Initialization loads integration descriptions, subscribes to GroupsChanged and then starts the
 * manager; disposal unsubscribes and then stops it. Group changes are marshalled onto the
 * component's dispatcher before re-rendering. Both dialogs keep their state in private fields that
 * each open call resets.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Pelrobex.Data.Model.Integration;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Helper;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring;

[Route("/monitoring")]
public partial class MonitoringDashboardPage : ComponentBase,
    IAsyncDisposable
{
    [Inject] private IMonitoringManager MonitoringManager { get; set; }
    [Inject] private IntegrationEssenceDataManager IntegrationEssenceDataManager { get; set; }

    [Inject] private AuditLogReportDataManager ReportDataManager { get; set; } 

    private bool _loading = true;
    /// <summary>
    /// Keyed by integration id and filled once at initialization; lookups for ids missing here fall
    /// back to the id itself.
    /// </summary>
    private Dictionary<string, string> _integrationDescriptions = new();

    private bool _dialogVisible;
    private bool _dialogLoading;
    private string? _dialogIntegrationId;
    private string? _dialogDescription;
    private string? _dialogInstanceId;
    private DateTime? _dialogStartTime;
    private DateTime? _dialogEndTime;
    private List<TransformEventViewModel>? _dialogViewModels;
    private int _dialogTotalErrors;

    // Audit report dialog state
    private bool _reportDialogVisible;
    private bool _reportLoading;
    private string? _reportDialogHeader;
    private string? _reportHtml;
    private string? _reportErrorMessage;

    protected override async Task OnInitializedAsync()
    {
        await LoadIntegrationDescriptions();
        // Subscribing before StartAsync means changes raised as soon as the manager starts are not
        // missed.
        MonitoringManager.GroupsChanged += OnGroupsChanged;
        await MonitoringManager.StartAsync();
        _loading = false;
    }

    public async ValueTask DisposeAsync()
    {
        // Unsubscribing first keeps the handler from running while the manager is being stopped.
        MonitoringManager.GroupsChanged -= OnGroupsChanged;
        await MonitoringManager.StopAsync();
    }

    private async Task LoadIntegrationDescriptions()
    {
        try
        {
            var integrations = await IntegrationEssenceDataManager.GetAllIntegrationsAsync();
            foreach (var integration in integrations)
            {
                // Entries with a blank id or description are skipped rather than stored.
                if (!string.IsNullOrWhiteSpace(integration.IntegrationId) && !string.IsNullOrWhiteSpace(integration.Description))
                {
                    // The indexer lets a duplicate id overwrite the earlier description instead of
                    // throwing.
                    _integrationDescriptions[integration.IntegrationId] = integration.Description;
                }
            }
        }
        catch
        {
            // Silently fail — descriptions are optional
        }
    }

    private async Task OnRunSelected(IntegrationRunViewModel run)
    {
        await OpenDrillDownDialog(run.IntegrationId, run.InstanceId);
    }

    /// <summary>
    /// Handles clicks on the instance ID link by opening the audit report
    /// for the run's instance.
    /// </summary>
    private async Task OnInstanceSelected(IntegrationRunViewModel run)
    {
        await OpenAuditReportAsync(run.IntegrationId, run.InstanceId);
    }

    /// <summary>
    /// Fetches the audit report for a given integration execution and displays it
    /// in a dialog.
    /// </summary>
    private async Task OpenAuditReportAsync(string integrationId, string instanceId)
    {
        // The dialog is reset and shown in its loading state before any await, so stale content
        // from a previous report never appears.
        _reportErrorMessage = string.Empty;
        _reportHtml = string.Empty;
        _reportLoading = true;
        _reportDialogHeader = $"Audit Report - {integrationId} (Instance {instanceId})";
        _reportDialogVisible = true;
        StateHasChanged();

        try
        {
            // Instance ids are strings on the view model but the audit query takes a long; a
            // non-numeric id such as "abc" ends here with a message, and the finally block still
            // clears loading.
            if (!long.TryParse(instanceId, out long numericInstanceId))
            {
                _reportErrorMessage = $"No audit report available for instance '{instanceId}'.";
                return;
            }

            var auditEntries = await ReportDataManager.GetByInstanceId(numericInstanceId, integrationId);
            var list = auditEntries.ToList();

            // An empty result becomes a message instead of an empty HTML report.
            if (list.Count == 0)
            {
                _reportErrorMessage = "No audit entries found for this instance.";
                return;
            }

            _reportHtml = AuditReportHtmlGenerator.GenerateHtml(list);
        }
        catch (Exception ex)
        {
            _reportErrorMessage = $"Failed to load audit report: {ex.Message}";
        }
        finally
        {
            // Runs on every path, including both early returns and exceptions, so the loading
            // state always clears.
            _reportLoading = false;
            StateHasChanged();
        }
    }

    private async Task OpenAuditReportFromDialog()
    {
        // Uses the ids of whichever run the drill-down dialog last opened.
        await OpenAuditReportAsync(_dialogIntegrationId, _dialogInstanceId);
    }

    /// <summary>Number of columns the group cards are dealt across.</summary>
    private const int GROUP_COLUMN_COUNT = 2;

    /// <summary>Deals the groups, in order, across the columns: first to column one, second to column two, and so on.</summary>
    private IEnumerable<List<IIntegrationGroupFeed>> GroupColumns()
    {
        // With five groups g0 to g4, column one gets g0, g2 and g4, column two gets g1 and g3.
        var columns = Enumerable.Range(0, GROUP_COLUMN_COUNT).Select(_ => new List<IIntegrationGroupFeed>()).ToList();
        var groups = MonitoringManager.Groups;
        for (var i = 0; i < groups.Count; i++)
        {
            columns[i % GROUP_COLUMN_COUNT].Add(groups[i]);
        }

        // Empty columns are dropped, so a single group yields a single column.
        return columns.Where(c => c.Count > 0);
    }

    /// <summary>The integration's description, or its id where none was loaded.</summary>
    private string GetIntegrationDescription(string integrationId)
    {
        return _integrationDescriptions.TryGetValue(integrationId, out var description) ? description : integrationId;
    }

    /// <summary>
    /// InvokeAsync runs StateHasChanged on the component's dispatcher; the returned task is
    /// discarded.
    /// </summary>
    private void OnGroupsChanged()
    {
        // Raised from the manager's timer thread.
        _ = InvokeAsync(StateHasChanged);
    }

    private void CloseAuditReport()
    {
        // Only hides the dialog; its content stays until the next open resets it.
        _reportDialogVisible = false;
    }

    /// <summary>Opens the drill-down dialog on one run's buffered transform events.</summary>
    private Task OpenDrillDownDialog(string integrationId, string instanceId)
    {
        _dialogLoading = true;
        _dialogIntegrationId = integrationId;
        _dialogInstanceId = instanceId;
        _dialogDescription = GetIntegrationDescription(integrationId);

        // The run is looked up only for its times and error total; if it is not found, both times
        // are null and errors are 0, while its events are still listed.
        var run = MonitoringManager.Groups.FirstOrDefault(g => g.IntegrationId == integrationId)?
            .Runs.FirstOrDefault(r => r.InstanceId == instanceId);
        _dialogStartTime = run?.StartTime;
        _dialogEndTime = run?.EndTime;
        _dialogTotalErrors = run?.TotalErrors ?? 0;

        var events = MonitoringManager.GetRunEvents(integrationId, instanceId)
            .OrderBy(e => e.Timestamp)
            .ToList();
        // After the ascending sort the last event is the newest, so with three events only index 2
        // gets IsLatest; a null RecordMetrics becomes an empty collection.
        _dialogViewModels = events.Select((e, i) => new TransformEventViewModel
        {
            TimeDisplay = e.Timestamp.ToLocalTime().ToString("HH:mm:ss"),
            TransformId = e.TransformId,
            Processed = e.Processed,
            Inserted = e.Inserted,
            Updated = e.Updated,
            Deleted = e.Deleted,
            Errors = e.Errors,
            IsLatest = i == events.Count - 1,
            RecordMetrics = e.RecordMetrics ?? []
        }).ToList();

        _dialogLoading = false;
        _dialogVisible = true;
        // All the work is synchronous, so a completed task is returned.
        return Task.CompletedTask;
    }
}
