/*
 * Forces a full garbage collection, after first waiting for pending finalizers, each time the
 * running transaction count reaches a multiple of a hundred.
 */
namespace Pelrobex.Connectors45.Sage200
{
    internal class MemoryManager
    {
        private const int TRANSACTION_THRESHOLD = 100;

        public static int TransactionMemoryRelease
        {
            get {
                return TRANSACTION_THRESHOLD;
            }
        }

        public static void UpdateReleaseMemory(ref int transactionCount)
        {
            // Callers increment the count before calling, so counts of 100, 200 and so on trigger
            // a collection.
            if (transactionCount % TransactionMemoryRelease == 0)
            {
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
        }
    }
}
