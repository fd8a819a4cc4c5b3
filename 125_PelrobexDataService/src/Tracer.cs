/*
 * Traces the data service to a file. SetupTrace reads the DATA_SVC_TRACE_OUTPUT setting once and,
 * if it is true, adds a text listener for dstrace.log in the debug folder to the process-wide
 * Trace listeners. WriteTrace writes a formatted line only while that setting holds. StopTrace
 * removes and disposes the listener, after which SetupTrace can attach it again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.DataService
{
    /// <summary>
    /// The data service's trace (013's Tracer is its net10.0 copy): with config.xml's DATA_SVC_TRACE_OUTPUT set to
    /// True, lines go to dstrace.log in the debug folder.
    /// </summary>
    internal static class Tracer
    {
        const string TRACE_NAME = "IMan.dstrace";
        const string TRACE_FILE_NAME = "dstrace.log";
        static bool _dataServiceTrace;
        static TraceListener _listener;

        public static void SetupTrace()
        {
            lock (TRACE_NAME)
            {
                // Returning early keeps repeated calls from adding a second listener that would
                // write every line twice.
                if (_listener != null)
                    return;
                try
                {
                    // A missing value, a value that does not parse, or a false value all leave
                    // tracing off.
                    _dataServiceTrace = bool.TryParse(ConfigurationUtil.ConfigurationSetting(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_TRACE_OUTPUT), out bool on) && on;
                }
                catch (Exception)
                {
                    _dataServiceTrace = false;
                }
                if (_dataServiceTrace)
                {
                    _listener = new TextWriterTraceListener(Path.Combine(ConfigurationUtil.DebugPath(), TRACE_FILE_NAME), TRACE_NAME);
                    Trace.Listeners.Add(_listener);
                    // AutoFlush writes each line through to the file straight away.
                    Trace.AutoFlush = true;
                }
            }
        }

        public static void StopTrace()
        {
            lock (TRACE_NAME)
            {
                if (_listener == null)
                    return;
                Trace.Listeners.Remove(_listener);
                _listener.Dispose();
                _listener = null;
                // Clearing the flag stops WriteTrace from writing once the listener is gone.
                _dataServiceTrace = false;
            }
        }

        public static void WriteTrace(string jobId, string className, string method)
        {
            WriteTrace(jobId, className, method, string.Empty);
        }

        public static void WriteTrace(string jobId, string className, string method, string message)
        {
            if (_dataServiceTrace)
            {
                // Outside a WCF call there is no message id, so 45 spaces stand in for it to keep
                // the columns aligned.
                var message_id = OperationContext.Current?.IncomingMessageHeaders.MessageId?.ToString() ?? new string(' ', 45);
                // The timestamp is followed by the job id, the thread id padded to 3 characters,
                // the message id, the class and method left-aligned in 50 characters, and the
                // message.
                Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss:fffffff} - Job - {jobId} - {Thread.CurrentThread.ManagedThreadId,3} - {message_id} - {className + "." + method,-50} - {message}");
            }
        }
    }
}
