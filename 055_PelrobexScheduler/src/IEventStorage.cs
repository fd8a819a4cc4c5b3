/*
 * Saves the last event time and reads it back.
 */
using System;

namespace Pelrobex.Scheduler
{
	public interface IEventStorage
	{
		void RecordLastTime(DateTime Time);
		DateTime ReadLastTime();
	}
}
