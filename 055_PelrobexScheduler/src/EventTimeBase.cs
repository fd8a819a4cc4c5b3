/*
 * Lists the schedule time bases, from per-second to yearly, numbered from 1.
 */
namespace Pelrobex.Scheduler
{
	public enum EventTimeBase : int
	{
		BySecond = 1,
		ByMinute,
		Hourly,
		Daily,
		Weekly,
		Monthly,
		Yearly
	}
}
