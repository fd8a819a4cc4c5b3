using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelrobex.Scheduler
{
	public class MethodCallBase
	{

		private readonly ParameterSetterList _paramList = new ParameterSetterList();

		public ParameterSetterList ParamList
		{
			get { return _paramList; }
		}

		protected object[] GetParameterList(MethodInfo method)
		{
			// Resets every setter first, so order-based setters start from their first value on
			// each call.
			ParamList.Reset();
			return ParamList.GetParameters(method);
		}

		protected object[] GetParameterList(MethodInfo method, IParameterSetter parameters)
		{
			ParamList.Reset();
			return ParamList.GetParameters(method, parameters);
		}

		/// <summary>
		/// Runs the work on the thread pool and exposes it as an IAsyncResult. The callback is
		/// invoked with the resulting task once the work has finished. Faults and cancellation
		/// are carried over to the returned task; on success it holds the work's value.
		/// </summary>
		/// <param name="work">delegate to execute off the calling thread</param>
		/// <param name="callback">post-completion callback; invoked with the resulting task</param>
		/// <param name="state">async state preserved on the resulting IAsyncResult</param>
		/// <returns>task representing the work</returns>
		protected static IAsyncResult BeginViaTask(Func<object> work, AsyncCallback callback, object state)
		{
			var tcs = new TaskCompletionSource<object>(state);
			// The continuation task is discarded; faults reach callers only through tcs.Task.
			_ = Task.Run(work).ContinueWith(antecedent =>
			{
				if (antecedent.IsFaulted)
				{
					// Passes the inner exceptions, so the task faults with the originals rather
					// than a nested AggregateException.
					tcs.TrySetException(antecedent.Exception!.InnerExceptions);
				}
				else if (antecedent.IsCanceled)
				{
					tcs.TrySetCanceled();
				}
				else
				{
					tcs.TrySetResult(antecedent.Result);
				}

				// Runs after the result is set, so the task the callback receives is already
				// complete.
				callback?.Invoke(tcs.Task);
			}, TaskScheduler.Default);
			return tcs.Task;
		}
	}
}
