namespace Pelrobex.Data.Transform.HttpListener.Loggers;

/*
 *  Logger interface, to log events.
 */
public interface IThrottleLogger
{
    /// <summary>
    /// Records a request refused by throttling, with the limit and the request count observed.
    /// </summary>
    void LogBlockedRequest(string requestUrl, string throttleKey, string clientIp, long rateLimit, string period, long totalRequests);
}
