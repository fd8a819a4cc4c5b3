/*
 * Filters a results list to those between start and end.
 */
using System;
using System.Collections;

namespace Pelrobex.Scheduler
{
	public interface IResultFilter
	{
		void FilterResultsInInterval(DateTime Start, DateTime End, ArrayList List);
	}
}
