/*
 * Holds a batch of transactions as branches, each a parent with its child transactions grouped by
 * relationship, alongside the object description, iterator, tree response and a TransactionContext
 * kept as LastInsert.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using static Pelrobex.Data.Transform.TransactionIterator;
using Pelrobex.Data.Transform;
using Pelrobex.Connectors.Salesforce.Model;

namespace Pelrobex.Connectors.Salesforce.Dataflow.Model
{
    public class TransactionTree
    {
        public DescribeSObjectResultSmall Description { get; set; }
        public TransactionBranch[] Branches { get; set; }
        public CreateTreeResponse Response { get; set; }
        public TransactionIterator Iterator { get; set; }
        public TransactionContext LastInsert { get; set; }



    }

    public class TransactionBranch
    {
        /// <summary>
        /// Starts as an empty dictionary, so children can be added without a null check.
        /// </summary>
        public Dictionary<ChildRelationshipSmall, List<Transaction>> Children { get; set; } = new Dictionary<ChildRelationshipSmall, List<Transaction>>();
        public eTransformErrorAction ErrorAction {get; set; }
        public Transaction Parent { get; set; }
    }

}
