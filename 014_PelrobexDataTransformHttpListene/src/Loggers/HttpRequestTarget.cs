/*
 * An NLog target that turns each log event about a listener request into an error entry tied to
 * that request's job id and correlation id. It then writes the entry through the log persister on
 * a thread-pool task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using NLog;
using NLog.Targets;

namespace Pelrobex.Data.Transform.HttpListener.Loggers
{
    public sealed class HttpRequestTarget : AsyncTaskTarget
    {
        private readonly ILogPersister _logPersister;

        public HttpRequestTarget(ILogPersister logPersister)
        {
            this.IncludeEventProperties = true;
            _logPersister = logPersister;
        }

        protected override Task WriteAsyncTask(LogEventInfo logEvent, CancellationToken token)
        {
            // The event must carry the listener context as its second format parameter, and the
            // error text is taken from the formatted message.
            var listenerContext = logEvent.Parameters[1] as IHttpListenerContext<string>;

            var logEntry = new ErrorEntry
            {
                ProcessId = listenerContext.HttpListenerEndpoint.JobId,
                Source = listenerContext.RequestContext.CorrelationId.ToString(),
                ErrorReason = logEvent.FormattedMessage
            };
            
            return SendLogToQueue(logEntry);
        }
        
        private async Task SendLogToQueue(ErrorEntry logEntry)
        {
            await Task.Run((Action) (() =>
            {
                _logPersister.WriteEntry(logEntry);
            }));
        }


    }
}
