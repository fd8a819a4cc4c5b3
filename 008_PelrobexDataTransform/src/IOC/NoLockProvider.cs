/*
 * Returns the same static NoLock instance from every GetLockHelper call.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using Pelrobex.Utils.Concurrency.Locking;

    internal class NoLockProvider : ILockProvider
    {
        private static NoLock _lockHelper = new NoLock();

        public ILockingHelper GetLockHelper()
        {
            return _lockHelper;
        }
    }
}
