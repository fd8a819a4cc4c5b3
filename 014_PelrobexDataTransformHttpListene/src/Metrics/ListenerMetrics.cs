/*
 * Records each listener request into a Prometheus counter and a millisecond histogram, both
 * registered in the given registry and labelled by endpoint id, HTTP method and status.
 */
using Prometheus;
using System.Net;

namespace Pelrobex.Data.Transform.HttpListener.Metrics
{
    public class ListenerMetrics : IListenerMetrics
    {
        // Labels of the pelrobex_webapi_* series.
        private static readonly string[] _labelNames = { "endpoint", "method", "status" };

        // Request-time buckets (in milliseconds) of the pelrobex_webapi_* series.
        private static readonly double[] _requestTimeBuckets = { 0.5, 1, 1.5, 2, 3, 5, 8, 12, 15, 20, 25, 30, 40, 60, 80, 100, 120, 180, 200, 250, 300, 350, 400, 500, 600, 750, 1000, 1500 };

        private readonly Counter _requestCounter;
        private readonly Histogram _requestTimeHistogram;

        public ListenerMetrics(CollectorRegistry registry)
        {
            // Registers the metrics in the injected registry instead of the library's default
            // static one.
            var factory = Prometheus.Metrics.WithCustomRegistry(registry);
            _requestCounter = factory.CreateCounter("pelrobex_webapi_request_total", "Pelrobex WebAPI Http Requests Total", _labelNames);
            _requestTimeHistogram = factory.CreateHistogram("pelrobex_webapi_request_time", "Pelrobex WebAPI API Response Time in milliseconds",
                                                                new HistogramConfiguration
                                                                {
                                                                    LabelNames = _labelNames,
                                                                    Buckets = _requestTimeBuckets
                                                                });
        }

        public void RecordRequest(string? endpointId, string method, HttpStatusCode statusCode, double elapsedMilliseconds)
        {
            // prometheus-net requires every label value to be present.
            var labels = new[] { endpointId ?? string.Empty, method, statusCode.ToString() };
            // Counter and histogram take the same label array, so their series line up one to one.
            // A null endpoint id becomes the empty label, and the status label is the enum name:
            // HttpStatusCode.NotFound gives "NotFound", while an undefined code such as 299 gives
            // "299".
            _requestCounter.WithLabels(labels).Inc();
            _requestTimeHistogram.WithLabels(labels).Observe(elapsedMilliseconds);
        }
    }
}
