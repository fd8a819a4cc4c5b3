using System;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   The host's view of its scheduler's weekly active-times window: the
    ///   parsed grid plus the run-now policy, updated each time a fresh heartbeat
    ///   arrives, consulted before every launch, and used to detect a
    ///   blackout->active transition (which fires <see cref="Activated"/>).
    /// </summary>
    /// <remarks>
    ///   Until the first update and whenever the grid is unsupplied or malformed the
    ///   grid is <see cref="SchedulerActiveGrid.AllActive"/> and run-now allowed.
    ///   Every method takes the caller-supplied "now" and does not read the clock itself.
    /// </remarks>
    public class SchedulerActiveTimes
    {
        private readonly object _syncLock = new object();
        private readonly Action<string> _invalidGridLogger;

        private SchedulerActiveGrid _grid = SchedulerActiveGrid.AllActive;
        private bool _allowRunNowInBlackout = true;
        /// <summary>
        /// Starting true means a first EvaluateTransition in an active cell does not fire
        /// Activated. Only a blackout observed first, then an active cell, fires it.
        /// </summary>
        private bool _wasActive = true;
        private string _lastInvalidGrid;

        /// <summary>Raised once per blackout->active transition (at most once per <see cref="EvaluateTransition"/> call).</summary>
        public event Action Activated;

        /// <summary>Convenience: no invalid-grid logging.</summary>
        public SchedulerActiveTimes() : this(null)
        {
        }

        /// <summary>
        ///   <paramref name="invalidGridLogger"/> receives the grid, once per distinct value,
        ///   when an update supplies a non-empty grid that fails validation; the instance
        ///   still treats that window as all-active.
        /// </summary>
        public SchedulerActiveTimes(Action<string> invalidGridLogger)
        {
            _invalidGridLogger = invalidGridLogger;
        }

        /// <summary>The run-now policy (default true).</summary>
        public bool AllowRunNowInBlackout
        {
            get { lock (_syncLock) return _allowRunNowInBlackout; }
        }

        /// <summary>
        ///   Seed/refresh the grid + run-now policy. A null grid means "no window":
        ///   all-active behaviour.
        /// </summary>
        public void Update(string activeGrid, bool allowRunNowInBlackout)
        {
            bool logInvalid = false;

            lock (_syncLock)
            {
                bool valid = SchedulerActiveGrid.TryParse(activeGrid, out SchedulerActiveGrid parsed);
                // An invalid grid still replaces the previous one with AllActive, so a malformed
                // update lifts any blackout in force.
                _grid = parsed;
                // The run-now policy is applied whether or not the grid parsed.
                _allowRunNowInBlackout = allowRunNowInBlackout;

                // Reset the dedupe on a valid-or-empty grid so a recurring invalid grid
                // re-logs after recovery; log only the first occurrence.
                if (valid)
                {
                    _lastInvalidGrid = null;
                }
                else if (!string.Equals(activeGrid, _lastInvalidGrid))
                {
                    // Only the most recent invalid value is remembered, so alternating bad grids
                    // A, B, A logs all three.
                    _lastInvalidGrid = activeGrid;
                    logInvalid = true;
                }
            }

            // The logger runs outside the lock, so a slow or reentrant callback does not hold
            // _syncLock.
            if (logInvalid)
                _invalidGridLogger?.Invoke(activeGrid);
        }

        /// <summary>Whether the scheduler is active at the <paramref name="when"/> instant, within that grid.</summary>
        public bool IsActive(DateTime when)
        {
            lock (_syncLock)
                return _grid.IsActive(when);
        }

        /// <summary>
        ///   Whether a launch is allowed at instant <paramref name="when"/>: true when active, else true only for a Run Now invocation while
        ///   the run-now policy is on.
        /// </summary>
        public bool AllowsLaunch(DateTime when, bool isRunNow)
        {
            // An active cell allows every launch. In blackout, only a run-now call passes, and
            // only while the policy is on.
            lock (_syncLock)
                return _grid.IsActive(when) || (isRunNow && _allowRunNowInBlackout);
        }

        /// <summary>
        ///   Advance the blackout->active transition detector to the given
        ///   <paramref name="now"/>; fires <see cref="Activated"/>
        ///   exactly once on a blackout->active edge.
        /// </summary>
        public void EvaluateTransition(DateTime now)
        {
            bool fire;

            lock (_syncLock)
            {
                // Reading the old state and storing the new one under a single lock stops two
                // concurrent calls from both seeing the same edge.
                bool active = _grid.IsActive(now);
                fire = active && !_wasActive;
                // State is overwritten on each call. A blackout that starts and ends entirely
                // between two calls produces no edge and no Activated.
                _wasActive = active;
            }

            // Activated runs outside the lock, so handlers do not hold _syncLock.
            if (fire)
                Activated?.Invoke();
        }
    }
}
