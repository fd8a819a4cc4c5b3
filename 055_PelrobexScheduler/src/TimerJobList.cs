/*
 * Holds timer jobs keyed by job id in a thread-safe dictionary, and reports when the earliest of
 * them is next due, along with a text table of each job's next run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Pelrobex.Utils.Collections;

namespace Pelrobex.Scheduler
{
    public class TimerJobList
    {
        private readonly ThreadSafeDictionary<string, TimerJob> _jobsTable = new ThreadSafeDictionary<string, TimerJob>();
        private const string FMT_JOB_TRACE = "{0, -10}{1, -24}{2,-50}";

        public TimerJobList() { }
        /// <summary>
        /// Stored through MergeSafe under jobId; Delete removes by the same key.
        /// </summary>
        public void Add(TimerJob Event, string jobId)
        {
            _jobsTable.MergeSafe(jobId, Event);
        }
        public void Delete(string jobId)
        {
            _jobsTable.RemoveSafe(jobId);
        }
        public void Clear()
        {
            _jobsTable.Clear();
        }
        /// <summary>
        /// Earliest NextRunTime across all jobs, or DateTime.MaxValue when the list is empty; e.g.
        /// jobs due 10:05 and 09:30 give 09:30. TryGetValue skips jobs removed after their key was
        /// read.
        /// </summary>
        public DateTime NextRunTime(DateTime time)
        {
            DateTime nextRuntime = DateTime.MaxValue;
            foreach (string jobNameId in _jobsTable.Keys)
            {
                if (_jobsTable.TryGetValue(jobNameId, out TimerJob timerEvent))
                {
                    DateTime timerJobTime = timerEvent.NextRunTime(time, true);
                    nextRuntime = timerJobTime < nextRuntime ? timerJobTime : nextRuntime;
                }
            }
            return nextRuntime;
        }
        public ICollection<string> JobIds()
        {
            return _jobsTable.Keys;
        }
        public ICollection<TimerJob> Jobs()
        {
            return _jobsTable.Values;
        }
        /// <summary>
        /// One line per job, left-aligned in columns 10, 24 and 50 wide: thread id, job id, and
        /// next run time to milliseconds.
        /// </summary>
        public string GetJobTrace()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string jobId in _jobsTable.Keys)
            {
                if (_jobsTable.TryGetValue(jobId, out TimerJob job))
                {
                    string format = string.Format(FMT_JOB_TRACE,
                                  Thread.CurrentThread.ManagedThreadId,
                                  jobId,
                                  $"{job.NextRunTime(DateTime.Now, true).ToString("yyyy-MM-dd HH:mm:ss:fff")}");
                    sb.AppendLine(format);
                }
            }
            return sb.ToString();
        }
    }

}
