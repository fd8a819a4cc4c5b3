namespace Pelrobex.Utils.Concurrency.Locking
{
    /// <summary>
    /// A job concurrency slot: a run takes one before it starts and gives it back when it ends.
    /// </summary>
    public interface ILockingHelper
    {
        /// <summary>
        /// Takes a slot for the job; false when maxInstances runs of it already hold one.
        /// </summary>
        bool AcquireLock(string jobId, int maxInstances);

        bool ReleaseLock();
    }

    /// <summary>
    /// Locking helper that never refuses: every run gets a slot.
    /// </summary>
    public class NoLock : ILockingHelper
    {
        public bool AcquireLock(string jobId, int maxInstances)
        {
            return true;
        }

        public bool ReleaseLock()
        {
            return true;
        }
    }
}
