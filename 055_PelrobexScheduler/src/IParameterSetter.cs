/*
 * Fills method arguments by parameter info and position; can be reset.
 */
using System.Reflection;

namespace Pelrobex.Scheduler
{
	public interface IParameterSetter
	{
		void Reset();
		bool GetParameterValue(ParameterInfo pi,int parameterLoc,ref object parameter);
	}
}
