/*
 * Posts a batch of telemetry events to an Application Insights ingestion endpoint as a JSON array
 * of envelopes, one per event. SendAsync turns the batch into envelopes and serializes them with
 * TelemetryJson. The text is wrapped in plain or gzipped content depending on the options. A
 * single POST is then sent, capped at five seconds and linked to the caller's token. Failures of
 * any kind end silently inside SendAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
// All serialization goes through TelemetryJson.

namespace Syncfusion.Telemetry
{
    internal sealed partial class HttpTelemetrySender : ITelemetrySender
    {
        private readonly TelemetryOptions _options;
        private readonly HttpClient _httpClient;
        private readonly Uri _requestUri;
        private readonly string _instrumentationKey;

        public async Task SendAsync(TelemetryBatch batch, CancellationToken cancellationToken)
        {
            // An absent or empty batch sends nothing, so no request is made for zero events.
            if (batch == null || batch.Events == null || batch.Events.Count == 0)
            {
                return;
            }

            try
            {
                string json = TelemetryJson.Serialize(CreateApplicationInsightsPayload(batch));
                if (json == null)
                {
                    return;
                }

                using (HttpContent content = CreateContent(json))
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, _requestUri))
                {
                    request.Content = content;
                    request.Headers.TryAddWithoutValidation("User-Agent", "Syncfusion.Telemetry/1.0");
                    // The request is cancelled after five seconds or when the caller cancels,
                    // whichever comes first, because the linked source carries both tokens.
                    using (CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
                    using (CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeout.Token))
                    using (HttpResponseMessage response = await _httpClient.SendAsync(request, linked.Token).ConfigureAwait(false))
                    {
                        // A non-success status throws here and, like every other exception in this
                        // method, is swallowed by the empty catch, so the returned task completes
                        // normally.
                        response.EnsureSuccessStatusCode();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the request body, gzipping it when enabled.
        /// </summary>
        private HttpContent CreateContent(string json)
        {
            if (!_options.EnableGzip)
            {
                return new StringContent(json, Encoding.UTF8, "application/json");
            }

            byte[] raw = Encoding.UTF8.GetBytes(json);
            using (MemoryStream memory = new MemoryStream())
            {
                // leaveOpen keeps the memory stream usable after the gzip stream is disposed;
                // disposing gzip writes the final compressed block, so ToArray must come after
                // this using block ends.
                using (GZipStream gzip = new GZipStream(memory, CompressionLevel.Fastest, leaveOpen: true))
                {
                    gzip.Write(raw, 0, raw.Length);
                }

                ByteArrayContent content = new ByteArrayContent(memory.ToArray());
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                // The gzip Content-Encoding header tells the endpoint to decompress the body
                // before parsing it as JSON.
                content.Headers.ContentEncoding.Add("gzip");
                return content;
            }
        }

        private List<ApplicationInsightsEnvelope> CreateApplicationInsightsPayload(TelemetryBatch batch)
        {
            List<ApplicationInsightsEnvelope> envelopes = new List<ApplicationInsightsEnvelope>(batch.Events.Count);
            foreach (TelemetryEvent item in batch.Events)
            {
                envelopes.Add(CreateApplicationInsightsEvent(item, batch));
            }

            return envelopes;
        }

        /// <summary>
        /// Strongly-typed envelope for the App Insights ingestion API.
        /// </summary>
        internal sealed class ApplicationInsightsEnvelope
        {
            public string Name { get; set; }
            public DateTimeOffset Time { get; set; }
            public string InstrumentationKey { get; set; }
            public Dictionary<string, string> Tags { get; set; }
            /// <summary>
            /// Data wraps a base type plus the event's name and string properties, nested the way
            /// the ingestion envelope expects.
            /// </summary>
            public ApplicationInsightsTelemetryData Data { get; set; }
        }

        internal sealed class ApplicationInsightsTelemetryData
        {
            public string BaseType { get; set; }
            public ApplicationInsightsEventData BaseData { get; set; }
        }

        internal sealed class ApplicationInsightsEventData
        {
            public string Name { get; set; }
            public Dictionary<string, string> Properties { get; set; }
        }
    }
}
