using System;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A single execution: one firing of one schedule item, stamped with its
    ///   expected time plus the data handed back on the event.
    /// </summary>
    public class EventInstance : IComparable
    {
        /// <summary>
        ///   The expected time of execution
        /// </summary>
        public DateTime Time;

        /// <summary>
        ///   The schedule item being executed
        /// </summary>
        public IScheduledItem ScheduleItem;

        /// <summary>
        ///   Command information related to the schedule item.
        /// </summary>
        public object Data;

        /// <summary>
        ///   Creates the new event execution
        /// </summary>
        /// <param name="time">The absolute expected time of execution</param>
        /// <param name="scheduleItem">The schedule item being executed</param>
        /// <param name="data">Data related to the schedule item or used by the receiver of the event</param>
        public EventInstance(DateTime time, IScheduledItem scheduleItem, object data)
        {
            Time = time;
            ScheduleItem = scheduleItem;
            Data = data;
        }

        #region IComparable Members

        /// <summary>
        ///   Compares by time against another <see cref="EventInstance"/> or a
        ///   <see cref="DateTime"/> value; anything else compares equal.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public int CompareTo(Object o)
        {
            // Ordering is by Time only, so sorting a list of instances puts the earliest first.
            // ScheduleItem and Data play no part in the comparison.
            if (o is EventInstance)
                return Time.CompareTo(((EventInstance) o).Time);
            if (o is DateTime)
                return Time.CompareTo((DateTime) o);

            // Anything that is neither an EventInstance nor a DateTime compares equal, including
            // null, so such entries keep no defined order when sorted.
            return 0;
        }

        #endregion
    }
}
