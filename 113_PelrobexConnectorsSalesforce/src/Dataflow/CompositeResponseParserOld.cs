/*
 * Reads a composite response and applies each sub-response to the transaction whose referenceId
 * attribute matches it. A 201 is audited as an insert and writes the returned Id back into an
 * empty Id field. A 204 is audited as an update, and any non-2xx status is audited as an error. A
 * reply holding a single sub-response with no referenceId is treated as a failure of the whole
 * request and charged to every remaining record. One instance counts the transactions it handles,
 * up to 25. Process returns true only when that cap is hit while reading child records.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelrobex.Log;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class CompositeResponseParserOld
    {
        private const string REFERENCE_ID = "referenceId";
        /// <summary>
        /// The count is an instance field that Process never resets. Repeated calls on one instance
        /// share the same 25-transaction budget.
        /// </summary>
        private const int MAXIMUM_TRANSACTION_COUNT = 25;
        
        private TransformDefinition _transformDef;
        private ITransformAuditController _auditController;
        private bool _hierarchichal;
        private eTransformErrorAction _errAction;

        private int _currentTransactionCount = 0;
        
        public CompositeResponseParserOld(
            TransformDefinition transformDef,
            ITransformAuditController auditController,
            bool hierarchichal = false)
        {
            _transformDef = transformDef;
            _auditController = auditController;
            _hierarchichal = hierarchichal;
            _errAction = transformDef.AuditDefinition.ErrorAction;
        }

        /// <summary>
        /// Returns true only when the cap is reached among children, and then the iterator is left
        /// on the child level. All other exits return false, including reaching the cap at a
        /// parent.
        /// </summary>
        internal bool Process(TransactionIterator.IteratorState state, CompositeResponseRoot  responses)
        {    
            TransactionIterator iterator = new TransactionIterator(state, Version6Helper.ConfigurationServices);
            
            // Example: a request-level failure comes back as one entry with referenceId null. That
            // case skips per-record matching and errors every record.
            if(responses.compositeResponse.Count() == 1)
            {
                CompositeResponse global = responses.compositeResponse.FirstOrDefault();

                if(global != null && global.referenceId == null)
                {
                    HandleGlobalError(iterator, global);
                    return false;
                }
            }

            while(iterator.Read())
            {
                if(_currentTransactionCount >= MAXIMUM_TRANSACTION_COUNT)
                {
                    return false;
                }

                Transaction transaction = iterator.Item();

                _currentTransactionCount++;

                string id = ProcessTransaction(transaction, responses);

                // For each relationship name, the iterator descends into that child set, handles
                // each child against the same response list, and then returns to the parent before
                // the next relationship.
                foreach(string relationship in _transformDef.RecordIdList())
                {
                    if(iterator.MoveChild(relationship))
                    {
                        while (iterator.Read())
                        {
                            if(_currentTransactionCount >= MAXIMUM_TRANSACTION_COUNT)
                            {
                                return true;
                            }

                            Transaction child = iterator.Item();

                            _currentTransactionCount++;

                            ProcessTransaction(child, responses);
                        }
                        
                        iterator.MoveParent();
                    }
                   
                }

                // In hierarchical mode only the first parent and its children are handled per
                // call.
                if(_hierarchichal)
                {
                    return false;
                }
            }
            
            return false;
        }

        private string ProcessTransaction(Transaction transaction, CompositeResponseRoot responses)
        {
            string referenceId = transaction.GetTransactionAttribute(REFERENCE_ID).ToString();

            _auditController.WriteTrace(
                    transaction.Definition.TransformDefinition.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    $"ReferenceId: {referenceId.ToString()}");

            // SingleOrDefault throws if two sub-responses share a referenceId. A missing match
            // raises the not-found exception below.
            CompositeResponse response = responses.compositeResponse
                .SingleOrDefault(r => r.referenceId == referenceId);

            if(response == null)
            {
                throw new SalesforceException(SalesforceRsrc.EXCEPTION_RESULT_NOT_FOUND, "", "");
            }

            // Any 2xx status goes to the success path. Everything else is audited as a failure and
            // yields an empty id.
            if(response.httpStatusCode >= 200 && response.httpStatusCode <= 299)
            {
                return ProcessSuccess(transaction, response);
            }
            else
            {
                ProcessFailure(transaction, response);
                return string.Empty;
            }
        }
        
        private string ProcessSuccess(Transaction transaction, CompositeResponse response)
        {

            // Only 201 and 204 are handled. Example: a 200 reply skips both branches and reaches
            // the "Unhandled status code 200" exception below.
            if(response.httpStatusCode == 201 || response.httpStatusCode == 204)
            {
                SuccessBody success = response.httpStatusCode == 201
                    ? JsonConvert.DeserializeObject<SuccessBody>(response.body.ToString())
                    : null;
                
                if(response.httpStatusCode == 201)
                {
                    _auditController.OnInsert(transaction.Definition.TransformDefinition.TransformId, transaction);
                    
                    SetField(transaction, "Id", success.id);

                    return success.id;
                }
                else if(response.httpStatusCode == 204)
                {
                    _auditController.OnUpdate(transaction.Definition.TransformDefinition.TransformId, transaction);
                    return string.Empty;
                }
            }
            
            throw new SalesforceException($"Unhandled status code {response.httpStatusCode} : {response.body}", "", "");
        }

        /// <summary>
        /// Writes only when the field exists and is still unset, so an Id the record already
        /// carries is never overwritten.
        /// </summary>
        private void SetField(Transaction transaction, string field, string value)
        {
            if(transaction.HasField(field) && !transaction.IsFieldSet(field))
            {
                transaction.SetFieldValue(field, value, true);
            }
        }

        private void HandleGlobalError(TransactionIterator iterator, CompositeResponse response)
        {
            // Only the first error in the body is used. An empty error list makes body[0] throw.
            List<ErrorBody> body = JsonConvert.DeserializeObject<List<ErrorBody>>(response.body.ToString());
            List<ErrorEntry> errors = GetErrors(body[0]);

            while(iterator.Read())
            {
                Transaction transaction = iterator.Item();
                _auditController.OnError(_transformDef.TransformId, errors, transaction);
            }
        }

        private void ProcessFailure(Transaction transaction, CompositeResponse response)
        {
            List<ErrorBody> body = JsonConvert.DeserializeObject<List<ErrorBody>>(response.body.ToString());
            List<ErrorEntry> errors = GetErrors(body[0]);

            _auditController.OnError(_transformDef.TransformId, errors, transaction);

            // Under Abort the error is audited first, then the first reason is thrown, which stops
            // processing of the remaining records.
            if(_errAction == eTransformErrorAction.eTransformErrorActionAbort)
            {
                throw new SalesforceException(errors.First().ErrorReason, "", "");
            }
        }

        /// <summary>
        /// Wraps one error body into a one-entry list, mapping its message to the reason and its
        /// errorCode to the result code.
        /// </summary>
        private List<ErrorEntry> GetErrors(ErrorBody body)
        {
            List<ErrorEntry> response = new List<ErrorEntry>();
            ErrorEntry entry = new ErrorEntry();

            entry.ErrorReason = body.message;
            entry.ResultCode = body.errorCode;

            response.Add(entry);

            return response;
        }
    }
}
