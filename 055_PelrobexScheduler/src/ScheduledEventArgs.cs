using System;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   Contains the event time of the scheduled event.
    ///   To be used for scheduled events
    /// </summary>
    public class ScheduledEventArgs : EventArgs
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="ScheduledEventArgs" /> class.
        /// </summary>
        /// <param name="eventTime"> The event time. </param>
        public ScheduledEventArgs(DateTime eventTime)
        {
            // EventTime has a public setter, so any handler can change it for the handlers that
            // run after it.
            EventTime = eventTime;
        }

        /// <summary>
        ///   Gets or sets the time of the scheduled event.
        /// </summary>
        public DateTime EventTime { get; set; }
    }
}
