/*
 * Adapts app-pool administration to IIISManager by creating a new IISHelper for the given pool id
 * on every call and delegating one operation to it; nothing is cached between calls, so each read
 * reflects the helper's state at that moment.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace ImanAdminConsole.Services
{
    /// <summary>Default implementation backed by the real <see cref="IISHelper"/>.</summary>
    public sealed class IISManager : IIISManager
    {
        public void RecycleAppPool(string appPoolId) => new IISHelper(appPoolId).RecycleIManAppPool();
        public IISState GetAppPoolState(string appPoolId) => new IISHelper(appPoolId).GetIManAppPoolState();

        public bool IsAppPool32Bit(string appPoolId) => new IISHelper(appPoolId).IsIManAppPool32Bit;
        public void SetAppPool32Bit(string appPoolId, bool value) => new IISHelper(appPoolId).IsIManAppPool32Bit = value;

        public double GetIdleTimeoutMinutes(string appPoolId) => new IISHelper(appPoolId).IManAppPoolIdleTimeOut;
        public void SetIdleTimeoutMinutes(string appPoolId, double minutes) => new IISHelper(appPoolId).IManAppPoolIdleTimeOut = minutes;
    }
}
