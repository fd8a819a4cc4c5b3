namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// Base lock class
    /// </summary>
    public abstract class BaseLock : System.IDisposable
    {
        /// <summary>
        /// The lock
        /// </summary>
        protected System.Threading.ReaderWriterLockSlim _Locks;

        /// <summary>
        /// Dispose of the lock
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Construct the lock class
        /// </summary>
        /// <param name="locks">The lock</param>
        public BaseLock(System.Threading.ReaderWriterLockSlim locks)
        {
            // Keeps the caller's lock instead of creating one, so helpers sharing it coordinate
            // with each other; null is not rejected here.
            this._Locks = locks;
        }
    }
}
