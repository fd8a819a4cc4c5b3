using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Transform;

/// <summary>
/// Transform-event signaller. It emits a <see cref="TransformEventWorkItem"/> per run signal
/// and per transform end into the transform-event queue.
///
/// Emission never disturbs the run: a failure to queue a work item is swallowed.
/// </summary>
public class TransformEventSignaller : ITransformEventSignaller
{
    private readonly ITransformEventQueue _queue;
    private readonly string _tenantId;

    public TransformEventSignaller(ITransformEventQueue queue, string tenantId)
    {
        _queue = queue ?? throw new ArgumentNullException(nameof(queue));
        _tenantId = tenantId ?? throw new ArgumentNullException(nameof(tenantId));
    }

    /// <summary>
    /// Run-level items carry no transform id, type or counts, so those keep their empty or zero
    /// defaults.
    /// </summary>
    public void OnRunStarted(string jobId, long instanceId)
    {
        Queue(CreateRunWorkItem(jobId, instanceId, TransformEventKind.RunStarted, RunOutcome.None));
    }

    public void OnRunEnded(string jobId, long instanceId, RunOutcome outcome)
    {
        Queue(CreateRunWorkItem(jobId, instanceId, TransformEventKind.RunEnded, outcome));
    }

    public void OnTransformStart(string jobId, long instanceId, string transformId, short transformType)
    {
        // No work item is queued at transform entry.
    }

    /// <summary>
    /// The counts are copied as passed; no check is made that they agree with the per-record
    /// metrics.
    /// </summary>
    public void OnTransformEnd(string jobId, long instanceId, string transformId, short transformType, short errorAction, int processed, int inserted, int updated, int deleted, int errors, List<RecordEventMetrics> recordMetrics)
    {
        Queue(new TransformEventWorkItem
        {
            EventKind = TransformEventKind.TransformEnd,
            IntegrationId = jobId,
            InstanceId = instanceId.ToString(),
            TransformId = transformId,
            TransformType = transformType,
            ErrorAction = errorAction,
            Timestamp = DateTime.UtcNow,
            Processed = processed,
            Inserted = inserted,
            Updated = updated,
            Deleted = deleted,
            Errors = errors,
            TenantId = _tenantId,
            RecordMetrics = recordMetrics ?? new List<RecordEventMetrics>()
        });
    }

    private TransformEventWorkItem CreateRunWorkItem(string jobId, long instanceId, TransformEventKind eventKind, RunOutcome outcome)
    {
        return new TransformEventWorkItem
        {
            EventKind = eventKind,
            RunOutcome = outcome,
            IntegrationId = jobId,
            InstanceId = instanceId.ToString(),
            Timestamp = DateTime.UtcNow,
            TenantId = _tenantId
        };
    }

    /// <summary>
    /// Blocks the calling thread until the send completes, so an event is queued before the run
    /// goes on. Every exception, including a failed queue open, is dropped, and the caller is not
    /// told about it.
    /// </summary>
    private void Queue(TransformEventWorkItem workItem)
    {
        try
        {
            _queue.QueueAsync(workItem).AsTask().GetAwaiter().GetResult();
        }
        catch (Exception)
        {
            // Signalling is a best-effort side channel; a drop here must never fail a data transaction.
        }
    }
}
