namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Represents the method that will handle an thrown exception
	/// during a method invoke of an ISchedulable object.
	/// </summary>	
	public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs Args);
}
