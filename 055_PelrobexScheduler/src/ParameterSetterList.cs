/*
 * Builds a method's argument array by asking the registered setters, in the order they were added,
 * for each parameter; the first setter that answers wins.
 */
using System.Collections;
using System.Reflection;

namespace Pelrobex.Scheduler
{
	public class ParameterSetterList
	{
		private readonly ArrayList _parameterList = new ArrayList();

		public void Add(IParameterSetter setter)
		{
			_parameterList.Add(setter);
		}

		public IParameterSetter[] ToArray()
		{
			return (IParameterSetter[])_parameterList.ToArray(typeof(IParameterSetter));
		}

		public void Reset()
		{
			foreach (IParameterSetter setter in _parameterList)
				setter.Reset();
		}

		public object[] GetParameters(MethodInfo method)
		{
			ParameterInfo[] paramInfoList = method.GetParameters();

			object[] paramList = new object[paramInfoList.Length];

			// For a method (int a, string b) with one reset OrderParameterSetter holding 5 and
			// "x", a gets 5 and b gets "x".
			for (int i = 0; i < paramInfoList.Length; ++i)
				SetValue(paramInfoList[i], i, ref paramList[i]);

			return paramList;
		}

		/// <summary>
		/// A parameter that no registered setter fills falls back to lastSetter; if that also
		/// declines, the slot stays null.
		/// </summary>
		public object[] GetParameters(MethodInfo method, IParameterSetter lastSetter)
		{
			ParameterInfo[] paramInfoList = method.GetParameters();

			object[] paramList = new object[paramInfoList.Length];

			for (int i = 0; i < paramInfoList.Length; ++i)
			{
				if (!SetValue(paramInfoList[i], i, ref paramList[i]))
					lastSetter.GetParameterValue(paramInfoList[i], i, ref paramList[i]);
			}

			return paramList;
		}

		private bool SetValue(ParameterInfo Info, int i, ref object value)
		{
			foreach (IParameterSetter setter in _parameterList)
			{
				if (setter.GetParameterValue(Info, i, ref value))
					return true;
			}
			return false;
		}
	}
}
