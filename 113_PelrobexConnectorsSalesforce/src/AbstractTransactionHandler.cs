/*
 * Walks a transaction iterator over one object class and hands each accepted item to the derived
 * class through ProcessParent and ProcessChild. It reads the parent transactions and, when
 * hierarchical, the child transactions under each relationship named in the transform definition.
 * Virtual Before/After hooks bracket every level so subclasses can prepare or flush work around
 * parents and children. OnProcessTransaction filters each item by insert/update mode and counts it
 * toward MaximumTransactions. ContinueIteration is the shared stop flag, cleared by derived
 * classes, the transaction limit, the object limit and hierarchical mode. Child object
 * descriptions come from a static cache shared by every handler instance.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Salesforce
{
    public abstract class AbstractTransactionHandler
    {
        protected const string REFERENCE_ID = "referenceId";

        /// <summary>
        /// Both _hierarchichal and Hierarchichal take the same argument: the property gates the
        /// child walk, and the field ends the walk after the first accepted parent.
        /// </summary>
        protected AbstractTransactionHandler(IForceClient client, eERPUpdateOperation updateOp,
            int maximumTransactions, int maximumObjects, bool hierarchichal)
        {
            _forceClient = client;
            _updateOperation = updateOp;
            _hierarchichal = hierarchichal;
            MaximumTransactions = maximumTransactions;
            MaximumObjects = maximumObjects;
            Hierarchichal = hierarchichal;
            ContinueIteration = true;
        }

        /// <summary>
        /// Captured from the first transaction read and kept for the handler's lifetime; its
        /// RecordIdList supplies the relationship names probed for children.
        /// </summary>
        protected TransformDefinition TransformDef { get; private set; }

        /// <summary>
        /// Counts accepted parents and children across every ProcessState call on this instance; it
        /// is never reset.
        /// </summary>
        public int CurrentTransactionCount { get; private set; } = 0;

        protected int MaximumTransactions { get; }

        protected int MaximumObjects { get; }

        protected bool Hierarchichal { get; }

        protected abstract void ProcessParent(Transaction parent, DescribeSObjectResultSmall description);

        /// <summary>
        /// Checked after each Read; once false, both the parent and child loops end at their next
        /// read.
        /// </summary>
        protected bool ContinueIteration { get; set; }

        protected abstract void ProcessChild(Transaction parent, Transaction child,
            ChildRelationshipSmall relationship, DescribeSObjectResultSmall description);

        /// <summary>
        /// Starts at 1 for the parent class and rises by one per child relationship entered, with
        /// no reset between calls; with MaximumObjects 3, the stop flag is cleared after the second
        /// child relationship finishes.
        /// </summary>
        private int _currentObjectClassCount = 1;
     
        /// <summary>
        ///     This routine is called to perform a generic iteration of a single object class, getting the parents, then the
        ///     children,
        ///     and passing preset information into the derived class for specific processing.
        /// </summary>
        protected TransactionIterator.IteratorState ProcessState(TransactionIterator.IteratorState state,
            DescribeSObjectResultSmall description,ITransformAuditController auditController)
        {
            var iterator = new TransactionIterator(state, Version6Helper.ConfigurationServices);

            BeforeParents(description);
            while (iterator.Read() && ContinueIteration)
            {
                var parent = GetTransaction(iterator, auditController);

                if (OnProcessTransaction(parent))
                {
                    BeforeParent(description);
                    ProcessParent(parent, description);
                    if (Hierarchichal)
                    {
                        // Deal with the children

                        foreach (var record in TransformDef.RecordIdList())
                        {
                            // HasChild and MoveChild step the iterator into the named child
                            // collection, and the inner Read loop then reads child items from it.
                            if (iterator.HasChild(record))
                            {
                                if (iterator.MoveChild(record))
                                {
                                    // Record ids are matched to relationships by relationshipName;
                                    // a name with no matching relationship is skipped, but the
                                    // iterator still moves back.
                                    var relationship = description.childRelationships
                                        .FirstOrDefault(r => r.relationshipName == record);
                                    if (relationship != null)
                                    {
                                        if (ShouldProcessChildRecord(relationship))
                                        {
                                            _currentObjectClassCount++;
                                            BeforeChildren(relationship);
                                            while (iterator.Read() && ContinueIteration)
                                            {
                                                var child = GetTransaction(iterator, auditController);
                                                if (OnProcessTransaction(child))
                                                {
                                                    BeforeChild(relationship);
                                                    var childDescription = GetDescriptionForRelationship(relationship);
                                                    ProcessChild(parent, child, relationship, childDescription);
                                                    AfterChild(relationship);
                                                }
                                            }
                                            AfterChildren(relationship);
                                            // Equality test: the flag is cleared only when the
                                            // count hits MaximumObjects exactly, after this
                                            // relationship's children are done.
                                            if (_currentObjectClassCount == MaximumObjects) ContinueIteration = false;
                                        }
                                    }

                                    // Returns the iterator to the parent level so the outer Read
                                    // advances to the next parent; it runs whenever MoveChild
                                    // succeeded.
                                    iterator.MoveParent();
                                }
                            }
                        }                       
                    }
                    AfterParent();
                    // In hierarchical mode the walk stops once the first accepted parent and its
                    // children have been handled, so one call covers one parent tree.
                    if (_hierarchichal) ContinueIteration = false;           
                }
            }
            AfterParents();
            return iterator.State;
        }
        /// <summary>
        /// Each child object type is described once per process because the cache is static; if two
        /// threads describe the same type at once, TryAdd keeps the first stored result.
        /// </summary>
        private DescribeSObjectResultSmall GetDescriptionForRelationship(ChildRelationshipSmall relationship)
        {
            DescribeSObjectResultSmall description;
            if (_descriptions.TryGetValue(relationship.childSObject, out description))
            {
                return description;
            }
            description = _forceClient.Describe(relationship.childSObject);
            _descriptions.TryAdd(relationship.childSObject, description);
            return description;
        }
        protected virtual bool ShouldProcessTransaction(Transaction transaction)
        {
            // Id must both exist and be set to count as present; insert mode accepts only records
            // without an Id, update mode only records with one, and with both flags every record
            // is accepted.
            var idIsSet = transaction.HasField("Id") && transaction.IsFieldSet("Id");
            if (IsInsert && !idIsSet) return true;
            if (IsUpdate & idIsSet) return true;
            return false;
        }

        private bool IsInsert => (_updateOperation & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert;
        private bool IsUpdate => (_updateOperation & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate;
        
        protected virtual void BeforeParents(DescribeSObjectResultSmall description)
        {
        }

        protected virtual void BeforeParent(DescribeSObjectResultSmall description)
        {
        }
       
        protected virtual bool ShouldProcessChildRecord(ChildRelationshipSmall relationship)
        {
            return true;
        }

        protected virtual void AfterParent()
        {
        }

        protected virtual void AfterParents()
        {
        }

        protected virtual void BeforeChildren(ChildRelationshipSmall recordId = null)
        {
        }

        /// <summary>
        ///     The start for one child
        /// </summary>
        protected virtual void BeforeChild(ChildRelationshipSmall record = null)
        {
        }

        protected virtual void AfterChild(ChildRelationshipSmall relationship = null)
        {
        }

        protected virtual void AfterChildren(ChildRelationshipSmall recordId = null)
        {
        }

        /// <summary>
        /// Overrides must still reach CacheTransformDefinition, or TransformDef stays null and the
        /// child walk throws when Hierarchichal is set.
        /// </summary>
        protected virtual Transaction GetTransaction(TransactionIterator transactionIterator,
            ITransformAuditController auditController)
        {
            var transaction = transactionIterator.Item();
            CacheTransformDefinition(transaction);
            return transaction;
        }

        protected virtual bool OnProcessTransaction(Transaction transaction)
        {
            if (ShouldProcessTransaction(transaction))
            {
                CurrentTransactionCount++;
                // The limit is tested by equality after incrementing, so a MaximumTransactions of
                // zero or less is never reached and sets no stop.
                if (CurrentTransactionCount == MaximumTransactions) ContinueIteration = false;
                return true;
            }

            return false;
        }

        private void CacheTransformDefinition(Transaction transaction)
        {
            if (TransformDef == null)
            {
                TransformDef = transaction.Definition.TransformDefinition;
            }
        }

        private readonly eERPUpdateOperation _updateOperation;
        private readonly bool _hierarchichal;        
        protected readonly IForceClient _forceClient;
        private static readonly ConcurrentDictionary<string, DescribeSObjectResultSmall> _descriptions=new ConcurrentDictionary<string, DescribeSObjectResultSmall>();        
    }
}
