/*
 * Writes diagnostic messages to the Sage200.log trace file, and to debug output when a debugger is
 * attached. It does so only when the SAGE200TRC configuration setting converts to true. The
 * line-type enum below numbers SOP order lines from 1 upward.
 */
namespace Pelrobex.Connectors45.Sage200
{
	using System;
	using System.Diagnostics;
	using System.Threading;

	using Pelrobex.Utils;
	using Pelrobex.Log;

	internal class TraceWriter
	{
		#region members
		private const string SAGE_200_TRACE = "SAGE200TRC";
		private const string SAGE_200_TRACE_FILENAME = "Sage200.log";
		private static bool _trace;
		private static bool _traceLoaded;
		#endregion
		#region properties
		/// <summary>
		/// Reads the setting once and caches it; when the setting is missing, tracing stays off.
		/// </summary>
		public static bool Trace
		{
			get
			{
				if (!_traceLoaded)
				{
					if (ConfigurationUtil.HasConfigSetting(SAGE_200_TRACE))
					{
						_trace = Converter.ConvertTo<bool>(ConfigurationUtil.ConfigurationSetting(SAGE_200_TRACE));
					}
					_traceLoaded = true;
				}
				return _trace;
			}
		}
		#endregion
		#region methods
		public static void WriteTrace(string message)
		{
			if (Trace)
			{
				// Prefixes the managed thread id, for example "7 - message", so lines from
				// different threads can be told apart.
				message = Thread.CurrentThread.ManagedThreadId + " - " + message;
				if (Debugger.IsAttached)
				{
					Debug.WriteLine(message);
				}
				TraceUtility.WriteToTrace(SAGE_200_TRACE_FILENAME, message);
			}
		}
		#endregion
	}
}

internal enum SOPOrderLineType
{
	OrderLineTypeStandard = 1,
	OrderLineTypeFreeText,
	OrderLineTypeAddCharge,
	OrderLineTypeComment,
}
