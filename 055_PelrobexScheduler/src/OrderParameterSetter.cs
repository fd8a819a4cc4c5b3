/*
 * Hands out its stored values in order, one per request, and ignores parameter names. Once the
 * values run out it reports unset; Reset restarts from the first value.
 */
using System.Reflection;

namespace Pelrobex.Scheduler
{
	public class OrderParameterSetter : IParameterSetter
	{
		private readonly object[] _paramList;
		private int _counter;

		public OrderParameterSetter(params object[] parameters)
		{
			_paramList = parameters;
		}

		public void Reset()
		{
			_counter = 0;
		}

		public bool GetParameterValue(ParameterInfo pi, int parameterLoc, ref object parameter)
		{
			if (_counter >= _paramList.Length)
				return false;


			parameter = _paramList[_counter];
			_counter++;
			return true;
		}
	}
}
