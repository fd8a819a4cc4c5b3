namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// A transaction read by a read strategy, queued with the context (parent record or data root)
    /// it is inserted into.
    /// </summary>
    internal class InsertContext
    {
        public TransactionContext Context { get; set; }
        public Transaction Transaction { get; set; }
    }
}
