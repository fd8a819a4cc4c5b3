using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Salesforce.Datafow.Model
{
    /// <summary>
    /// A tree of related SObject Transactions.
    /// </summary>
    /// <remarks>
    /// We have one parent transaction with multiple children via the same relationship;
    /// To be split into its own class once hierarchical transactions are built.
    /// </remarks>
    public class TransactionTree 
    {
        /// <summary>
        /// Holds one batch together with its response, iterator and last insert context.
        /// </summary>
        public DescribeSObjectResultSmall Description { get; set; }
        public TransactionBranch[] Branches { get; set; }
        public CreateTreeResponse Response { get; set; }
        public TransactionIterator Iterator { get; set; }
        public TransactionContext LastInsert { get; set; }
    }
}
