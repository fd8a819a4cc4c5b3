/*
 * Public entry points for recording component and feature usage, guarded by an environment check
 * and a shared lock. Each tracking call that passes the check replaces the shared TelemetryClient
 * with a new one built from the given options and asks it to track the event inside the lock. It
 * then starts a flush and may block until it finishes. Configure and Shutdown also swap or clear
 * that client under the same lock, while the designer and WebAssembly helpers inspect the
 * DesignMode string and probe types through reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Syncfusion.Telemetry
{
    public static partial class Telemetry
    {
        /// <summary>
        /// Serializes the create, record and dispose steps on _client across Configure, the Track
        /// methods and Shutdown.
        /// </summary>
        private static readonly object Lock = new object();
        private static bool isDesigner;
        private static bool _isTelemetryEnabled;
        public static bool IsTelemetryEnabled { get; set; }
        private static TelemetryClient _client;

        internal static void Configure(TelemetryOptions options)
        {
            lock (Lock)
            {
                _client?.Dispose();
                _client = new TelemetryClient(options);
            }
        }

        /// <summary>
        /// Sends telemetry about a component.
        /// </summary>
        public static void TrackComponent(ComponentName componentName, TelemetryOptions options)
        {
            // Only environments whose lower-cased name contains "development" are tracked; for
            // example "Development" passes and "Production" returns here without creating a
            // client.
            if (!TelemetryEnvironmentDetector.GetEnvironment().ToLower().Contains("development"))
            {
                return;
            }

            TelemetryClient client;
            lock (Lock)
            {
                // The previous client is disposed before the new one replaces it, so each call
                // starts from a client built with the options passed now.
                _client?.Dispose();
                _client = new TelemetryClient(options);
                client = _client;
                client.TrackComponent(componentName);
            }

            if (client != null)
            {
                var logTask = LogTelemetryAsync();
                // When ShouldWaitForTelemetryFlush returns true the flush is awaited synchronously
                // on this thread; otherwise it continues in the background and the task is not
                // observed.
                if (ShouldWaitForTelemetryFlush())
                {
                    logTask.GetAwaiter().GetResult();
                }
            }
        }

        internal static string DesignMode { get; }

        internal static bool IsDesignerMode()
        {
            try
            {
                // A null DesignMode throws on this call and is handled by the catch, which falls
                // back to IsDesigner.
                string value = DesignMode.ToLowerInvariant();
                // Matches the lower-cased value against exact names and substrings; for example
                // "DevEnv" becomes "devenv" and returns true.
                if (value == "xdesproc" || value == "devenv" || value == "wpfsurface" ||
                    value.Contains("riderwpfpreviewerlauncher") || value.Contains("designtoolsserver"))
                {
                    return true;
                }

                // A value containing "dotnet" counts as a designer only off Linux and only when
                // IsTestRunnerContext is false.
                if (value.Contains("dotnet") && !IsLinux())
                {
                    return !IsTestRunnerContext();
                }
            }
            catch (Exception)
            {
                if (IsDesigner())
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        private static bool IsRunningOnWebAssembly()
        {
            try
            {
                // Avoid compile-time dependencies on Microsoft.JSInterop to keep the dependency tree clean.
                // Check for the browser OS platform first as it is the most reliable indicator.
                try
                {
                    // Both types are looked up by assembly-qualified name, so a null from either
                    // lookup skips the reflective check instead of failing.
                    Type runtimeInfoType = Type.GetType("System.Runtime.InteropServices.RuntimeInformation, System.Runtime.InteropServices.RuntimeInformation");
                    Type osPlatformType = Type.GetType("System.Runtime.InteropServices.OSPlatform, System.Runtime.InteropServices.RuntimeInformation");
                    
                    if (runtimeInfoType != null && osPlatformType != null)
                    {
                        var createMethod = osPlatformType.GetMethod("Create", new Type[] { typeof(string) });
                        var isOSPlatformMethod = runtimeInfoType.GetMethod("IsOSPlatform", new Type[] { osPlatformType });

                        if (createMethod != null && isOSPlatformMethod != null)
                        {
                            // Equivalent to calling
                            // RuntimeInformation.IsOSPlatform(OSPlatform.Create("BROWSER"))
                            // without a compile-time reference.
                            object browser = createMethod.Invoke(null, new object[] { "BROWSER" });
                            if ((bool)isOSPlatformMethod.Invoke(null, new object[] { browser }))
                            {
                                return true;
                            }
                        }
                    }
                }
                catch
                {
                    // Ignore and proceed with type check
                }

                // Fallback: Check for JS Interop availability on Blazor WASM standalone (non-hosted)
                // We do not reference the specific type, but we can try to find it in loaded assemblies
                if (Type.GetType("Microsoft.JSInterop.WebAssembly.WebAssemblyJSRuntime, Microsoft.JSInterop.WebAssembly") != null)
                {
                    return true;
                }
                
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends telemetry about a feature within a component.
        /// </summary>
        public static void TrackFeature(string featureName,ComponentName componentName, TelemetryOptions options)
        {
            if (!TelemetryEnvironmentDetector.GetEnvironment().ToLower().Contains("development"))
            {
                return;
            }

            TelemetryClient client;
            lock (Lock)
            {
                _client?.Dispose();
                _client = new TelemetryClient(options);
                client = _client;
                client.TrackFeature(componentName, featureName);
            }

            if (client != null)
            {
                var logTask = LogTelemetryAsync();
                if (ShouldWaitForTelemetryFlush())
                {
                    logTask.GetAwaiter().GetResult();
                }
            }
        }

        private static async Task LogTelemetryAsync()
        {
            await FlushAsync();
        }

        public static void Shutdown()
        {
            lock (Lock)
            {
                // Clearing the field after disposal means a later Track call builds a new client
                // rather than reusing a disposed one.
                _client?.Dispose();
                _client = null;
            }
        }

    }
}
