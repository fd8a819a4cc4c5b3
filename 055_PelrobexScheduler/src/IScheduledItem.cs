using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Represents a class that can be used to represent a schedulaed item.
	/// </summary>	
	/// <remarks>
	/// Primiarly the NextRunTime method will be implemented to return the
	/// next valid time after input time parameter.
	/// </remarks>
	public interface IScheduledItem
	{
		void AddEventsInInterval(DateTime begin, DateTime end, ArrayList list);
        /// <summary>
        /// IncludeStartTime controls whether the given time can itself be returned as the next run.
        /// </summary>
        DateTime NextRunTime(DateTime time, bool IncludeStartTime);
	}
}
