using Pelrobex.InternalServices.AuditLog.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

/// <summary>
/// One integration *instance* (a single run, identified by IntegrationId + InstanceId) and
/// everything the manager knows about it so far. Created from whichever event arrives first
/// for this instance.
/// </summary>
[DebuggerDisplay("{Key.IntegrationId,nq} #{Key.InstanceId,nq} · {Events.Count} events")]
internal class RunBucket
{
    /// <summary>
    /// Per-run event buffer bound; with 500 runs, at most 100,000 events are held.
    /// </summary>
    private const int MAX_EVENTS_PER_RUN = 200;

    public RunKey Key { get; }

    public IntegrationGroupFeed Group { get; }

    public List<TransformEventDto> Events { get; }

    public DateTime? StartedUtc { get; private set; }

    public DateTime? EndedUtc { get; private set; }

    public RunOutcome Outcome { get; private set; }

    public string InstanceId => Key.InstanceId;

    public bool IsRunning => Outcome == RunOutcome.Running;

    public RunBucket(RunKey key, IntegrationGroupFeed group)
    {
        Key = key;
        Group = group;
        Events = new List<TransformEventDto>();
    }

    /// <summary>
    /// Adds one event: the earliest timestamp is the start, and an event that carries an outcome
    /// ends the run with it. The oldest events are dropped beyond MAX_EVENTS_PER_RUN.
    /// </summary>
    public void Append(TransformEventDto evt)
    {
        Events.Add(evt);
        if (Events.Count > MAX_EVENTS_PER_RUN)
        {
            Events.RemoveAt(0);
        }

        if (StartedUtc is null || evt.Timestamp < StartedUtc)
        {
            StartedUtc = evt.Timestamp;
        }

        if (evt.RunOutcome != RunOutcome.Running)
        {
            Outcome = evt.RunOutcome;
            EndedUtc = evt.Timestamp;
        }
    }
}
