/*
 * Pushes transformed records into Salesforce, choosing how to batch them and which message
 * processor to use. Initialise stores the settings, builds a ForceClient and scans the
 * transactions once to learn whether every one of them is an insert. Process then describes the
 * top record's object and asks HierarchyDecider whether child records make the load hierarchical.
 * It splits the iterator into messages, sends each to the processor, completes the processor and
 * waits for it. Initialise must run before Process, which reads the client, iterator and audit
 * controller that Initialise sets.
 */
using Pelrobex.Connectors.Salesforce.Dataflow;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Salesforce
{
    public class PushDataInterop : ITransformProcess
    {
        private TransformDefinition _transformDef;
        private TransactionIterator _iterator;
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOperation;
        private SystemConnectorDTO _system;
        private ITransformAuditController _auditController;
        private ForceClient _client;
        private DescribeSObjectResultSmall _description;
        private bool _hierarchyDecided;
        /// <summary>
        /// Set by CheckHierarchichal inside GetMessages and read afterwards by GetProcessor, so
        /// those two calls must keep that order.
        /// </summary>
        private bool _isHierarchichal;

        private IMessageProcessor _processor = null;

        /// <summary>
        /// The engine's system connector transform creates the connector with these arguments, then hands it the
        /// records and the audit controller in Process.
        /// </summary>
        public PushDataInterop(TransformDefinition transformDef, SystemConnectorDTO system, bool designMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation)
        {
            // Only stores the settings; the iterator, audit controller and client are set up
            // later, when Process calls Initialise.
            _transformDef = transformDef;
            _system = system;
            _errAction = errAction;
            _updateOperation = updateOperation;
        }

        internal PushDataInterop()
        {
        }

        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            // Design mode is passed as false, and each Process call builds a new ForceClient and
            // repeats the insert scan.
            Initialise(_transformDef, iterator, false, _errAction, _updateOperation, _system, auditController);
            Process();
        }

        public void Initialise(TransformDefinition transformDef, TransactionIterator iterator, bool designMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation, SystemConnectorDTO system, ITransformAuditController auditController)
        {
            _transformDef = transformDef;
            _iterator = iterator;
            _errAction = errAction;
            _updateOperation = updateOperation;
            _system = system;
            _auditController = auditController;
            _client = new ForceClient(_system);
            // Needs _iterator and _transformDef assigned above, because the scan reads the
            // iterator's state and the definition's record id list.
            CheckForUpdates();
        }

        internal void Initialise(TransformDefinition transformDef, TransactionIterator iterator, bool designMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation, SystemConnectorDTO system, ITransformAuditController auditController, IMessageProcessor processor) {
            Initialise(transformDef, iterator, designMode, errAction, updateOperation, system, auditController);
            this._processor = processor;
        }

        /// <summary>
        /// Runs ProcessAsync on a thread-pool thread and blocks until it ends; GetResult rethrows
        /// the task's exception itself rather than an AggregateException.
        /// </summary>
        public void Process() => System.Threading.Tasks.Task.Run(async () => await ProcessAsync()).GetAwaiter().GetResult();

        private async Task ProcessAsync() {
            // The description must be loaded before GetMessages, because CheckHierarchichal passes
            // it to HierarchyDecider.
            _description = _client.Describe(_transformDef.TopRecordDefinition.RecordId);
            Messages<Dataflow.Model.BaseMessage> messages = GetMessages(_description);
            _processor = GetProcessor(_client);
            foreach (var message in messages) {
                await _processor.SendAsync(message);
            }
            // Complete signals that no more messages follow, and awaiting Completion keeps Process
            // from returning before the processor has finished.
            _processor.Complete();
            await _processor.Completion;
        }

        private Messages<Dataflow.Model.BaseMessage> GetMessages(DescribeSObjectResultSmall description)
        {
            CheckHierarchichal();
            // Insert-only loads that continue past errors get 200 when flat and 1 when
            // hierarchical; any other load gets 25 when flat and 1 when hierarchical. Example: a
            // flat load with one record whose Id is set reaches the last branch and gets 25.
            if (!_isHierarchichal && HasNoUpdates && _errAction == eTransformErrorAction.eTransformErrorActionContinue)
            {
                return new Messages<Dataflow.Model.BaseMessage>(_iterator, description, 200);
            }
            else if (_isHierarchichal && HasNoUpdates && _errAction == eTransformErrorAction.eTransformErrorActionContinue)
            {
                return new Messages<Dataflow.Model.BaseMessage>(_iterator, description, 1);
            }
            else
            {
                return new Messages<Dataflow.Model.BaseMessage>(_iterator, description, _isHierarchichal ? 1 : 25);
            }
        }

        private IMessageProcessor GetProcessor(IForceClient client)
        {
            // Repeats the branch test in GetMessages, so the flat tree processor is paired with
            // 200, the hierarchical tree processor with 1, and the composite processor with the
            // remaining cases.
            if (!_isHierarchichal && HasNoUpdates && _errAction == eTransformErrorAction.eTransformErrorActionContinue)
            {
                return new TreeProcessorFlat(client, _updateOperation, _transformDef, _auditController);
            }
            else if (_isHierarchichal && HasNoUpdates && _errAction == eTransformErrorAction.eTransformErrorActionContinue)
            {
                return new TreeProcessorHierarchical(client, _transformDef, _auditController, _updateOperation);
            }
            else
            {
                return new CompositeProcessor(client, _transformDef, _auditController, _updateOperation, _isHierarchichal);
            }
        }

        /// <summary>
        /// True only when CheckForUpdates found no transaction that IsInsert rejects, which
        /// includes the case of no transactions at all.
        /// </summary>
        private bool HasNoUpdates { get; set; }

        private void CheckForUpdates()
        {
            // Builds its own iterator from the shared state instead of reading through _iterator.
            TransactionIterator iterator = new TransactionIterator(this._iterator.State, Version6Helper.ConfigurationServices);

            if (!iterator.EOF)
            {
                while (iterator.Read())
                {
                    Transaction parent = iterator.Item();

                    // The first parent or child that is not an insert ends the scan with
                    // HasNoUpdates false.
                    if (!IsInsert(parent))
                    {
                        HasNoUpdates = false;
                        return;
                    }

                    // Children are checked under every record id of the definition, and MoveParent
                    // returns to the parent level before the next reference is tried.
                    foreach (string reference in _transformDef.RecordIdList())
                    {
                        if (iterator.MoveChild(reference))
                        {
                            while (iterator.Read())
                            {
                                Transaction child = iterator.Item();
                                if (!IsInsert(child))
                                {
                                    HasNoUpdates = false;
                                    return;
                                }
                            }
                            iterator.MoveParent();
                        }
                    }
                }
            }

            HasNoUpdates = true;
        }

        private bool IsInsert(Transaction transaction)
        {
            // Without the eInsert flag nothing counts as an insert, so any load with at least one
            // record gets HasNoUpdates false.
            if (!((_updateOperation & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert))
            {
                return false;
            }

            // A record counts as an insert when it has no Id field or its Id is not set.
            return !transaction.HasField("Id") || !transaction.IsFieldSet("Id");
        }

        private void CheckHierarchichal()
        {
            // A top record with no child definitions is treated as flat without consulting
            // Salesforce.
            if (_transformDef.TopRecordDefinition.ChildrenRecords.Count == 0)
            {
                _isHierarchichal = false;
            }
            else
            {
                // Otherwise HierarchyDecider inspects the actual records together with the object
                // description, and its verdict is kept.
                HierarchyDecider decider = new HierarchyDecider(_client, int.MaxValue, int.MaxValue, true);
                decider.Process(_iterator.State, _description, _auditController);
                _isHierarchichal = decider.IsHierarchichal;
            }
        }
    }
}
