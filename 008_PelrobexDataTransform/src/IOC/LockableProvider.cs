/*
 * Lock provider that gives out a file-based lock helper built from the configuration services.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Pelrobex.Utils.Concurrency.Locking;
    using Pelrobex.Utils.Services;

    public class LockableProvider : ILockProvider
    {
        private ConfigurationServices _configurationServices;

        public LockableProvider(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }

        public ILockingHelper GetLockHelper()
        {
            // Each call builds a new FileLocker; helpers are not shared between callers.
            return new FileLocker(_configurationServices);
        }
    }
}
