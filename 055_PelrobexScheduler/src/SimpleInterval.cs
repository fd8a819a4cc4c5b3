using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A schedule item that fires at a start time and then every interval after it, up to an
    ///   end time (inclusive). An interval of zero fires once, at the start time.
    /// </summary>
    public class SimpleInterval : IScheduledItem
    {
        private readonly DateTime _startTime;
        private readonly TimeSpan _interval;
        private readonly DateTime _endTime;

        public SimpleInterval(DateTime startTime, TimeSpan interval, DateTime endTime)
        {
            _startTime = startTime;
            _interval = interval;
            _endTime = endTime;
        }

        public void AddEventsInInterval(DateTime Begin, DateTime End, ArrayList List)
        {
            // Begin inclusive, End exclusive, as SingleEvent.
            for (DateTime next = NextRunTime(Begin, true); next < End; next = NextRunTime(next, false))
                List.Add(next);
        }

        public DateTime NextRunTime(DateTime time, Boolean IncludeStartTime)
        {
            DateTime next = _startTime;
            if (time > _startTime || (time == _startTime && !IncludeStartTime))
            {
                if (_interval <= TimeSpan.Zero)
                    return DateTime.MaxValue;

                // The first multiple of the interval at or after time.
                long periods = (time - _startTime).Ticks / _interval.Ticks;
                next = _startTime.AddTicks(periods * _interval.Ticks);
                if (next < time || (next == time && !IncludeStartTime))
                    next = next.Add(_interval);
            }

            return next > _endTime ? DateTime.MaxValue : next;
        }
    }
}
