// Written from its callers: the options of the telemetry client, the component names it reports and the
// sender interface; none of these is among the files.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Syncfusion.Telemetry
{
    /// <summary>Where and how telemetry is sent.</summary>
    public sealed class TelemetryOptions
    {
        /// <summary>Application Insights connection string (InstrumentationKey=...;IngestionEndpoint=...); without one nothing is sent.</summary>
        public string ConnectionString { get; set; }

        public string SdkVersion { get; set; }
        public bool Enabled { get; set; } = true;
        public bool EnableGzip { get; set; } = true;
        public int BatchSize { get; set; } = 20;
        public int MaxRetries { get; set; } = 2;
        public int MaxQueueSize { get; set; } = 500;
        public TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(10);
        public TimeSpan FlushInterval { get; set; } = TimeSpan.FromSeconds(30);
    }

    /// <summary>The component a usage event is about.</summary>
    public sealed class ComponentName
    {
        public ComponentName(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    /// <summary>Sends one batch of events.</summary>
    internal interface ITelemetrySender
    {
        Task SendAsync(TelemetryBatch batch, CancellationToken cancellationToken);
    }

    /// <summary>The name of the hosting environment, from the usual environment variables; "Production" when none is set.</summary>
    internal static class TelemetryEnvironmentDetector
    {
        internal static string GetEnvironment()
            => Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT")
               ?? Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT")
               ?? "Production";
    }
}
