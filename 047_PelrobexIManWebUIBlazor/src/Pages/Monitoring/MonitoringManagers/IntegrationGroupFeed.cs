using System.Diagnostics;
using Pelrobex.IManWebUI.Blazor.Common;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

/// <summary>
/// One integration's slice of the recent run log: its run view models, how many errors its
/// runs had (split by error action), and a <see cref="Changed"/> event for re-render.
/// </summary>
[DebuggerDisplay("{IntegrationId,nq}: {TotalRunCount} runs, {AbortedErrorCount} aborted, {RejectedErrorCount} rejected")]
internal partial class IntegrationGroupFeed : IIntegrationGroupFeed
{
    // ErrorAction value for Abort; every other value counts as a rejected (continued) error.
    private const short ERROR_ACTION_ABORT = 1;

    /// <summary>Raised when the feed's contents change.</summary>
    public event Action? Changed;

    public string IntegrationId { get; }

    /// <summary>The integration's runs.</summary>
    public IReadOnlyList<IntegrationRunViewModel> Runs { get; private set; } = [];

    /// <summary>Number of runs on file for this integration.</summary>
    public int TotalRunCount { get; private set; }

    /// <summary>Errors raised by transforms under the Abort error action.</summary>
    public int AbortedErrorCount { get; private set; }

    /// <summary>Errors raised by transforms under any other error action.</summary>
    public int RejectedErrorCount { get; private set; }

    /// <summary>Runs that failed as a whole.</summary>
    public int FailedRunCount { get; private set; }

    /// <summary>Whether this feed has errored runs.</summary>
    public bool HasErrors => AbortedErrorCount + RejectedErrorCount > 0;

    public bool AllEmpty { get; private set; }

    /// <summary>This integration's aggregated runs.</summary>
    internal List<RunBucket> Buckets { get; }

    public IntegrationGroupFeed(string integrationId)
    {
        IntegrationId = integrationId;
        Buckets = new List<RunBucket>();
    }

    /// <summary>Recomputes the runs and counts from the buckets, newest run first.</summary>
    public void Rebuild()
    {
        var runs = Buckets.Select(BuildRunViewModel)
            .OrderByDescending(r => r.StartTime)
            .ToList();

        Runs = runs;
        TotalRunCount = runs.Count;
        AbortedErrorCount = runs.Sum(r => r.AbortedErrors);
        RejectedErrorCount = runs.Sum(r => r.RejectedErrors);
        FailedRunCount = runs.Count(r => r.Status == IntegrationRunStatus.Failed);
        AllEmpty = runs.All(r => r.Status == IntegrationRunStatus.Empty);
    }

    public void RaiseChanged() => Changed?.Invoke();

    private static string FormatDuration(DateTime start, DateTime? end)
    {
        if (end is null) return string.Empty;
        var span = end.Value - start;
        return span.TotalHours >= 1
            ? span.ToString(@"h\:mm\:ss")
            : span.ToString(@"m\:ss");
    }

    /// <summary>Converts a bucket into a grid row.</summary>
    private IntegrationRunViewModel BuildRunViewModel(RunBucket bucket)
    {
        var events = bucket.Events;
        // First and last stay null when the bucket has no events; they then serve only as
        // fallbacks for the bucket's own times.
        var first = events.Count > 0 ? events.Min(e => e.Timestamp) : (DateTime?)null;
        var last = events.Count > 0 ? events.Max(e => e.Timestamp) : (DateTime?)null;

        var isRunning = bucket.IsRunning;
        // Start prefers the bucket's own start, then the earliest event, then its end. A bucket
        // with no start, no events and no end would throw here.
        var start = bucket.StartedUtc ?? first ?? bucket.EndedUtc!.Value;
        // A running run has no end. A finished run falls back to its last event, then to start,
        // which gives a zero duration.
        var end = isRunning ? null : (DateTime?)(bucket.EndedUtc ?? last ?? start);

        // Split transform errors by ErrorAction: Abort vs. every other action.
        var abortErrors = 0;
        var continueErrors = 0;
        foreach (var ev in events)
        {
            // Events with zero or negative error counts are skipped, so a negative count never
            // lowers either total.
            if (ev.Errors <= 0) continue;
            if (ev.ErrorAction == ERROR_ACTION_ABORT) abortErrors += ev.Errors;
            else continueErrors += ev.Errors;
        }

        // Order matters: running overrides everything, then whole-run outcomes, then transform
        // errors. A failed run with errors shows Failed, not Errors.
        IntegrationRunStatus status;
        if (isRunning)
            status = IntegrationRunStatus.Running;
        else if (bucket.Outcome == RunOutcome.Failed)
            status = IntegrationRunStatus.Failed;
        else if (bucket.Outcome == RunOutcome.Cancelled)
            status = IntegrationRunStatus.Cancelled;
        else if (abortErrors > 0 || continueErrors > 0)
            status = IntegrationRunStatus.Errors;
        else if (events.All(e => e.Processed == 0 && e.Deleted == 0 && e.Errors == 0 && e.Inserted == 0 && e.Updated == 0))
            status = IntegrationRunStatus.Empty;
        else
            status = IntegrationRunStatus.Success;

        // Example: events with Errors 3 under action 1 and 2 under any other action give
        // AbortedErrors 3, RejectedErrors 2, TotalErrors 5 and status Errors.
        return new IntegrationRunViewModel
        {
            IntegrationId = IntegrationId,
            InstanceId = bucket.InstanceId,
            Status = status,
            StatusLabel = status.ToString(),
            StartTime = start,
            EndTime = end,
            StartTimeDisplay = start.ToLocalTime().ToString("HH:mm"),
            Duration = FormatDuration(start, end),
            TotalErrors = abortErrors + continueErrors,
            AbortedErrors = abortErrors,
            RejectedErrors = continueErrors
        };
    }
}
