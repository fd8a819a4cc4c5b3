/*
 * Sends a database command to a tracer as up to two plain-text entries under one trace name: first
 * the command text, then its parameters, one per line.
 */
using System.Data.Common;
using System.Text;
using Pelrobex.Log;

namespace Pelrobex.Utils.Data {
	public class DbTraceWriter {
		public const string INSERT_TRACE_NAME = "DB Writer Insert Command";
		public const string UPDATE_TRACE_NAME = "DB Writer Update Command";
		public const string SELECT_TRACE_NAME = "DB Select Command";
		private const string NULL_PARAM_VALUE = "NULL";

		readonly ITracerSlim _tracer;
		/// <summary>
		/// Cleared and reused on every call, so one instance must not trace two commands at once.
		/// </summary>
		readonly StringBuilder _traceBuilder = new StringBuilder ();

		/// <summary>
		/// Creates an instance.
		/// </summary>
		/// <param name="tracer"></param>
		public DbTraceWriter (ITracerSlim tracer) {
			_tracer = tracer;
		}

		/// <summary>
		/// Writes a trace.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="traceName"></param>
		public void WriteTrace (DbCommand command, string traceName) {
			_traceBuilder.Clear ();

			_tracer.WriteTrace (TraceType.PlainText, TraceLevel.Trace, traceName, command.CommandText);

			foreach (var param in command.Parameters) {
				var dbParam = param as DbParameter;
				if (dbParam != null) {
					// Produces lines like "@id - 5"; only a null value prints NULL, while
					// DBNull.Value prints as an empty string.
					_traceBuilder.AppendLine (string.Concat (dbParam.ParameterName, " - ", dbParam.Value?.ToString () ?? NULL_PARAM_VALUE));
				}
			}

			// Commands without DbParameter entries yield only the command-text trace.
			if (_traceBuilder.Length > 0) {
				_tracer.WriteTrace (TraceType.PlainText, TraceLevel.Trace, traceName, _traceBuilder.ToString ());
			}
		}
	}
}
