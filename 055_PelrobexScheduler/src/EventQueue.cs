using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A schedule item composed of a number of other schedule items
    /// </summary>
    public class EventQueue : IScheduledItem
    {
        private readonly ArrayList _List;

        /// <summary>
        ///   Default constructor
        /// </summary>
        public EventQueue()
        {
            _List = new ArrayList();
        }

        /// <summary>
        ///   Adds the event times of every contained item that are due in the given interval
        /// </summary>
        public void AddEventsInInterval(DateTime Begin, DateTime End, ArrayList List)
        {
            // Add all of our arrays' contribution to the master list
            foreach (IScheduledItem item in _List)
                item.AddEventsInInterval(Begin, End, List);

            // Sort the master list
            List.Sort();
        }

        /// <summary>
        ///   This will return the next runtime after the reference time
        /// </summary>
        /// <param name="time">The reference time</param>
        /// <param name="AllowExact">
        ///   True if the reference time itself may be returned as a run time
        /// </param>
        /// <returns>The next runtime</returns>
        public DateTime NextRunTime(DateTime time, Boolean AllowExact)
        {
            // Starting at MaxValue means an empty queue, or one whose items all return MaxValue,
            // reports MaxValue, which stands for no further run.
            DateTime result = DateTime.MaxValue;

            // Find earliest time of all of our items.
            foreach (IScheduledItem item in _List)
            {
                // AllowExact is passed through unchanged, so each item decides for itself whether
                // the reference time counts as a run time.
                DateTime nextTime = item.NextRunTime(time, AllowExact);
                // The earliest item wins. On a tie the earlier result is kept, though equal times
                // make this irrelevant.
                result = nextTime < result
                             ? nextTime
                             : result;
            }
            return result;
        }

        /// <summary>
        ///   Adds a schedule item to the composition. Call during construction.
        /// </summary>
        public void Add(IScheduledItem item)
        {
            // Adding to _List while NextRunTime or AddEventsInInterval is enumerating it makes
            // that enumeration throw, which is why the call is limited to construction.
            _List.Add(item);
        }

        /// <summary>
        ///   Clears all schedule items to empty the composition. Call only
        ///   during construction.
        /// </summary>
        public void Clear()
        {
            _List.Clear();
        }
    }
}
