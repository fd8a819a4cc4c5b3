/*
 * Writes Sage 200 trace messages, but only when the SAGE200TRC setting is true. Each message is
 * prefixed with the managed thread id and written to the Sage200.log trace file, and also to debug
 * output when a debugger is attached.
 */
using Pelrobex.Utils;
using Pelrobex.Log;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
	internal class TraceWriter
	{
		#region Constants...

		private const string SAGE_200_TRACE = "SAGE200TRC";
		private const string SAGE_200_TRACE_FILENAME = "Sage200.log";

		#endregion

		#region Fields...

		private static bool _trace;
		private static bool _traceLoaded;

		#endregion

		#region Public properties...

		/// <summary>
		/// Reads the setting on first use and caches it; without the setting, tracing stays off,
		/// and later changes to the setting are not picked up.
		/// </summary>
		public static bool Trace
		{
			get
			{
				if (!_traceLoaded)
				{
					if (ConfigurationUtil.HasConfigSetting(SAGE_200_TRACE))
					{
						_trace = ConfigurationUtil.ConfigurationSetting(SAGE_200_TRACE).ConvertTo<bool>();
					}
					_traceLoaded = true;
				}
				return _trace;
			}
		}

		#endregion

		#region Public Methods...

		public static void WriteTrace(string message)
		{
			if (Trace)
			{
				// For example, thread 7 logging "Logon" writes "7 - Logon".
				message = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + " - " + message;
				if (System.Diagnostics.Debugger.IsAttached)
				{
					System.Diagnostics.Debug.WriteLine(message);
				}
				TraceUtility.WriteToTrace(SAGE_200_TRACE_FILENAME, message);
			}
		}

		#endregion
	}
}
