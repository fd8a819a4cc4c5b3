using System;
using Pelrobex.Utils.Services;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A schedule timer, where events can be arbitrarily added, for which time
    ///   the class will wake-up at approximately the time set and call anybody
    ///   registered for the event
    /// </summary>
    public class ScheduleTimer : ScheduleTimerBase
    {
        /// <summary>
        ///   Standard constructor.
        /// </summary>
        /// <param name="configurationServices">The configuration service instance.</param>
        public ScheduleTimer(ConfigurationServices configurationServices) : base(configurationServices)
        {
        }

        /// <summary>
        ///   This event will be called when the schedule's timer reaches the
        ///   execution time of a schedule item
        /// </summary>
        public event ScheduledEventHandler Elapsed;

        /// <summary>
        ///   Adds an event to the timer
        /// </summary>
        /// <param name="schedule">The schedule item to add</param>
        /// <param name="jobId">The related job identifier that will be passed as the arguments to the 
        /// member that will be invoked</param>
        public void AddEvent(IScheduledItem schedule, string jobId)
        {
            // At least one handler must be subscribed before an event is added; otherwise this
            // throws instead of registering a job that calls nothing.
            if (Elapsed == null)
                throw new ArgumentNullException("Elapsed", "member variable is null.");

            // The current delegate value is captured here. Handlers subscribed to Elapsed later
            // are not called for this job, and unsubscribing later does not remove earlier ones.
            AddJob(new TimerJob(schedule, new DelegateMethodCall(Elapsed), _configurationServices), jobId);
        }
    }
}
