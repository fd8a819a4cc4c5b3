using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

public partial class MonitoringManager : IMonitoringManager, IAsyncDisposable
{
    /// <summary>
    /// Cap on runs held at once; adding beyond it evicts one and removes it from its group too.
    /// </summary>
    private const int MAX_RETAINED_RUNS = 500;

    /// <summary>
    /// Window after the first event of a burst before one flush rebuilds feeds and raises change
    /// events.
    /// </summary>
    private const int DEFAULT_COALESCE_WINDOW_MS = 300;

    private const int DEFAULT_RECONNECT_DELAY_MS = 30_000;

    private readonly HubConnection _hubConnection;
    private readonly int _coalesceWindowMs;
    private readonly int _reconnectDelayMs;
    private readonly object _sync = new();

    /// <summary>
    /// Volatile because the reconnect loop reads it across awaits while StartAsync, StopAsync and
    /// DisposeAsync set it.
    /// </summary>
    private volatile bool _stopRequested;
    /// <summary>
    /// 1 while a reconnect loop is running; the loop clears it with Interlocked.Exchange on exit.
    /// </summary>
    private int _reconnectLoopActive;

    private readonly RunStore _runStore;

    private readonly GroupDirectory _groups;

    private readonly PendingChanges _pending;

    /// <summary>
    /// One-shot timer: each arming fires once, so a burst yields a single flush per window.
    /// </summary>
    private readonly Timer _coalesceTimer;

    /// <summary>
    /// Guarded by _sync; true from arming until the callback runs, so later events in the window
    /// don't rearm the timer.
    /// </summary>
    private bool _flushScheduled;

    /// <summary>Group feeds, rebuilt only when the set of groups changes.</summary>
    private IReadOnlyList<IIntegrationGroupFeed> _groupsSnapshot = Array.Empty<IIntegrationGroupFeed>();

    /// <summary>In-flight runs across all groups, rebuilt in the same flush pass as the groups.</summary>
    private IReadOnlyList<IntegrationRunViewModel> _runningSnapshot = Array.Empty<IntegrationRunViewModel>();

    /// <summary>Last sequence processed or acknowledged - sent on reconnect so the Hub can replay any missed events.</summary>
    private long _lastSequence;

    public MonitoringManager(ITransformEventHubConnectionFactory hubConnectionFactory)
        : this(hubConnectionFactory.Create(), DEFAULT_COALESCE_WINDOW_MS, DEFAULT_RECONNECT_DELAY_MS)
    {
    }

    internal MonitoringManager(HubConnection hubConnection, int coalesceWindowMs, int reconnectDelayMs)
    {
        _hubConnection = hubConnection;
        _coalesceWindowMs = coalesceWindowMs;
        _reconnectDelayMs = reconnectDelayMs;
        _runStore = new RunStore(MAX_RETAINED_RUNS);
        _groups = new GroupDirectory();
        _pending = new PendingChanges();
        _coalesceTimer = new Timer(OnCoalesceFlush, null, Timeout.Infinite, Timeout.Infinite);

        _hubConnection.On<TransformEventDto[]>(TransformEventSignalRMethods.RECEIVE_EVENTS, events =>
        {
            Ingest(events);
            ScheduleFlush();
        });
        _hubConnection.On<long, long>(TransformEventSignalRMethods.CATCHUP_COMPLETE, HandleResumedAsync);
        _hubConnection.Reconnected += HandleReconnectedAsync;
        _hubConnection.Reconnecting += _ =>
        {
            this.ConnectionStateChanged?.Invoke();
            return Task.CompletedTask;
        };
        // Closed means SignalR's own retries gave up (or the connection was stopped).
        _hubConnection.Closed += _ =>
        {
            this.ConnectionStateChanged?.Invoke();
            if (!_stopRequested)
            {
                StartReconnectLoop();
            }

            return Task.CompletedTask;
        };
    }

    public event Action? GroupsChanged;
    public event Action? RunningChanged;
    public event Action? ConnectionStateChanged;

    public long LastSequence => _lastSequence;

    public HubConnectionState ConnectionState => _hubConnection.State;

    public IReadOnlyList<IIntegrationGroupFeed> Groups => _groupsSnapshot;

    /// <summary>In-flight runs. Updated by the same coalesced flush as Groups.</summary>
    public IReadOnlyList<IntegrationRunViewModel> RunningRuns => _runningSnapshot;

    /// <summary>Buffered events for one run.</summary>
    public IReadOnlyList<TransformEventDto> GetRunEvents(string integrationId, string instanceId)
    {
        lock (_sync)
        {
            // An unknown run yields an empty list rather than null.
            if (!_runStore.TryGet(new RunKey(integrationId, instanceId), out var bucket))
            {
                return Array.Empty<TransformEventDto>();
            }

            // Copied under the lock so the caller can enumerate while Ingest keeps appending.
            return new List<TransformEventDto>(bucket.Events);
        }
    }

