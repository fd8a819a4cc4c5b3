using System.Threading;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// Creates the locks that <see cref="ReadLock"/> and <see cref="WriteLock"/> take for the length of a using block.
    /// </summary>
    public static class Locks
    {
        public static ReaderWriterLockSlim GetLockInstance(LockRecursionPolicy recursionPolicy)
        {
            return new ReaderWriterLockSlim(recursionPolicy);
        }
    }

    /// <summary>
    /// Holds the lock in upgradeable read mode, so a <see cref="WriteLock"/> can be taken inside it.
    /// </summary>
    public class ReadLock : BaseLock
    {
        public ReadLock(ReaderWriterLockSlim locks) : base(locks)
        {
            _Locks.EnterUpgradeableReadLock();
        }

        public override void Dispose()
        {
            _Locks.ExitUpgradeableReadLock();
        }
    }

    public class WriteLock : BaseLock
    {
        public WriteLock(ReaderWriterLockSlim locks) : base(locks)
        {
            _Locks.EnterWriteLock();
        }

        public override void Dispose()
        {
            _Locks.ExitWriteLock();
        }
    }
}
