using Pelrobex.Log;
using Pelrobex.Utils.Services;
using WebApiThrottle;

namespace Pelrobex.Data.Transform.HttpListener.Loggers
{
    /// <summary>
    /// Writes throttling events from WebApiThrottle to the HttpListener trace.
    /// </summary>
    public class HttpListenerLogger : IThrottleLogger
    {
        private readonly TextTraceWriter _traceWriter;

        public HttpListenerLogger(ConfigurationServices configurationServices)
        {
            _traceWriter = new TextTraceWriter("HttpListener", configurationServices);
        }

        public void Log(ThrottleLogEntry entry)
        {
            // Produces e.g. "<uri> WebApiThrottle <date> Request <id> from <ip> has been throttled
            // (blocked), quota 10/Second exceeded by 11".
            var msgString = string.Format("{0} WebApiThrottle {1} Request {2} ", entry.Request.RequestUri.AbsoluteUri, entry.LogDate,
                                                                 entry.RequestId);

            msgString += string.Format("from {0} has been throttled (blocked), quota {1}/{2}",
                entry.ClientIp, entry.RateLimit, entry.RateLimitPeriod);
            msgString += string.Format(" exceeded by {0}", entry.TotalRequests);

            _traceWriter.WriteLine(msgString);
        }
    }
}
