using System;
using System.Reflection;

namespace Pelrobex.Scheduler
{
	public class DynamicMethodCall : MethodCallBase, IMethodCall
	{
		private readonly object _obj;
		private MethodInfo _method;

		public DynamicMethodCall(MethodInfo method)
		{
			// With a null target, only a static method can run; an instance method throws
			// TargetException on Invoke.
			_obj = null;
			_method = method;
		}

		/// <summary>
		/// Invoke method on supplied object
		/// </summary>
		/// <param name="obj">Object that method will be called upon</param>
		/// <param name="method">Method to call on supplied object</param>
		public DynamicMethodCall(object obj, MethodInfo method)
		{
			_obj = obj;
			_method = method;
		}

		/// <summary>
		/// Invoke method on supplied object
		/// </summary>
		/// <param name="obj">Object that method will be called upon</param>
		/// <param name="method">Method to call on supplied object</param>
		/// <param name="setter">Parameter setter object to use</param>
		public DynamicMethodCall(object obj, MethodInfo method, IParameterSetter setter)
		{
			_obj = obj;
			_method = method;
			// This setter is tried before any per-call setter passed to Execute(IParameterSetter).
			ParamList.Add(setter);
		}

		public MethodInfo Method
		{
			get { return _method; }
			set { _method = value; }
		}

		public object Execute()
		{
			return _method.Invoke(_obj, GetParameterList(Method));
		}

		public object Execute(IParameterSetter parameters)
		{
			return _method.Invoke(_obj, GetParameterList(Method, parameters));
		}

		public void EventHandler(object obj, EventArgs e)
		{
			// Exceptions from the invoked method reach the event raiser wrapped in
			// TargetInvocationException.
			Execute();
		}

		public IAsyncResult BeginExecute(AsyncCallback callback, object obj)
		{
			// The obj argument is dropped, so AsyncState on the returned IAsyncResult is always
			// null.
			return BeginViaTask(() => Execute(), callback, null);
		}

		public IAsyncResult BeginExecute(IParameterSetter Params, AsyncCallback callback, object obj)
		{
			return BeginViaTask(() => Execute(Params), callback, null);
		}
	}
}
