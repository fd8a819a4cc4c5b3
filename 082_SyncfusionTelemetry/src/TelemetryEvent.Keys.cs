// Written from its callers: the constructor of TelemetryEvent, which sets the keys that TelemetryClient
// uses to report an event once per session and once per day.
using System;
using System.Globalization;

namespace Syncfusion.Telemetry
{
    internal partial class TelemetryEvent
    {
        internal TelemetryEvent(string eventName, string componentName, string featureName, string sessionId)
        {
            EventName = eventName;
            ComponentName = componentName;
            FeatureName = featureName;
            SessionId = sessionId;
            SessionDedupKey = eventName + "|" + componentName + "|" + featureName;
            DailyDedupKey = SessionDedupKey + "|" + DateTime.UtcNow.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
