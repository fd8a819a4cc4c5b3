using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   this class provides filters to remove all expect the first expected event
    ///   time
    /// </summary>
    public class FirstEventFilter : IResultFilter
    {
        /// <summary>
        /// With a private constructor, the shared Filter instance is the only one.
        /// </summary>
        private FirstEventFilter()
        {
        }

        #region IResultFilter Members

        /// <summary>
        ///   This will pass all expected events in the given interval through the filter.
        ///   The filter will remove or replace expected events as necessary.
        /// </summary>
        /// <param name="Start">
        ///   All expected events occurring on or after this time will be passed
        /// </param>
        /// <param name="End">
        ///   All expected events occurring up to this time (exclusive) will be
        ///   passed
        /// </param>
        /// <param name="List">The list of expected events</param>
        public void FilterResultsInInterval(DateTime Start, DateTime End, ArrayList List)
        {
            if (List == null)
                return;

            // With zero or one entry the result is already final, so the list is left unsorted and
            // untouched.
            if (List.Count < 2)
                return;

            // Sorting first makes index 0 the earliest time. Without it, whichever time was added
            // first would survive.
            List.Sort();

            // Remove everything but the first element
            List.RemoveRange(1, List.Count - 1);
        }

        #endregion

        public static IResultFilter Filter = new FirstEventFilter();
    }

    /// <summary>
    ///   This class provides filters to remove all expected event times but the
    ///   last one
    /// </summary>
    public class LastEventFilter : IResultFilter
    {
        /// <summary>
        /// With a private constructor, the shared Filter instance is the only one.
        /// </summary>
        private LastEventFilter()
        {
        }

        #region IResultFilter Members

        /// <summary>
        ///   This will pass all expected events in the given interval through the
        ///   filter. The filter will remove or replace expected events as necessary.
        /// </summary>
        /// <param name="Start">
        ///   All expected events occurring on or after this time will be passed
        /// </param>
        /// <param name="End">
        ///   All expected events occurring up to this time (exclusive) will be
        ///   passed
        /// </param>
        /// <param name="List">The list of expected events</param>
        public void FilterResultsInInterval(DateTime Start, DateTime End, ArrayList List)
        {
            if (List == null)
                return;

            // With zero or one entry the result is already final, so the list is left unsorted and
            // untouched.
            if (List.Count < 2)
                return;

            // Sorting first makes the last index the latest time. For example, [10:00, 9:00,
            // 11:00] keeps only 11:00.
            List.Sort();

            // Remove everything but the last element
            List.RemoveRange(0, List.Count - 1);
        }

        #endregion

        public static IResultFilter Filter = new LastEventFilter();
    }
}
