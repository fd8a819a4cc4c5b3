using System;

namespace Pelrobex.Scheduler
{
	public class ReportEventArgs : EventArgs
	{
		/// <summary>
		/// Setters are public, so handlers can change the values after construction.
		/// </summary>
		public ReportEventArgs(DateTime Time, int reportNo)
		{
			EventTime = Time;
			ReportNo = reportNo;
		}

		public int ReportNo { get; set; }

		public DateTime EventTime { get; set; }
	}
}
