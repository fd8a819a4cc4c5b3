/*
 * Matches each transaction of a batch against the Salesforce composite API response and records
 * the outcome through the audit controller. Process first checks for a response that holds only
 * one entry with no reference id, and reports that entry's error against every transaction in the
 * batch. It then stores the responses and calls ProcessState. The ProcessParent and ProcessChild
 * overrides send each transaction they receive to ProcessTransaction. ProcessTransaction looks up
 * the sub-response by reference id and hands it to success handling, which writes a returned id
 * back into the record, or to failure handling, which audits the error and can abort the run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Newtonsoft.Json;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class CompositeResponseParser : AbstractTransactionHandler
    {
        // Maximum transaction count for a single call to the composite API
        private const int MAXIMUM_TRANSACTION_COUNT = 25;
        private readonly TransformDefinition _transformDef;
        private readonly ITransformAuditController _auditController;
        private readonly eTransformErrorAction _errAction;
        private CompositeResponseRoot _responses;

        /// <summary>
        /// Passes 25 as the transaction limit per composite call and int.MaxValue as the object
        /// limit, so only the transaction count bounds a batch.
        /// </summary>
        public CompositeResponseParser(IForceClient client, TransformDefinition transformDef, eERPUpdateOperation updateOperation, ITransformAuditController auditController, bool hierarchichal)
            : base(client, updateOperation, MAXIMUM_TRANSACTION_COUNT, int.MaxValue, hierarchichal)
        {
            _transformDef = transformDef;
            _auditController = auditController;
            // The error action is read once here and decides later whether a failed record stops
            // the run or is only audited.
            _errAction = transformDef.AuditDefinition.ErrorAction;
        }

        /// <summary>
        /// Must run before any ProcessParent or ProcessChild callback, because those read
        /// _responses, which is set here.
        /// </summary>
        internal void Process(TransactionIterator.IteratorState state, DescribeSObjectResultSmall description, CompositeResponseRoot responses)
        {
            // A lone entry with a null referenceId cannot belong to any one transaction, so it is
            // treated as a batch-wide error.
            if (responses.compositeResponse.Count() == 1)
            {
                var response = responses.compositeResponse.FirstOrDefault();
                if (response != null && response.referenceId == null)
                {
                    HandleGlobalError(state, response);
                }
            }
            _responses = responses;
            // Processing still continues after a global error, and each transaction is then
            // matched by its reference id.
            ProcessState(state, description, _auditController);
        }

        /// <summary>
        /// Returns the created record id for a successful insert and an empty string in every other
        /// case. Both callers below discard the value.
        /// </summary>
        private string ProcessTransaction(Transaction transaction)
        {
            string referenceId = transaction.GetTransactionAttribute(REFERENCE_ID).ToString();

            if (!string.IsNullOrWhiteSpace(referenceId))
            {
                // SingleOrDefault throws if two entries share the same referenceId. A transaction
                // with no matching entry produces no audit event.
                var response = _responses.compositeResponse.SingleOrDefault(r => r.referenceId == referenceId);
                if (response == null)
                {
                    return string.Empty;
                }
                // Any 2xx status counts as success. For example, 201 goes to ProcessSuccess and
                // 400 goes to ProcessFailure.
                if (response.httpStatusCode >= 200 && response.httpStatusCode <= 299)
                {
                    return ProcessSuccess(transaction, response);
                }
                else
                {
                    ProcessFailure(transaction, response);
                }
            }
            return string.Empty;
        }

        private void ProcessFailure(Transaction transaction, CompositeResponse response)
        {
            // The body is parsed as a list of error objects, and only the first one is turned into
            // an audit entry.
            var bodies = JsonConvert.DeserializeObject<List<ErrorBody>>(response.body.ToString());
            var errors = GetErrors(bodies[ 0 ]);
            _auditController.OnError(_transformDef.TransformId, errors, transaction);
            // The error is audited before the exception is thrown, so even an aborting record is
            // recorded.
            if (_errAction == eTransformErrorAction.eTransformErrorActionAbort)
            {
                throw new SalesforceException(errors.First().ErrorReason, string.Empty, string.Empty);
            }
        }

        private string ProcessSuccess(Transaction transaction, CompositeResponse response)
        {
            // Only 201 (created) and 204 (updated) are accepted. Other 2xx codes, such as 200,
            // fall through to the unhandled-status exception at the end.
            if (response.httpStatusCode == 201 || response.httpStatusCode == 204)
            {
                if (response.httpStatusCode == 201)
                {
                    // id will be present if this was a create operation, otherwise the 
                    // response body will be null!
                    if (response.body != null)
                    {
                        var body = JsonConvert.DeserializeObject<SuccessBody>(response.body.ToString());
                        // only raise insert event if the status code is 201 and not 204
                        _auditController.OnInsert(transaction.Definition.TransformDefinition.TransformId, transaction);
                        // The returned id is written only into an Id field that exists and is
                        // still unset.
                        SetField(transaction, "Id", body.id);
                        return body.id;
                    }
                    else
                    {
                        throw new SalesforceException("The response from Salesforce contained no body.", string.Empty, string.Empty);
                    }
                }
                if (response.httpStatusCode == 204)
                {
                    // status code 204 provided for update
                    _auditController.OnUpdate(transaction.Definition.TransformDefinition.TransformId, transaction);
                    return string.Empty;
                }
            }
            throw new SalesforceException($"Unhandled status code {response.httpStatusCode} : {response.body}", string.Empty, string.Empty);
        }

        /// <summary>
        /// Does nothing if the transaction lacks the field or already holds a value for it, so an
        /// existing value is never overwritten.
        /// </summary>
        private void SetField(Transaction transaction, string field, string value)
        {
            if (transaction.HasField(field) && !transaction.IsFieldSet(field))
            {
                transaction.SetFieldValue(field, value, true);
            }
        }

        private void HandleGlobalError(TransactionIterator.IteratorState state, CompositeResponse response)
        {
            // Creates a fresh iterator over the saved state, so every transaction in the batch is
            // visited and given the same error list.
            var trans = new TransactionIterator(state, Version6Helper.ConfigurationServices);
            var bodies = JsonConvert.DeserializeObject<List<ErrorBody>>(response.body.ToString());
            var errors = GetErrors(bodies[ 0 ]);
            while (trans.Read())
            {
                var transaction = trans.Item();
                _auditController.OnError(_transformDef.TransformId, errors, transaction);
            }
        }

        /// <summary>
        /// Always returns a list with exactly one entry, built from the message and error code of
        /// the given body.
        /// </summary>
        private List<ErrorEntry> GetErrors(ErrorBody body)
        {
            var errors = new List<ErrorEntry>();
            var error = new ErrorEntry();
            error.ErrorReason = body.message;
            error.ResultCode = body.errorCode;
            errors.Add(error);

            // The response could contain more detailed error information with individully sent fields, 
            // however, we can only audit the entire record.
            return errors;
        }

        /// <summary>
        /// Parents and children go through the same reference-id lookup. The relationship and
        /// description are not used here.
        /// </summary>
        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
        {
            ProcessTransaction(parent);
        }

        protected override void ProcessChild(Transaction parent, Transaction child, ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
        {
            ProcessTransaction(child);
        }
    }
}
