namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Represents the method that will handle the Scheduled event
	/// of the scheduler.
	/// </summary>	
	public delegate void ScheduledEventHandler(object sender, ScheduledEventArgs e);
}
