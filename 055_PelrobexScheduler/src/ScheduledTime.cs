/*
 * Computes the run times of a recurring schedule item: each period of the chosen time base starts
 * at a truncated boundary, and the event falls at a fixed offset after it. NextRunTime starts from
 * the period that holds the given time and steps forward one period at a time until the offset
 * lands at or after that time. AddEventsInInterval repeats this to list every event before the
 * interval's end.
 */
using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A schedule item that fires once in every period of its time base, at the given offset
    ///   from the start of the period: a week starts on Sunday, a month on its first day and a
    ///   year on 1 January, each at midnight.
    /// </summary>
    public class ScheduledTime : IScheduledItem
    {
        private readonly EventTimeBase _base;
        private readonly TimeSpan _offset;

        public ScheduledTime(EventTimeBase timeBase, TimeSpan offset)
        {
            _base = timeBase;
            _offset = offset;
        }

        public void AddEventsInInterval(DateTime Begin, DateTime End, ArrayList List)
        {
            // The first call counts Begin itself as an event, while later calls exclude the
            // previous event, so each time is added once; End is exclusive.
            for (DateTime next = NextRunTime(Begin, true); next < End; next = NextRunTime(next, false))
                List.Add(next);
        }

        public DateTime NextRunTime(DateTime time, Boolean IncludeStartTime)
        {
            DateTime period = PeriodStart(time);
            DateTime next = period + _offset;
            // Example: Daily with a 09:00 offset at 10:30 gives 09:00 today, which is earlier, so
            // one step yields 09:00 tomorrow. At exactly 09:00 the result depends on
            // IncludeStartTime.
            while (next < time || (next == time && !IncludeStartTime))
            {
                period = NextPeriod(period);
                next = period + _offset;
            }
            return next;
        }

        private DateTime PeriodStart(DateTime time)
        {
            switch (_base)
            {
                case EventTimeBase.BySecond:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Kind);
                case EventTimeBase.ByMinute:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, time.Kind);
                case EventTimeBase.Hourly:
                    return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, time.Kind);
                case EventTimeBase.Daily:
                    return time.Date;
                case EventTimeBase.Weekly:
                    // DayOfWeek counts Sunday as 0, so subtracting it backs up to that week's
                    // Sunday; a Wednesday (3) goes back three days.
                    return time.Date.AddDays(-(int)time.DayOfWeek);
                case EventTimeBase.Monthly:
                    return new DateTime(time.Year, time.Month, 1, 0, 0, 0, time.Kind);
                case EventTimeBase.Yearly:
                    return new DateTime(time.Year, 1, 1, 0, 0, 0, time.Kind);
                default:
                    throw new ArgumentOutOfRangeException(nameof(_base), _base, null);
            }
        }

        /// <summary>
        /// Monthly steps with AddMonths from a first-of-month value, so no day is clamped; the
        /// default branch serves Yearly.
        /// </summary>
        private DateTime NextPeriod(DateTime periodStart)
        {
            switch (_base)
            {
                case EventTimeBase.BySecond: return periodStart.AddSeconds(1);
                case EventTimeBase.ByMinute: return periodStart.AddMinutes(1);
                case EventTimeBase.Hourly: return periodStart.AddHours(1);
                case EventTimeBase.Daily: return periodStart.AddDays(1);
                case EventTimeBase.Weekly: return periodStart.AddDays(7);
                case EventTimeBase.Monthly: return periodStart.AddMonths(1);
                default: return periodStart.AddYears(1);
            }
        }
    }
}
