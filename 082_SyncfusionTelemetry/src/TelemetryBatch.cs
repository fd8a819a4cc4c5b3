/*
 * Holds one send's worth of events with shared metadata; FlushAsync fills in the SDK version,
 * session id, creation time and events before handing it to the sender.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Syncfusion.Telemetry
{
    internal sealed class TelemetryBatch
    {
        internal string SchemaVersion { get; set; }
        internal string SdkVersion { get; set; }
        internal string SessionId { get; set; }
        internal string InstallationId { get; set; }
        internal DateTimeOffset CreatedAt { get; set; }
        internal IReadOnlyList<TelemetryEvent> Events { get; set; }
    }
}
