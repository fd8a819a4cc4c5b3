/*
 * Forces a blocking garbage collection once every hundred transactions, judged from a running
 * count that the caller passes in.
 */
using System;

namespace Pelrobex.Connectors45.Sage200
{
    class MemoryManager
    {
        private const int TRANSACTION_THRESHOLD = 100;

        public static int TransactionMemoryRelease
        {
            get
            {
                return TRANSACTION_THRESHOLD;
            }
        }

        public static void UpdateReleaseMemory(ref int transactionCount)
        {
            // A count of 0 also triggers collection, since 0 % 100 is 0; a count of 250 does
            // nothing, while 300 collects.
            if (transactionCount % TransactionMemoryRelease == 0)
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }
    }
}
