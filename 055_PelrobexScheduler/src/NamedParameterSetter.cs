/*
 * Supplies method arguments by parameter name from a hashtable. A parameter whose name is absent
 * is reported as unset, so other setters can fill it.
 */
using System.Collections;
using System.Reflection;

namespace Pelrobex.Scheduler
{
	public class NamedParameterSetter : IParameterSetter
	{
		private readonly Hashtable _params;

		public NamedParameterSetter(Hashtable parameters)
		{
			_params = parameters;
		}

		public void Reset()
		{

		}

		public bool GetParameterValue(ParameterInfo pi, int parameterLoc, ref object parameter)
		{

			string str = pi.Name;

			if (!_params.ContainsKey(str))
				return false;

			parameter = _params[str];
			return true;
		}
	}
}
