/*
 * Invokes a method synchronously or asynchronously, optionally taking parameter values through an
 * IParameterSetter, and can also run as an event handler.
 */
using System;

namespace Pelrobex.Scheduler
{
	public interface IMethodCall
	{
		ParameterSetterList ParamList{get;}
		object Execute();
		object Execute(IParameterSetter parameters);
		void EventHandler(object obj, EventArgs e);
		IAsyncResult BeginExecute(AsyncCallback callback, object obj);
		IAsyncResult BeginExecute(IParameterSetter parameters, AsyncCallback callback, object obj);
	}
}
