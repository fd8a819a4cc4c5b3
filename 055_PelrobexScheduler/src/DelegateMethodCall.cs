using System;

namespace Pelrobex.Scheduler
{
	/// <summary>
	/// Calls a delegate; the arguments come from the parameter setters, first the values given
	/// here in order, then the setter handed to Execute.
	/// </summary>
	public class DelegateMethodCall : MethodCallBase, IMethodCall
	{
		private readonly Delegate _method;

		public DelegateMethodCall(Delegate method, params object[] parameters)
		{
			_method = method;
			if (parameters != null && parameters.Length > 0)
				ParamList.Add(new OrderParameterSetter(parameters));
		}

		public object Execute()
		{
			return _method.DynamicInvoke(GetParameterList(_method.Method));
		}

		public object Execute(IParameterSetter parameters)
		{
			return _method.DynamicInvoke(GetParameterList(_method.Method, parameters));
		}

		public void EventHandler(object obj, EventArgs e)
		{
			Execute();
		}

		public IAsyncResult BeginExecute(AsyncCallback callback, object obj)
		{
			return BeginViaTask(() => Execute(), callback, obj);
		}

		public IAsyncResult BeginExecute(IParameterSetter parameters, AsyncCallback callback, object obj)
		{
			return BeginViaTask(() => Execute(parameters), callback, obj);
		}
	}
}