    private void Ingest(TransformEventDto[] events)
    {
        lock (_sync)
        {
            foreach (var evt in events)
            {
                var key = new RunKey(evt.IntegrationId, evt.InstanceId);

                // The first event seen for a run creates its bucket, and its group if needed.
                if (!_runStore.TryGet(key, out var bucket))
                {
                    var group = _groups.GetOrAdd(evt.IntegrationId, out var isNewGroup);

                    if (isNewGroup)
                    {
                        // A new group changes the group list, so the next flush must rebuild the
                        // groups snapshot and raise GroupsChanged.
                        _pending.MarkMembershipChanged();
                    }

                    bucket = new RunBucket(key, group);
                    group.Buckets.Add(bucket);

                    // Registered after joining its group so an eviction of another run sees
                    // consistent group membership.
                    _runStore.Add(bucket, out var evicted);

                    if (evicted is not null)
                    {
                        RemoveEvictedRunLocked(evicted);
                    }
                }

                bucket.Append(evt);
                _pending.MarkDirty(bucket.Group);

                // Keeps the maximum, so out-of-order or replayed events never move the resume
                // point backwards.
                if (evt.Sequence > _lastSequence)
                {
                    _lastSequence = evt.Sequence;
                }
            }
        }
    }

    /// <summary>Coalesces a burst of incoming events into at most one feed/state rebuild per window.</summary>
    private void ScheduleFlush()
    {
        lock (_sync)
        {
            if (_flushScheduled)
            {
                return;
            }

            _flushScheduled = true;
        }

        // Armed outside the lock; a second call in the window returns early since the flag is
        // already set.
        _coalesceTimer.Change(_coalesceWindowMs, Timeout.Infinite);
    }

    private void OnCoalesceFlush(object? state)
    {
        lock (_sync)
        {
            // Cleared by StopAsync, so a callback already queued does nothing.
            if (!_flushScheduled)
            {
                return;
            }

            _flushScheduled = false;
        }

        Flush();
    }

    private void Flush()
    {
        FlushWork work;
        bool runningChanged;

        lock (_sync)
        {
            // Drained and rebuilt under the lock so Ingest can't change groups mid-rebuild.
            work = _pending.Drain();

            foreach (var group in work.DirtyGroups)
            {
                group.Rebuild();
            }

            if (work.MembershipChanged)
            {
                _groupsSnapshot = _groups.OrderedSnapshot();
            }

            runningChanged = RefreshRunningSnapshotLocked();
        }

        // Handlers run outside the lock so they can read Groups, RunningRuns or GetRunEvents
        // without deadlock.
        foreach (var group in work.DirtyGroups)
        {
            group.RaiseChanged();
        }

        if (work.MembershipChanged)
        {
            this.GroupsChanged?.Invoke();
        }

        if (runningChanged)
        {
            this.RunningChanged?.Invoke();
        }
    }

    /// <summary>Recomputes the in-flight snapshot; returns true when it differs from the previous one.</summary>
    private bool RefreshRunningSnapshotLocked()
    {
        var running = new List<IntegrationRunViewModel>();

        // Walks the groups snapshot, so runs of a group not yet published show up only after the
        // flush that publishes it.
        foreach (var group in _groupsSnapshot)
        {
            foreach (var bucket in group.Runs)
            {
                if (bucket.Status == IntegrationRunStatus.Running)
                {
                    running.Add(bucket);
                }
            }
        }

        // Same-length lists are compared by key in order; a run's progress alone doesn't count as
        // a change.
        var changed = running.Count != _runningSnapshot.Count;

        if (!changed)
        {
            for (var i = 0; i < running.Count; i++)
            {
                if (running[i].IntegrationId != _runningSnapshot[i].IntegrationId || running[i].InstanceId != _runningSnapshot[i].InstanceId)
                {
                    changed = true;
                    break;
                }
            }
        }

        _runningSnapshot = running;
        return changed;
    }

    /// <summary>Resume-after-reconnect handler: anything the Hub still had buffered arrives via the normal Receive path right after this returns.</summary>
    private Task HandleResumedAsync(long requestedSequence, long currentSequence)
    {
        lock (_sync)
        {
            // Takes the hub's current sequence as given, even if lower than the one requested.
            _lastSequence = currentSequence;
        }

        return Task.CompletedTask;
    }

    /// <summary>Rejoins the hub after SignalR has reconnected and asks for any events missed meanwhile.</summary>
    private async Task HandleReconnectedAsync(string? connectionId)
    {
        // Group joins belong to the old connection, so they're made again before replay is asked
        // for.
        await _hubConnection.InvokeAsync("JoinAll");
        await _hubConnection.InvokeAsync("RequestMissedEvents", _lastSequence);

        this.ConnectionStateChanged?.Invoke();
    }

