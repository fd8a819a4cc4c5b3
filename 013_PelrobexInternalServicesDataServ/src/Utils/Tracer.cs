/*
 * Formats one trace line per call and writes it through System.Diagnostics.Trace, but only while
 * the static _dataServiceTrace flag is true.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;

namespace Pelrobex.InternalServices.DataService.Utils
{
    public class Tracer
    {
        const string TRACE_NAME = "IMan.dstrace";
        const string TRACE_FILE_NAME = "dstrace.log";
        static bool _dataServiceTrace;
        
        public static void WriteTrace(string jobId, string className, string method, string message)
        {
            if (_dataServiceTrace)
            {
                // Without a WCF OperationContext, 45 spaces take the message id's place so the
                // columns stay aligned.
                var message_id = OperationContext.Current?.IncomingMessageHeaders.MessageId.ToString() ?? new string(' ', 45);
                // The thread id is right-aligned in 3 characters, and class.method is left-aligned
                // and padded to 50.
                var traceMessage = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fffffff")} - Job - {jobId} - {Thread.CurrentThread.ManagedThreadId,3} - {message_id} - {className + "." + method,-50} - {message}";
                Trace.WriteLine(traceMessage);
            }
        }
    }
}
