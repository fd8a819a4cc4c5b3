/*
 * Describes one usage event: when and on which installation, session and machine it happened,
 * which component or feature it concerns, and the framework, environment, license and SDK details
 * attached to it. The two read-only dedup keys are what TelemetryClient.IsDuplicate compares
 * against its process-wide sets.
 */
using System;

namespace Syncfusion.Telemetry
{
    internal partial class TelemetryEvent
    {
        
        
        internal string EventName { get; set; }

        internal DateTimeOffset Timestamp { get; set; }

        internal string InstallationId { get; set; }

        internal string SessionId { get; set; }

        internal string SdkName { get; set; }

        internal string PlatformName { get; set; }

        internal string SdkVersion { get; set; }

        internal string ComponentName { get; set; }

        internal string FeatureName { get; set; }

        internal string Framework { get; set; }

        internal string FrameworkVersion { get; set; }

        internal string Environment { get; set; }

        internal string LicenseCategory { get; set; }

        internal string Priority { get; set; }

        internal string MachineName { get; set; }

        internal string SessionDedupKey { get; }

        internal string DailyDedupKey { get; }
    }
}
