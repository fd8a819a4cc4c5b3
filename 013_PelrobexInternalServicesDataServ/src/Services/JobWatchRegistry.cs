using Microsoft.Extensions.Logging;

namespace Pelrobex.InternalServices.DataService.Services
{
    public interface IJobWatchRegistry
    {
        /// <summary>
        /// Registers a watching interest by a SignalR connection in a job's preview
        /// runs. Called automatically by the hub when a client stats a diff of the job
        /// (JoinJobWatch). Cancels any pending departure-grace for the job.
        /// </summary>
        void Join(string connectionId, int tenantId, string jobId);

        /// <summary>
        /// Explicitly releases a connection's interest in a job — Leave hub method,
        /// called when the diff page navigates away. If no watchers remain, the job
        /// gets the departure-grace window.
        /// </summary>
        void Leave(string connectionId, int tenantId, string jobId);

        /// <summary>
        /// Releases every job a connection was watching, granting each job the
        /// departure-grace window. Called from the hub's OnDisconnectedAsync so browser
        /// crashes/disconnects are covered as well as graceful navigations.
        /// </summary>
        void Disconnect(string connectionId);
    }

    /// <summary>
    /// In-memory registry of which SignalR connections are currently watching which
    /// jobs' preview diffs. Singleton.
    ///
    /// Drives the diff preview's abandonment policy:
    ///   * Leave (client navigates away) or Disconnect (browser crash / lost
    ///     connection) -> GRACE before reap once no watchers remain, so a
    ///     transient reconnect or a god-view -> component-view navigation doesn't
    ///     destroy the producer the live overlay connection is about to need. Note:
    ///     because the dev overlay's hub connection is page-scoped, navigating between
    ///     god view and a component view disconnects-then-reconnects the same tab — so
    ///     the grace window is what keeps the preview alive across that navigation.
    ///
    /// State is per-process; the generation guard keeps stale timers from
    /// reaping a job that has since been rejoined.
    /// </summary>
    public class JobWatchRegistry : IJobWatchRegistry
    {
        /// <summary>
        /// How long a job's preview outlives its last watcher.
        /// </summary>
        private static readonly TimeSpan GRACE_PERIOD = TimeSpan.FromSeconds(60);

        private readonly ITransformCancellationRegistry _cancellationRegistry;
        private readonly TimeProvider _timeProvider;
        private readonly ILogger<JobWatchRegistry> _logger;
        /// <summary>
        /// Guards both dictionaries and every JobWatch field; timer callbacks take it too, so all
        /// reads of Connections and Generation must stay inside it.
        /// </summary>
        private readonly object _gate = new object();
        // Job -> its watcher set + grace bookkeeping.
        private readonly Dictionary<JobKey, JobWatch> _jobs = new Dictionary<JobKey, JobWatch>();
        // Connection -> the jobs it has joined, so Disconnect can release everything
        // without scanning all jobs.
        private readonly Dictionary<string, HashSet<JobKey>> _connectionJobs =
            new Dictionary<string, HashSet<JobKey>>(StringComparer.Ordinal);

        public JobWatchRegistry(
            ITransformCancellationRegistry cancellationRegistry,
            TimeProvider timeProvider,
            ILogger<JobWatchRegistry> logger)
        {
            _cancellationRegistry = cancellationRegistry;
            _timeProvider = timeProvider;
            _logger = logger;
        }

        public void Join(string connectionId, int tenantId, string jobId)
        {
            var key = new JobKey(tenantId, jobId);
            lock (_gate)
            {
                // A job entry is created on first join and removed only when a grace timer reaps
                // it, so a rejoin within the grace window reuses the same entry and generation
                // counter.
                if (!_jobs.TryGetValue(key, out var watch))
                {
                    watch = new JobWatch();
                    _jobs[key] = watch;
                }
                watch.Connections.Add(connectionId);
                // Rejoining cancels the pending reap; the generation bump also voids a callback
                // that already fired but is waiting on _gate.
                DisarmGrace(watch);

                if (!_connectionJobs.TryGetValue(connectionId, out var set))
                {
                    set = new HashSet<JobKey>();
                    _connectionJobs[connectionId] = set;
                }
                set.Add(key);
            }
        }

        public void Leave(string connectionId, int tenantId, string jobId)
        {
            var key = new JobKey(tenantId, jobId);
            lock (_gate)
            {
                DropWatcher(connectionId, key);

                // Leave for a job the connection never joined is a no-op; DropWatcher returns
                // early and no set exists to trim.
                if (_connectionJobs.TryGetValue(connectionId, out var set))
                {
                    set.Remove(key);
                    // Empty sets are removed so Disconnect's early return holds for connections
                    // with nothing left to release.
                    if (set.Count == 0) _connectionJobs.Remove(connectionId);
                }
            }
        }

        public void Disconnect(string connectionId)
        {
            lock (_gate)
            {
                // A second Disconnect, or one for a connection that never joined, returns here and
                // arms nothing.
                if (!_connectionJobs.TryGetValue(connectionId, out var set)) return;
                // The set is detached before iterating; DropWatcher touches only _jobs, so the
                // enumeration is not modified while it runs.
                _connectionJobs.Remove(connectionId);
                foreach (var key in set) DropWatcher(connectionId, key);
            }
        }

