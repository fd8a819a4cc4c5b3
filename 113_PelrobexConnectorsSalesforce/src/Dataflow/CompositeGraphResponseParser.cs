/*
 * Matches a composite graph response back to the transaction tree it was built from, pairing each
 * transaction with the subrequest result that has the same reference id. A first result without a
 * reference id is treated as a request-wide error, and every transaction of the batch is audited
 * with it. Results in the range 200 to 299 are audited as insert (201, which also fills an empty
 * Id field), update or delete (204). Other results are audited as errors, and under Abort the
 * stored exception is thrown once the current parent tree has been walked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Log.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using TransactionIterator = Pelrobex.Data.Transform.TransactionIterator;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    public class CompositeGraphResponseParser : AbstractTransactionHandler
    {
        private const int MAXIMUM_TRANSACTION_COUNT = 500;

        private static string DELETE_FIELD = GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN;
        
        private readonly TransformDefinition _transformDef;
        private readonly ITransformAuditController _auditController;
        private readonly eTransformErrorAction _errAction;
        private readonly bool _hasDelete;

        private CompositeResponseRoot _responses;
        private Exception _firstException;

        public CompositeGraphResponseParser(IForceClient client,
            TransformDefinition transformDef,
            eERPUpdateOperation updateOperation,
            ITransformAuditController auditController,
            bool hierarchichal)
                : base(client, updateOperation, MAXIMUM_TRANSACTION_COUNT,
                    int.MaxValue,hierarchichal)
        {
            _transformDef = transformDef;
            _auditController = auditController;
            _errAction = transformDef.AuditDefinition.ErrorAction;
            // Bit test, so any operation that includes the eDelete flag lets 204 replies count as
            // deletes.
            _hasDelete = (updateOperation & eERPUpdateOperation.eDelete) ==
                         eERPUpdateOperation.eDelete;
        }

        internal void Process(TransactionIterator.IteratorState state,
            DescribeSObjectResultSmall description, CompositeGraphResponse response)
        {
            // Only the first graph is examined, matching the single graph "1" that the writer
            // produces.
            if (response.graphs.Count > 0 && response.graphs[0].graphResponse.compositeResponse.Count > 0)
            {
                var top = response.graphs[0].graphResponse.compositeResponse.FirstOrDefault();
                if (top != null && top.referenceId == null)
                {
                    HandleGlobalError(state, top);
                }
            }
            // graphs[0] is read unconditionally, so at least one graph must be present.
            _responses = response.graphs[0].graphResponse;
            ProcessState(state, description, _auditController);
        }

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
            => ProcessTransaction(parent);

        protected override void ProcessChild(Transaction parent, Transaction child,
            ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
            => ProcessTransaction(child);

        /// <summary>
        /// Clearing the field per parent keeps a failure in one tree from aborting the next.
        /// </summary>
        protected override void BeforeParent(DescribeSObjectResultSmall description)
        {
            _firstException = null;
        }
        /// <summary>
        /// Throwing after the tree rather than at the failure lets every sibling record be audited
        /// first. Each failure overwrites the field, so the exception thrown is the most recent one
        /// in the tree.
        /// </summary>
        protected override void AfterParent()
        {
            if (_firstException != null)
            {
                throw _firstException;
            }
        }

        /// <summary>
        /// Transactions with a blank reference id, or without a matching result, are skipped.
        /// SingleOrDefault throws if two results share a reference id.
        /// </summary>
        private string ProcessTransaction(Transaction transaction)
        {
            string referenceId = transaction.GetTransactionAttribute(REFERENCE_ID).ToString();
            if (!string.IsNullOrWhiteSpace(referenceId))
            {
                var response = _responses.compositeResponse
                    .SingleOrDefault(r => r.referenceId == referenceId);

                if (response == null)
                {
                    return string.Empty;
                }

                if (response.httpStatusCode >= 200 && response.httpStatusCode <= 299)
                {
                    return ProcessSuccess(transaction, response);
                }

                ProcessFailure(transaction, response);
            }
            return string.Empty;
        }

        private void ProcessFailure(Transaction transaction, CompositeResponse response)
        {
            var errorBody = GetBody<List<ErrorBody>>(response);

            var body = errorBody.FirstOrDefault();

            // isParent is true when the transaction has a parent record. Halted-processing errors
            // are therefore reported only on top-level transactions, and children skip them.
            if (body?.errorCode == "PROCESSING_HALTED")
            {
                //only report this error at the top level
                bool isParent = transaction.Definition.ParentRecord != null;
                if (isParent)
                {
                    return;
                }
            }

            List<ErrorEntry> errors = GetErrors(body);
            _auditController.OnError(_transformDef.TransformId, errors, transaction);

            if (_errAction == eTransformErrorAction.eTransformErrorActionAbort)
            {
                // Stored rather than thrown; AfterParent raises it after the tree is walked.
                _firstException = new SalesforceException(errors.First().ErrorReason);
            }
        }

        /// <summary>
        /// Only 201 and 204 are handled. Any other 2xx code, such as 200, throws "Unhandled status
        /// code 200 : ..." with the raw body.
        /// </summary>
        private string ProcessSuccess(Transaction transaction, CompositeResponse response)
        {
            switch (response.httpStatusCode)
            {
                case 201:
                    if (response.body != null)
                    {
                        var body = GetBody<SuccessBody>(response);
                        _auditController.OnInsert(transaction.Definition.TransformDefinition.TransformId, transaction);
                        SetField(transaction, "Id", body.id);
                        return body.id;
                    }
                    else
                    {
                        throw new SalesforceException("The response from Salesforce contained no body.");
                    }
                case 204:
                    if (IsDelete(transaction))
                    {
                        _auditController.OnDelete(transaction.Definition.TransformDefinition.TransformId, transaction);
                    }
                    else
                    {
                        _auditController.OnUpdate(transaction.Definition.TransformDefinition.TransformId, transaction);
                    }
                    return string.Empty;
                default:
                    throw new SalesforceException(string.Format("Unhandled status code {0} : {1}",
                        response.httpStatusCode, response.body));
            }
        }

        /// <summary>
        /// Uses the body as is when it is already a T. Otherwise its string form is parsed as JSON
        /// into T.
        /// </summary>
        private static T GetBody<T>(CompositeResponse response)
        {
            T body = default;
            switch (response.body)
            {
                case T _:
                    body = (T)response.body;
                    break;
                default:
                    return JsonConvert.DeserializeObject<T>(response.body.ToString());
            }

            return body;
        }

        private void SetField(Transaction transaction, string field, string value)
        {
            // Fills the field only when it exists and is unset, so a value already on the
            // transaction is never overwritten.
            if (transaction.HasField(field) && !transaction.IsFieldSet(field))
            {
                transaction.SetFieldValue(field, value, true);
            }
        }

        private bool IsDelete(Transaction transaction)
            => _hasDelete && transaction.HasField(DELETE_FIELD) &&
               transaction.IsFieldSet(DELETE_FIELD) && transaction.GetValue<bool>(DELETE_FIELD);

        /// <summary>
        /// Walks the whole batch with a new iterator and attaches the first error body to every
        /// transaction.
        /// </summary>
        private void HandleGlobalError(TransactionIterator.IteratorState state, CompositeResponse response)
        {
            var iter = new TransactionIterator(state, Version6Helper.ConfigurationServices);
            var body = JsonConvert.DeserializeObject<List<ErrorBody>>(response.body.ToString());
            List<ErrorEntry> errors = GetErrors(body[0]);

            while (iter.Read())
            {
                var transaction = iter.Item();
                _auditController.OnError(_transformDef.TransformId, errors, transaction);
            }
        }

        private List<ErrorEntry> GetErrors(ErrorBody body)
            => new List<ErrorEntry>
            {
                new ErrorEntry
                {
                    ErrorReason = body.message,
                    ResultCode = body.errorCode
                }
            };
    }
}
