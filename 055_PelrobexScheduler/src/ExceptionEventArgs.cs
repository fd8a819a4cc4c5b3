using System;

namespace Pelrobex.Scheduler
{
	public class ExceptionEventArgs : EventArgs
	{
		/// <summary>
		/// The error that occured
		/// </summary>
		public Exception Error;

		/// <summary>
		/// The time the event triggered
		/// </summary>
		public DateTime EventTime;

		/// <summary>
		/// The time is stored as given; no time zone conversion is applied.
		/// </summary>
		public ExceptionEventArgs(DateTime eventTime, Exception e)
		{
			EventTime = eventTime;
			Error = e;
		}
	}
}
