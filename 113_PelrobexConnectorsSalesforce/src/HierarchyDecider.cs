/*
 * Probes a transaction stream to learn whether any accepted parent has an accepted child under a
 * relationship of the described object. It runs the base walk with eUpdateInsert and does nothing
 * with parents. On the first child it sets IsHierarchichal and stops the walk. Process therefore
 * returns true once a child is reached and false otherwise. Child descriptions are fetched into an
 * instance dictionary as relationships are entered.
 */
using System.Collections.Generic;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Salesforce
{
    public class HierarchyDecider : AbstractTransactionHandler
    {
        public HierarchyDecider(IForceClient client, int maximumTransactions, int maximumObjects, bool hierarchichal)
            : base(client, eERPUpdateOperation.eUpdateInsert, maximumTransactions, maximumObjects, hierarchichal)
        {
           
            _descriptions = new Dictionary<string, DescribeSObjectResultSmall>();
            _relationships = new Dictionary<string, ChildRelationshipSmall>();
        }

        public bool IsHierarchichal { get; set; } = false;
        public bool Process(TransactionIterator.IteratorState state,DescribeSObjectResultSmall description,
            ITransformAuditController auditController)
        {
            _description = description;
            // Dictionary.Add throws if this object name is already stored, so an instance accepts
            // one Process call per object name.
            _descriptions.Add(description.name, description);
            ProcessState(state, description,auditController);
            return IsHierarchichal;
        }

        protected override void ProcessChild(Transaction parent, Transaction child,
            ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
        {
            IsHierarchichal = true;
            ContinueIteration = false;
        }

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {           
        }

        protected override bool ShouldProcessChildRecord(ChildRelationshipSmall relationship)
        {
            if (!_descriptions.ContainsKey(relationship.childSObject))
            {
                _descriptions.Add(relationship.childSObject, _forceClient.Describe(relationship.childSObject));
            }
            _relationship = relationship;
            return true;
        }

        private readonly Dictionary<string, ChildRelationshipSmall> _relationships;
        private readonly Dictionary<string, DescribeSObjectResultSmall> _descriptions;
        private DescribeSObjectResultSmall _description;
        private ChildRelationshipSmall _relationship;
      
       
    }
}
