/*
 * Reads a Salesforce tree-create response back onto the transactions that produced it. Process
 * stores the response and hands the iterator state to the base class's ProcessState. The parent
 * and child overrides both match a transaction to its result by reference id. A matched result
 * with errors is either thrown or passed to the audit controller, depending on the transform's
 * error action. A result with no errors records an insert and stores the returned Id on the
 * transaction.
 */
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;
using Pelrobex.Resources;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class TreeResponseParser : AbstractTransactionHandler
    {
        /// <summary>
        /// Passed to the base constructor along with eUpdateInsert and int.MaxValue.
        /// </summary>
        private const int MAXIMUM_TRANSACTION_COUNT = 200;
        /// <summary>
        /// Holds the response for the current Process call only; each call replaces the previous
        /// one.
        /// </summary>
        private CreateTreeResponse _response;
        private readonly TransformDefinition _transformDef;
        private readonly Pelrobex.Data.Transform.ITransformAuditController _auditController;
        private readonly DescribeSObjectResultSmall _description;
        private readonly bool _hierarchichal;

        public TreeResponseParser(IForceClient client, TransformDefinition transformDef, ITransformAuditController auditController,
                                 DescribeSObjectResultSmall description, bool hierarchichal)
                                 : base(client, eERPUpdateOperation.eUpdateInsert, MAXIMUM_TRANSACTION_COUNT, int.MaxValue, hierarchichal)
        {
            _transformDef = transformDef;
            _auditController = auditController;
            _description = description;
            _hierarchichal = hierarchichal;
        }

        internal void Process(TransactionIterator.IteratorState state, CreateTreeResponse response)
        {
            // The overrides read _response rather than take it as a parameter, so it is stored
            // before ProcessState is handed the state.
            _response = response;
            ProcessState(state, _description, _auditController);

        }

        protected override void ProcessParent(Transaction parent, DescribeSObjectResultSmall description)
            => ProcessTransaction(parent);

        protected override void ProcessChild(Transaction parent, Transaction child, ChildRelationshipSmall relationship, DescribeSObjectResultSmall description)
            => ProcessTransaction(child);

        private void ProcessTransaction(Transaction transaction)
        {
            // Passing false means a transaction with no matching result is skipped instead of
            // raising an exception.
            var result = GetResult(_response, transaction, false);

            if (result == null)
                return;


            var errors = GetErrors(result);

            if (errors.Count > 0)
            {
                ProcessError(transaction, errors);
            }
            else
            {
                ProcessSuccess(transaction, result);
            }

        }

        private void ProcessError(Transaction transaction, List<ErrorEntry> errors)
        {
            // Abort throws using only the first error's reason, while reject-record passes every
            // error to the audit controller. Any other error action leaves the error unrecorded.
            if (_transformDef.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
            {
                ErrorEntry error = errors[0];
                throw new SalesforceException(error.ErrorReason, "", "");
            }
            else if (_transformDef.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionRejectRecord)
            {
                _auditController.OnError(_transformDef.TransformId, errors, transaction);
            }

        }

        private void ProcessSuccess(Transaction transaction, Result result)
        {
            //Set the field ID on the transaction
            SetIdField(transaction, result.id);
        }

        /// <summary>
        /// A null errors collection yields an empty list, which the caller treats as success.
        /// </summary>
        private List<ErrorEntry> GetErrors(Result result)
        {
            List<ErrorEntry> errors = new List<ErrorEntry>();

            if (result.errors != null)
            {
                foreach (Error error in result.errors)
                {
                    ErrorEntry entry = new ErrorEntry();
                    entry.ErrorReason = error.message;
                    entry.ResultCode = error.statusCode;
                    errors.Add(entry);
                }
            }

            return errors;
        }

        private Result GetResult(CreateTreeResponse response, Transaction transaction, bool mustReturn = true)
        {
            //Find the result that relates to the transaction
            Result errSource = response.results.SingleOrDefault(r => r.referenceId == transaction.GetTransactionAttribute(REFERENCE_ID).ToString());

            if (errSource == null)
            {
                if (mustReturn)
                {
                    throw new SalesforceException(SalesforceRsrc.EXCEPTION_RESULT_NOT_FOUND, "", "");
                }
                else
                {
                    return null;
                }
            }


            return errSource;
        }

        private void SetIdField(Transaction transaction, string value)
        {
            // The insert is audited before the Id is written, and the transaction attribute is set
            // even when the field itself is left unchanged.
            _auditController.OnInsert(transaction.Definition.TransformDefinition.TransformId, transaction);
            SetField(transaction, "Id", value);
            transaction.SetTranAttribute("Id", value);
        }

        private static void SetField(Transaction transaction, string field, string value)
        {
            // A field is written only if the transaction has it and it is not yet set, so an
            // existing Id is never overwritten.
            if (transaction.HasField(field) && !transaction.IsFieldSet(field))
            {
                transaction.SetFieldValue(field, value, true);
            }
        }
    }
}
