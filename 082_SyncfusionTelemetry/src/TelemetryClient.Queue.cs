// Written from its callers: the parts of TelemetryClient that the class's file uses but does not hold —
// building the client, queuing component and feature events (once per session and day), and what may be
// collected and requeued.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Syncfusion.Telemetry
{
    internal sealed partial class TelemetryClient
    {
        internal TelemetryClient(TelemetryOptions options)
        {
            _options = options ?? new TelemetryOptions();
            _sender = new HttpTelemetrySender(_options);
            _queue = new ConcurrentQueue<TelemetryEvent>();
            _timer = new Timer(_ => { var flush = FlushAsync(); }, null, _options.FlushInterval, _options.FlushInterval);
        }

        internal void TrackComponent(ComponentName componentName) => Enqueue("ComponentUsage", componentName, null, "High");

        internal void TrackFeature(ComponentName componentName, string featureName) => Enqueue("FeatureUsage", componentName, featureName, "Normal");

        private void Enqueue(string eventName, ComponentName componentName, string featureName, string priority)
        {
            if (_disposed || !ShouldCollect())
                return;
            var evt = new TelemetryEvent(eventName, componentName?.Name, featureName, _sessionId)
            {
                Timestamp = DateTimeOffset.UtcNow,
                InstallationId = InstallationIdProvider.Get(),
                SdkName = "Syncfusion",
                SdkVersion = FormatSdkVersion(_options.SdkVersion),
                PlatformName = Environment.OSVersion.Platform.ToString(),
                Framework = ".NET Framework",
                FrameworkVersion = Environment.Version.ToString(),
                Environment = TelemetryEnvironmentDetector.GetEnvironment(),
                Priority = priority,
                MachineName = HashId(Environment.MachineName)
            };
            if (!IsDuplicate(evt) && _queue.Count < _options.MaxQueueSize)
                _queue.Enqueue(evt);
        }

        /// <summary>Events are collected only when enabled, a connection string is set and no designer hosts the process.</summary>
        private bool ShouldCollect()
            => _options.Enabled && Telemetry.IsTelemetryEnabled && !string.IsNullOrEmpty(_options.ConnectionString) && !Telemetry.IsDesignerMode();

        /// <summary>Only component events are kept for another try after a failed send.</summary>
        private static bool ShouldRequeue(TelemetryEvent evt) => evt.Priority == "High";

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _timer?.Dispose();
        }
    }
}
