/*
 * Exposes the current listener throttle policy and rebuilds it on demand.
 */
namespace Pelrobex.Data.Transform.HttpListener.Throttling;

public interface IThrottlePolicyProvider
{
    ListenerThrottlePolicy Current { get; }

    void Rebuild();
}
