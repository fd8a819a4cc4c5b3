using System;
using System.Collections.Generic;
using System.Threading;
using Pelrobex.Utils.Services;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   Holds the timer jobs by id and sleeps until the next one is due; on waking it runs every
    ///   job whose events are due and sleeps again.
    /// </summary>
    public class ScheduleTimerBase
    {
        protected readonly ConfigurationServices _configurationServices;
        private readonly TimerJobList _jobs = new TimerJobList();
        private readonly Timer _timer;
        private readonly object _syncLock = new object();
        private bool _started;

        /// <summary>
        ///   Raised when a job's method throws.
        /// </summary>
        public event ExceptionEventHandler Error;

        public ScheduleTimerBase(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
            _timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            lock (_syncLock)
            {
                _started = true;
                QueueNextTime();
            }
        }

        public void AddJob(TimerJob job, string jobId)
        {
            lock (_syncLock)
            {
                _jobs.Add(job, jobId);
                QueueNextTime();
            }
        }

        /// <summary>
        ///   Adds a job that calls <paramref name="method"/> with <paramref name="parameters"/>;
        ///   a method returning a task is watched for failure.
        /// </summary>
        public void AddAsyncJob(IScheduledItem schedule, Delegate method, string jobId, params object[] parameters)
        {
            AddJob(new TimerJob(schedule, new DelegateMethodCall(method, parameters), _configurationServices), jobId);
        }

        public void DeleteJob(string jobId)
        {
            lock (_syncLock)
            {
                _jobs.Delete(jobId);
            }
        }

        public ICollection<string> ScheduleIds()
        {
            return _jobs.JobIds();
        }

        public string GenerateJobTableTrace()
        {
            return _jobs.GetJobTrace();
        }

        private void OnTimer(object state)
        {
            lock (_syncLock)
            {
                DateTime now = DateTime.Now;
                foreach (TimerJob job in _jobs.Jobs())
                {
                    job.Execute(this, now, Error);
                }
                QueueNextTime(now);
            }
        }

        /// <summary>
        ///   Call while holding the lock.
        /// </summary>
        private void QueueNextTime()
        {
            QueueNextTime(DateTime.Now);
        }

        /// <summary>
        ///   Call while holding the lock; <paramref name="from"/> is the time up to which the jobs
        ///   have run.
        /// </summary>
        private void QueueNextTime(DateTime from)
        {
            if (!_started)
                return;

            DateTime next = _jobs.NextRunTime(from);
            if (next == DateTime.MaxValue)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }

            // A due time past the timer's range is woken at the range's end and recomputed then;
            // the extra millisecond puts the wake just after the event, inside the interval run.
            double dueMs = Math.Min((next - DateTime.Now).TotalMilliseconds + 1, int.MaxValue - 1);
            _timer.Change((long)Math.Max(dueMs, 0), Timeout.Infinite);
        }
    }
}
