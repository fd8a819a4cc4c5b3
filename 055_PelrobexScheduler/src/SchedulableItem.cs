using System;

namespace Pelrobex.Scheduler
{
	public class SchedulableItem
	{
		public IScheduledItem Schedule { get; set; }

		/// <summary>
		/// An untyped Delegate, so argument types are checked only when it is invoked.
		/// </summary>
		public Delegate Action { get; set; }
	}
}
