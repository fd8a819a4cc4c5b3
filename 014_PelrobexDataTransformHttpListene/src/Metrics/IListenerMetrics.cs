/*
 * Records the endpoint, method, status and duration of each handled request.
 */
using System.Net;

namespace Pelrobex.Data.Transform.HttpListener.Metrics;

public interface IListenerMetrics
{
    void RecordRequest(string endpointId, string method, HttpStatusCode statusCode, double elapsedMilliseconds);
}
