// Written from its callers: the parts of Telemetry that the class's file uses but does not hold (the flush
// it starts and the checks of the hosting process).
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Syncfusion.Telemetry
{
    public static partial class Telemetry
    {
        private static Task FlushAsync()
        {
            TelemetryClient client;
            lock (Lock)
                client = _client;
            return client != null ? client.FlushAsync() : Task.CompletedTask;
        }

        /// <summary>A test run may end right after the call, so its events are sent before returning; browsers cannot block.</summary>
        private static bool ShouldWaitForTelemetryFlush() => !IsRunningOnWebAssembly() && IsTestRunnerContext();

        private static bool IsLinux() => RuntimeInformation.IsOSPlatform(OSPlatform.Linux);

        /// <summary>True when a test framework is loaded in the process.</summary>
        private static bool IsTestRunnerContext()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string name = assembly.GetName().Name ?? string.Empty;
                if (name.StartsWith("xunit", StringComparison.OrdinalIgnoreCase) || name.StartsWith("nunit", StringComparison.OrdinalIgnoreCase)
                    || name.StartsWith("Microsoft.VisualStudio.TestPlatform", StringComparison.OrdinalIgnoreCase) || name.StartsWith("testhost", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        private static bool IsDesigner() => isDesigner;
    }
}