    /// <summary>
    /// Shared connect path for StartAsync and the reconnect loop. Returns false on failure - callers
    /// decide whether that means "keep retrying" (start) or "try again later" (reconnect).
    /// </summary>
    private async Task<bool> TryConnectAsync()
    {
        try
        {
            // Only starts from Disconnected; while Connecting or Reconnecting it just checks the
            // state afterwards.
            if (_hubConnection.State == HubConnectionState.Disconnected)
            {
                await _hubConnection.StartAsync();
            }

            // A hub can only join once the connection is actually up.
            if (_hubConnection.State == HubConnectionState.Connected)
                {
                    await _hubConnection.InvokeAsync("JoinAll");
                    await _hubConnection.InvokeAsync("RequestMissedEvents", _lastSequence);
                }

            return _hubConnection.State == HubConnectionState.Connected;
        }
        catch (Exception ex)
        {
            // Any failure, including JoinAll or RequestMissedEvents, counts as not connected and
            // is left to the caller to retry.
            Console.WriteLine($"MonitoringManager: Failed to connect - {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Backstop retry loop for a connection SignalR's own retry policy already gave up on.
    /// Runs until the connection comes back or StopAsync is called.
    /// </summary>
    private async Task RunReconnectLoopAsync()
    {
        try
        {
            var attempt = 0;

            while (!_stopRequested && _hubConnection.State == HubConnectionState.Disconnected)
            {
                // The wait comes before the first try, so a failed StartAsync isn't retried at
                // once.
                await Task.Delay(NextReconnectDelayMs(attempt));
                attempt++;

                // StartAsync may have raced in (and succeeded) while we were waiting.
                if (_stopRequested || _hubConnection.State != HubConnectionState.Disconnected)
                {
                    break;
                }

                if (await TryConnectAsync())
                {
                    this.ConnectionStateChanged?.Invoke();
                    // Flushes whatever was ingested while disconnected.
                    ScheduleFlush();
                    return;
                }
            }
        }
        finally
        {
            // Cleared before the restart check below so StartReconnectLoop can claim the flag
            // again.
            Interlocked.Exchange(ref _reconnectLoopActive, 0);
        }

        // Covers a connection that dropped again after the loop saw it up, which would otherwise
        // leave no loop running.
        if (!_stopRequested && _hubConnection.State == HubConnectionState.Disconnected)
        {
            StartReconnectLoop();
        }
    }

    /// <summary>Removes an evicted run from its group; a group left empty leaves the directory.</summary>
    private void RemoveEvictedRunLocked(RunBucket evicted)
    {
        var group = evicted.Group;
        group.Buckets.Remove(evicted);
        _pending.MarkDirty(group);

        if (group.Buckets.Count == 0)
        {
            _groups.Remove(group);
            _pending.MarkMembershipChanged();
        }
    }

    /// <summary>The wait before each reconnect attempt: the configured delay, every time.</summary>
    private int NextReconnectDelayMs(int attempt)
    {
        return _reconnectDelayMs;
    }

    /// <summary>Starts the backstop loop unless one is already running.</summary>
    private void StartReconnectLoop()
    {
        if (Interlocked.CompareExchange(ref _reconnectLoopActive, 1, 0) != 0)
        {
            return;
        }

        _ = RunReconnectLoopAsync();
    }

    public async Task StartAsync()
    {
        // Reset first so a previous stop doesn't end a reconnect loop started by this call.
        _stopRequested = false;

        var connected = await TryConnectAsync();

        // Raised even on failure so the screen shows the disconnected state.
        this.ConnectionStateChanged?.Invoke();
        ScheduleFlush();

        if (!connected)
        {
            StartReconnectLoop();
        }
    }

    public async Task StopAsync()
    {
        // Set before anything awaits so a running reconnect loop sees it at its next check.
        _stopRequested = true;

        lock (_sync)
        {
            // Timer callbacks already queued behind Stop see _flushScheduled == false and return.
            _flushScheduled = false;
        }

        _coalesceTimer.Change(Timeout.Infinite, Timeout.Infinite);

        if (_hubConnection.State == HubConnectionState.Connected)
        {
            // Leaves the groups before stopping; if not Connected, the connection is left as it
            // is.
            await _hubConnection.InvokeAsync("UnJoinAll");
            await _hubConnection.StopAsync();
        }
    }

    public async ValueTask DisposeAsync()
    {
        _stopRequested = true;

        // Timer goes first so no flush runs against a connection being disposed.
        await _coalesceTimer.DisposeAsync();

        if (_hubConnection != null)
        {
            // Best-effort - it may already be stopping/stopped.
            if (_hubConnection.State == HubConnectionState.Connected)
            {
                await _hubConnection.InvokeAsync("UnJoinAll");
            }

            await _hubConnection.DisposeAsync();
        }
    }
}
