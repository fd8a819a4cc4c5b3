/*
 * Groups one parent transaction with its child transactions, listed per child relationship, plus
 * an error action for the group.
 */
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Datafow.Model
{
    public class TransactionBranch
    {
        /// <summary>
        /// Keys match by reference, since ChildRelationshipSmall overrides only ToString.
        /// </summary>
        public Dictionary<ChildRelationshipSmall, List<Transaction>> Children { get; set; } = new Dictionary<ChildRelationshipSmall, List<Transaction>>();
        public eTransformErrorAction ErrorAction { get; set; }
        public Transaction Parent { get; set; }
    }
}
