/*
 * Runs a finalizer wait and a full garbage collection whenever a running count is a multiple of
 * 100, for example after the 100th and 200th imported header.
 */
using System;

namespace Pelrobex.Connectors45.Sage200
{
    class MemoryManager
    {
        private const int TRANSACTION_THRESHOLD = 100;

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
