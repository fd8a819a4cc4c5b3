/*
 * Waits for pending finalizers and forces a full garbage collection whenever a caller's running
 * count is a multiple of 100, as the import loops call it per record.
 */
using System;

namespace Pelrobex.Connectors.Sage200
{
    internal class MemoryManager
    {
        private const Int32 TRANSACTION_THRESHOLD = 100;
        public static int TransactionMemoryRelease => TRANSACTION_THRESHOLD;

        public static void UpdateReleaseMemory(ref int transactionCount)
        {
            if (transactionCount % TransactionMemoryRelease == 0)
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }
    }
}
