using System;

namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Keeps the last recorded time in memory
	/// </summary>
	public class LocalEventStorage : IEventStorage
	{
		private DateTime _lastTime;

		public LocalEventStorage()
		{
			_lastTime = DateTime.MaxValue;
		}

		public void RecordLastTime(DateTime time)
		{
			_lastTime = time;
		}

		/// <summary>
		/// gets the last time stored
		/// </summary>
		public DateTime ReadLastTime()
		{
			// MaxValue means nothing was recorded; the first read pins the current time and keeps
			// returning it.
			if (_lastTime == DateTime.MaxValue)
				_lastTime = DateTime.Now;

			return _lastTime;
		}
	}
}
