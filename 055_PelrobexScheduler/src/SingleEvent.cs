using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A schedule item that refers to a fixed point in time
    /// </summary>
    public class SingleEvent : IScheduledItem
    {
        /// <summary>
        ///   Construct a single event at the given fixed point in time
        /// </summary>
        /// <param name="eventTime">The event time</param>
        public SingleEvent(DateTime eventTime)
        {
            _EventTime = eventTime;
        }

        private readonly DateTime _EventTime;

        #region IScheduledItem Members

        /// <summary>
        ///   This will return a list of event instances that are due in the given
        ///   interval
        /// </summary>
        /// <param name="Begin">The beginning of the interval, inclusive</param>
        /// <param name="End">The end of the interval, exclusive</param>
        /// <param name="List">The list that any events will be added to</param>
        public void AddEventsInInterval(DateTime Begin, DateTime End, ArrayList List)
        {
            // The interval is half-open, [Begin, End). An event exactly at End belongs to the next
            // interval, so back-to-back intervals never report it twice.
            if (Begin <= _EventTime && End > _EventTime)
                List.Add(_EventTime);
        }

        /// <summary>
        ///   This will return the next runtime of the schedule item
        /// </summary>
        /// <param name="time">The reference time</param>
        /// <param name="IncludeStartTime">True if the start time should be considered</param>
        /// <returns></returns>
        public DateTime NextRunTime(DateTime time, Boolean IncludeStartTime)
        {
            // For an event at 10:00 with reference time 10:00, IncludeStartTime true returns 10:00
            // and false returns MaxValue.
            if (IncludeStartTime)
            {
                if (_EventTime >= time)
                    return _EventTime;
            }
            else if (_EventTime > time)
                return _EventTime;

            // MaxValue means this event is past and will never run again. EventQueue's minimum
            // then ignores it.
            return DateTime.MaxValue;
        }

        #endregion
    }
}