        /// <summary>
        /// Removes the connection from the job's watcher set and, if that empties it,
        /// arms the departure-grace timer. Caller holds _gate.
        /// </summary>
        private void DropWatcher(string connectionId, JobKey key)
        {
            if (!_jobs.TryGetValue(key, out var watch)) return;
            watch.Connections.Remove(connectionId);
            if (watch.Connections.Count == 0) ArmGrace(key, watch);
        }

        /// <summary>
        /// Creates a (re)armed grace timer for the job and cancels any earlier one. The
        /// generation is bumped so a timer already in flight observes staleness and
        /// no-ops. Caller holds _gate.
        /// </summary>
        private void ArmGrace(JobKey key, JobWatch watch)
        {
            // Arming always starts from a clean slate: any earlier timer is disposed, so at most
            // one grace timer per job exists.
            DisarmGrace(watch);
            // Generation bumps BEFORE the timer is constructed so
            // the in-flight callback cannot race the assignment and read a generation
            // that does not match what this arming intends.
            var generation = ++watch.Generation;
            // One-shot timer: an infinite period means it fires once, GRACE_PERIOD after the last
            // watcher left. The captured generation is compared on fire.
            watch.GraceTimer = _timeProvider.CreateTimer(_ => OnGraceElapsed(key, generation),
                state: null, dueTime: GRACE_PERIOD, period: Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Cancels a pending grace timer and bumps the generation so any callback that
        /// already elapsed observes staleness and no-ops. Caller holds _gate.
        /// </summary>
        private static void DisarmGrace(JobWatch watch)
        {
            if (watch.GraceTimer != null)
            {
                watch.GraceTimer.Dispose();
                watch.GraceTimer = null;
            }
            watch.Generation++;
        }

        /// <summary>
        /// Timer callback. Re-validates under the lock — the job may have been rejoined,
        /// already reaped, or re-armed with a newer timer while this callback was in
        /// flight. Only an unwatched, still-current job is reaped. Cancellation runs
        /// outside the lock.
        /// </summary>
        private void OnGraceElapsed(JobKey key, long generation)
        {
            bool reap;
            lock (_gate)
            {
                // All three must hold: the entry still exists, nobody rejoined, and no later arm
                // or disarm moved the generation. E.g. armed at 5, rejoined (6), left again (7,
                // 8): the old callback carries 5 and no-ops.
                if (_jobs.TryGetValue(key, out var watch)
                    && watch.Connections.Count == 0
                    && watch.Generation == generation)
                {
                    // Disposing the timer that is currently firing is harmless and drops the
                    // handle before the entry goes away.
                    DisarmGrace(watch);
                    _jobs.Remove(key);
                    reap = true;
                }
                else
                {
                    reap = false;
                }
            }

            if (!reap) return;

            // Called outside _gate so cancellation work cannot block joins, leaves or other
            // timers; a Join arriving now creates a fresh entry.
            var cancelled = _cancellationRegistry.CancelAllForJob(key.TenantId, key.JobId);
            if (cancelled > 0)
            {
                _logger.LogInformation(
                    "Cancelled {RunCount} orphaned preview run(s) for tenant {TenantId}, job {JobId} after {GraceSeconds}s with no watchers.",
                    cancelled, key.TenantId, key.JobId, GRACE_PERIOD.TotalSeconds);
            }
        }

        private readonly struct JobKey : IEquatable<JobKey>
        {
            public JobKey(int tenantId, string jobId)
            {
                TenantId = tenantId;
                // A null job id folds into the same key as an empty one.
                JobId = jobId ?? string.Empty;
            }

            public int TenantId { get; }
            public string JobId { get; }

            public bool Equals(JobKey other) =>
                TenantId == other.TenantId && string.Equals(JobId, other.JobId, StringComparison.Ordinal);

            public override bool Equals(object? obj) => obj is JobKey other && Equals(other);

            /// <summary>
            /// Ordinal hashing matches the ordinal comparison in Equals.
            /// </summary>
            public override int GetHashCode() =>
                HashCode.Combine(TenantId, StringComparer.Ordinal.GetHashCode(JobId));
        }

        /// <summary>
        /// Watchers + grace bookkeeping for one job. Timer-handle mutations happen under
        /// _gate; the handle itself is only touched there too.
        /// </summary>
        private sealed class JobWatch
        {
            public HashSet<string> Connections { get; } =
                new HashSet<string>(StringComparer.Ordinal);
            public ITimer? GraceTimer { get; set; }

            /// <summary>
            /// Monotonic arm/disarm counter. A grace timer only reaps the job if its
            /// captured generation is still current, so a rejoin that arrives while its
            /// callback is already in flight — or a timer cancellation that doesn't win
            /// the race — can't reap a freshly-rejoined job.
            /// </summary>
            public long Generation { get; set; }
        }
    }
}
