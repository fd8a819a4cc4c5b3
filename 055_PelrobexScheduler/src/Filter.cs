using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   A filter that keeps all expected event times and only sorts them.
    /// </summary>
    public class Filter : IResultFilter
    {
        /// <summary>
        /// With a private constructor, the shared stateless Empty instance is the only one.
        /// </summary>
        private Filter()
        {
        }

        #region IResultFilter Members

        /// <summary>
        ///   Passes all expected events in the given interval through the filter.
        /// </summary>
        /// <param name="Start">Expected events after this time (inclusive)</param>
        /// <param name="End">Expected events up to this time (exclusive)</param>
        /// <param name="List">The list of expected events</param>
        public void FilterResultsInInterval(DateTime Start, DateTime End, ArrayList List)
        {
            // A null list is ignored, not rejected.
            if (List == null)
                return;

            // Nothing is removed; sorting in place is the only effect.
            List.Sort();
        }

        #endregion

        public static IResultFilter Empty = new Filter();
    }
}
