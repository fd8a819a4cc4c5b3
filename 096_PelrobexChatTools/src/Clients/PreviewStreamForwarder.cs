using System;
using System.Linq;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Resources;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// Bridges the DataService preview events to the chat collector, filtered to one transform.
/// </summary>
public sealed class PreviewStreamForwarder
{
    // The collector keys trace rows by TraceType (Connectors): 5 = AuditSummary, 6 = AuditDetail; TraceName
    // carries the "Audit" tag. A validate's audit rows are serialised AuditEventArgs, so map them onto the same
    // natural key as a preview (run)'s rows - minted TraceEvents, one per entry - letting a retry REPLACE.
    private const int AUDIT_SUMMARY_TRACE_TYPE = 5;
    private const int AUDIT_DETAIL_TRACE_TYPE = 6;
    private const string AUDIT_TRACE_NAME = "Audit";

    private readonly ITracingDataServiceSubscriber _collector;
    private readonly string _transformHash;
    private readonly object _lock = new();
    private bool _dataReceived;
    private bool _errorForwarded;
    private TransformStatus _heldCompletion;

    public PreviewStreamForwarder(ITracingDataServiceSubscriber collector, string transformHash)
    {
        _collector = collector ?? throw new ArgumentNullException(nameof(collector));
        _transformHash = transformHash ?? throw new ArgumentNullException(nameof(transformHash));
    }

    public void OnStatus(TransformStatus status)
    {
        if (status is null)
        {
            return;
        }

        // Starts as the incoming status; only an error for this transform swaps it for a rebuilt
        // copy.
        var outbound = status;
        lock (_lock)
        {
            // Statuses for other transforms pass straight through without touching the held or
            // error state.
            if (IsThisTransform(status.TransformHash))
            {
                // A Completed status that still carries error text is treated as a failure, so the
                // collector never sees it as success.
                if (status.Status == TransformStatusOptions.Error ||
                    (status.Status == TransformStatusOptions.Completed && !string.IsNullOrWhiteSpace(status.Error)))
                {
                    outbound = AsError(status);
                    _errorForwarded = true;
                    // An error drops any held completion, so a later data event cannot release a
                    // success after the failure.
                    _heldCompletion = null;
                }
                else if (status.Status == TransformStatusOptions.Completed)
                {
                    // Once an error went out, a later completion is swallowed so the collector
                    // keeps the failure as the last word.
                    if (_errorForwarded)
                    {
                        return;
                    }

                    // A completion arriving before any data is held back; OnData releases it so
                    // the collector sees rows before the finish.
                    if (!_dataReceived)
                    {
                        _heldCompletion = status;
                        return;
                    }
                }
            }
        }

        // Called outside the lock so collector work never runs while holding it.
        _collector.TransformStatusChange(outbound);
    }

    public void OnData(DataServiceResult data)
    {
        if (data is null)
        {
            return;
        }

        TransformStatus held = null;
        lock (_lock)
        {
            if (IsThisTransform(data.TransformHash))
            {
                // From here on, completions for this transform are forwarded at once rather than
                // held.
                _dataReceived = true;
                held = _heldCompletion;
                _heldCompletion = null;
            }
        }

        // Data is forwarded before the released completion, keeping rows ahead of the finish; data
        // for other transforms passes through too.
        _collector.OnDataServiceResult(data);
        if (held is not null)
        {
            _collector.TransformStatusChange(held);
        }
    }

    /// <summary>
    /// Trace batches go through unfiltered, including null or empty ones.
    /// </summary>
    public void OnTrace(TraceEvent[] batch) => _collector.OnTraceReceived(batch);

    /// <summary>
    /// Forwards validate audit entries (the same feed as trace, but no DataServiceResult bytes). Mapped to
    /// <see cref="TraceEvent"/> (types 5/6) so the collector keys them exactly as a preview's trace rows, and a
    /// re-emitted entry (a Retry) replaces its earlier copy rather than duplicating.
    /// </summary>
    public void OnAudit(AuditEventArgs[] batch)
    {
        if (batch is null || batch.Length == 0)
        {
            return;
        }

        // Null entries are dropped; every other entry maps to one TraceEvent.
        _collector.OnTraceReceived(batch.Where(entry => entry is not null).Select(ToTrace).ToArray());
    }

    private bool IsThisTransform(string transformHash) =>
        string.Equals(transformHash, _transformHash, StringComparison.Ordinal);

    private static TransformStatus AsError(TransformStatus status) => new()
    {
        TransformHash = status.TransformHash,
        Status = TransformStatusOptions.Error,
        Error = status.Error?.Trim()
    };

    /// <summary>
    /// Example: Message "Failed", ResultCode "E1", Source " db " gives "Failed [E1] (Source: db)".
    /// </summary>
    private static string AuditText(AuditEventArgs entry)
    {
        var text = string.IsNullOrEmpty(entry.ResultCode)
            ? entry.Message
            : $"{entry.Message} [{entry.ResultCode}]";
        return string.IsNullOrWhiteSpace(entry.Source) ? text : $"{text} (Source: {entry.Source.Trim()})";
    }

    private static TraceEvent ToTrace(AuditEventArgs entry) => new()
    {
        TransformId = entry.TransformId,
        TransformHash = entry.TransformHash,
        TraceType = entry.LogType == LogEntryType.Summary ? AUDIT_SUMMARY_TRACE_TYPE : AUDIT_DETAIL_TRACE_TYPE,
        TraceName = AUDIT_TRACE_NAME,
        Data = AuditText(entry),
        TenantId = entry.TenantId
    };
}
