using System;
using System.Collections;
using System.Threading.Tasks;
using Pelrobex.Utils.Services;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A schedule item and the method it calls. Each time the timer wakes, the job runs once for
    ///   the events due since it last looked (missed events collapse into one run); the method runs
    ///   on the thread pool, and a method that returns a task is watched until the task ends.
    /// </summary>
    public class TimerJob
    {
        private readonly IScheduledItem _schedule;
        private readonly IMethodCall _method;
        private readonly IEventStorage _storage = new LocalEventStorage();
        private readonly IResultFilter _filter = FirstEventFilter.Filter;
        private readonly ConfigurationServices _configurationServices;

        public TimerJob(IScheduledItem schedule, IMethodCall method, ConfigurationServices configurationServices)
        {
            _schedule = schedule;
            _method = method;
            _configurationServices = configurationServices;
            // Events before the job was added are not run.
            _storage.RecordLastTime(DateTime.Now);
        }

        public DateTime NextRunTime(DateTime time, bool includeStartTime)
        {
            return _schedule.NextRunTime(time, includeStartTime);
        }

        /// <summary>
        ///   Runs the method for the events due from the last call up to <paramref name="end"/>
        ///   (exclusive); failures are reported through <paramref name="error"/>.
        /// </summary>
        public void Execute(object sender, DateTime end, ExceptionEventHandler error)
        {
            DateTime begin = _storage.ReadLastTime();
            if (end <= begin)
                return;

            ArrayList events = new ArrayList();
            _schedule.AddEventsInInterval(begin, end, events);
            _filter.FilterResultsInInterval(begin, end, events);
            _storage.RecordLastTime(end);

            foreach (DateTime eventTime in events)
            {
                _method.BeginExecute(new OrderParameterSetter(sender, new ScheduledEventArgs(eventTime)),
                    result => OnExecuted(sender, eventTime, (Task<object>)result, error), null);
            }
        }

        private static void OnExecuted(object sender, DateTime eventTime, Task<object> call, ExceptionEventHandler error)
        {
            if (call.IsFaulted)
            {
                // The invocation wrapper, whose inner exception is the method's own.
                error?.Invoke(sender, new ExceptionEventArgs(eventTime, call.Exception.InnerException ?? call.Exception));
            }
            else if (call.Status == TaskStatus.RanToCompletion && call.Result is Task task)
            {
                task.ContinueWith(done => error?.Invoke(sender, new ExceptionEventArgs(eventTime, done.Exception)),
                    TaskContinuationOptions.OnlyOnFaulted);
            }
        }
    }
}
