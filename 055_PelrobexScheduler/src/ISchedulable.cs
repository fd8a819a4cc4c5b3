using System.Collections.Generic;

namespace Pelrobex.Scheduler
{
	public delegate void ReportEventHandler(object sender, ReportEventArgs e);

	/// <summary>
	/// Represents a class that can be executed as part of a scheduled operation.
	/// </summary>    
	public interface ISchedulable
	{       
        SchedulableItem ScheduleItem { get; }
        /// <summary>
        /// Exposes both a single item and a list of items.
        /// </summary>
        IList<SchedulableItem> ScheduleItems { get; }
    }  
}
