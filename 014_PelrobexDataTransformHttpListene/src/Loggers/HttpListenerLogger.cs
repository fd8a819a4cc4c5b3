/*
 * Formats each request refused by the throttle into one line and writes it to a trace writer named
 * "HttpListener", built once from the configuration services.
 */
using Pelrobex.Log;
using Pelrobex.Utils.Services;

namespace Pelrobex.Data.Transform.HttpListener.Loggers
{
    /// <summary>
    /// Writes requests refused by throttling to the HttpListener trace.
    /// </summary>
    public class HttpListenerLogger : IThrottleLogger
    {
        private readonly TextTraceWriter _traceWriter;

        public HttpListenerLogger(ConfigurationServices configurationServices)
        {
            _traceWriter = new TextTraceWriter("HttpListener", configurationServices);
        }

        public void LogBlockedRequest(string requestUrl, string throttleKey, string clientIp, long rateLimit, string period, long totalRequests)
        {
            // With rate limit 10, period "Minute" and total 11, the tail reads "quota 10/Minute
            // exceeded by 11". The timestamp is local time, not UTC.
            var msgString = string.Format("{0} WebApiThrottle {1} Request {2} ", requestUrl, DateTime.Now,
                                                                 throttleKey);

            msgString += string.Format("from {0} has been throttled (blocked), quota {1}/{2}",
                clientIp, rateLimit, period);
            msgString += string.Format(" exceeded by {0}", totalRequests);

            _traceWriter.WriteLine(msgString);
        }
    }
}
