// Written from its callers: the parts of HttpTelemetrySender that the class's file uses but does not hold —
// the sender's endpoint from the connection string, and the Application Insights event envelope of one event.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Syncfusion.Telemetry
{
    internal sealed partial class HttpTelemetrySender
    {
        /// <summary>
        /// Every sender in the process shares this single client instead of creating one per
        /// instance.
        /// </summary>
        private static readonly HttpClient SharedClient = new HttpClient();

        internal HttpTelemetrySender(TelemetryOptions options)
        {
            _options = options;
            _httpClient = SharedClient;
            // The connection string is parsed once, here; a key missing from it leaves the
            // matching parsed value unset.
            var parsed = new AzureConnectionStringParser(options.ConnectionString);
            _instrumentationKey = parsed.InstrumentationKey;
            // A trailing slash is trimmed so the path joins cleanly, turning "host/" into
            // "host/v2/track"; without an endpoint, this constructor does not assign _requestUri.
            if (!string.IsNullOrEmpty(parsed.IngestionEndpoint))
                _requestUri = new Uri(parsed.IngestionEndpoint.TrimEnd('/') + "/v2/track");
        }

        /// <summary>
        /// Each tag takes the event's own value and falls back to the batch's, so an event whose
        /// SessionId is null still carries the batch's session.
        /// </summary>
        private ApplicationInsightsEnvelope CreateApplicationInsightsEvent(TelemetryEvent item, TelemetryBatch batch)
        {
            // Name and BaseType are fixed, marking every envelope as a custom event; any of the
            // eight property values may be null, and TelemetryJson writes those as JSON null.
            return new ApplicationInsightsEnvelope
            {
                Name = "Microsoft.ApplicationInsights.Event",
                Time = item.Timestamp,
                InstrumentationKey = _instrumentationKey,
                Tags = new Dictionary<string, string>
                {
                    ["ai.session.id"] = item.SessionId ?? batch.SessionId,
                    ["ai.user.id"] = item.InstallationId ?? batch.InstallationId,
                    ["ai.internal.sdkVersion"] = item.SdkVersion ?? batch.SdkVersion
                },
                Data = new ApplicationInsightsTelemetryData
                {
                    BaseType = "EventData",
                    BaseData = new ApplicationInsightsEventData
                    {
                        Name = item.EventName,
                        Properties = new Dictionary<string, string>
                        {
                            ["component"] = item.ComponentName,
                            ["feature"] = item.FeatureName,
                            ["platform"] = item.PlatformName,
                            ["framework"] = item.Framework,
                            ["frameworkVersion"] = item.FrameworkVersion,
                            ["environment"] = item.Environment,
                            ["licenseCategory"] = item.LicenseCategory,
                            ["machine"] = item.MachineName
                        }
                    }
                }
            };
        }
    }
}
