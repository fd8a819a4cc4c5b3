/*
 * Pairs the readiness gate a host waits on before starting with the gate it signals once running;
 * either may be null, as None uses for both.
 */
namespace Pelrobex.InternalServices.ServiceDefaults
{
    public sealed class HostStartupDependencies
    {
        public HostStartupDependencies(IReadinessGate waitFor, IReadinessGate signal)
        {
            WaitFor = waitFor;
            Signal = signal;
        }

        public IReadinessGate WaitFor { get; }

        public IReadinessGate Signal { get; }

        /// <summary>
        /// A dependency-free plan: binds and signals immediately.
        /// </summary>
        public static HostStartupDependencies None { get; } = new HostStartupDependencies(waitFor: null, signal: null);
    }
}
