using System;

namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Event storage that records nothing and always reports the current time
	/// </summary>
	public class NullEventStorage : IEventStorage
	{
		public void RecordLastTime(DateTime time)
		{

		}

		/// <summary>
		/// gets the last time stored
		/// </summary>
		public DateTime ReadLastTime()
		{
			// Nothing is stored, so every read reports a fresh current time.
			return DateTime.Now;
		}
	}
}
